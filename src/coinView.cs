/*
 * Spawns pooled coins or red envelopes scattered around this node and tweens each one to a target
 * label, returning it to ObjectPool on arrival. Start hands the view to CoinControl so that other
 * code can trigger it.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 飞游戏币和红包爆开的动画，场景开始时交给CoinControl
/// </summary>
public class coinView : MonoBehaviour
{
    public GameObject coinPrefab;
    public GameObject redPrefab;
    //游戏币飞向的位置
    public GameObject coinTarget;
    //红包飞向的位置
    public GameObject redTarget;

    void Start()
    {
        CoinControl.Instance.Init(this);
    }

    public void ShowFlyCoin(int count)
    {
        Fly("coin", coinPrefab, coinTarget, count);
    }

    public void BoombTored(int count)
    {
        Fly("red", redPrefab, redTarget, count);
    }

    /// <summary>
    /// 从本节点附近散开生成count个，飞到目标后回收
    /// </summary>
    private void Fly(string key, GameObject prefab, GameObject target, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each item starts at a random offset of up to 100 units on x and y.
            Vector3 pos = transform.position + new Vector3(Random.Range(-100f, 100f), Random.Range(-100f, 100f), 0);
            GameObject item = ObjectPool.Instance.CreateObject(key, prefab, pos, Quaternion.identity);
            // Durations are staggered by 0.05 s per item: with count 3 they take 0.5, 0.55 and 0.6
            // s.
            item.transform.DOMove(target.transform.position, 0.5f + i * 0.05f).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                ObjectPool.Instance.CollectObject(item);
            });
        }
    }
}
