/*
 * Pools GameObjects by string key. CreateObject reuses the first inactive object under a key or
 * instantiates and records a new one. CollectObject returns an object by deactivating it, either
 * at once or after a delay. Clear and ClearAll destroy pooled objects whether active or not.
 * list_toy is separate, and destoryToy destroys only objects that were first passed to addToy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoSingleton<ObjectPool>
{

    // 缓存池
    private Dictionary<string,List<GameObject>> cache = new Dictionary<string, List<GameObject>>();
    private List<GameObject> list_toy = new List<GameObject>();

    public void addToy(GameObject toy)
    {
        list_toy.Add(toy);
    }
    public void destoryToy(GameObject toy)
    {
        if (list_toy.Contains(toy))
        {
            list_toy.Remove(toy);
            Destroy(toy);
        }
    }
    /// <summary>
    /// 生成指定对象
    /// </summary>
    /// <param name="key">标识</param>
    /// <param name="go">对象</param>
    /// <param name="position">位置</param>
    /// <param name="quaternion">方向</param>
    /// <returns>返回实例化对象</returns>

    public GameObject CreateObject(string key, GameObject go, Vector3 position, Quaternion quaternion)
    {

        GameObject result = null;

        // Nothing else marks an object as free: inactivity alone makes it available again, so
        // deactivating a pooled object anywhere also returns it to the pool.
        if (cache.ContainsKey(key))
        {// 有此标识
            result = cache[key].Find(p => p.activeSelf == false);           //　不用判断 key 索引是否为空 ， 因为构建的List第一个就是有值的.所以当有此标识位则必有值.反之,无此表示位 ， 则 key = null 
        }
        if (result != null)
        {
            // 从缓存取出对象
            result.transform.position = position;
            result.transform.rotation = quaternion;
        }
        else
        {
            result = GameObject.Instantiate(go, position, quaternion);

            if (!cache.ContainsKey(key))
            {
               
                cache.Add(key, new List<GameObject>());
            }
            cache[key].Add(result);
        }

        // Reached on both paths, so an object reused from the cache is handed back active.
        result.SetActive(true);
        return result;
    }


    /// <summary>
    /// 回收对象
    /// </summary>
    /// <param name="go"></param>
    public void CollectObject(GameObject go)
    {
        go.SetActive(false);
    }


    /// <summary>
    /// 延迟回收
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delay"></param>
    public void CollectObject(GameObject go, float delay)
    {
        // Runs as a coroutine on this component, so the delay needs the component on an active
        // GameObject.
        StartCoroutine(Collect(go, delay));
    }



    /// <summary>
    /// 回收协程
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delay"></param>
    /// <returns></returns>
    IEnumerator Collect(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        CollectObject(go);
    }

    public void Clear(string key)
    {
        if (cache.ContainsKey(key))
        {
            for (int i = 0; i < cache[key].Count; i++)
            {
                Destroy(cache[key][i]);
            }
            cache.Remove(key);
        }
    }

    public void ClearAll()
    {
        // The keys are copied first because Clear removes entries, which would break a direct
        // enumeration of cache.Keys.
        List<string> keys = new List<string>(cache.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            Clear(keys[i]);
        }
    }
}
