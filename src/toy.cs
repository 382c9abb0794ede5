/*
 * Keeps a toy's id, set on the prefab or later through init, and returns it from getId.
 */
using UnityEngine;

/// <summary>
/// 娃娃，id是图鉴序号（0开始），101是游戏币，102是宝箱
/// </summary>
public class toy : MonoBehaviour
{
    [SerializeField]
    private int id;

    /// <summary>
    /// 生成的娃娃调用时type传1
    /// </summary>
    public void init(int id, int type = 0)
    {
        this.id = id;
    }

    public int getId()
    {
        return id;
    }
}
