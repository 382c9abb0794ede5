using UnityEngine;

/// <summary>
/// 娃娃，id是图鉴序号（0开始），101是游戏币，102是宝箱
/// </summary>
public class toy : MonoBehaviour
{
    [SerializeField]
    private int id;
    //1为生成出来的娃娃
    private int type;

    public void init(int id, int type = 0)
    {
        this.id = id;
        this.type = type;
    }

    public int getId()
    {
        return id;
    }
}
