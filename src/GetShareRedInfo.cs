/*
 * Holds the shared red packet record reply, mixing strings, the string arrays time, name and
 * imgArr, and the float array mark. loading.cs copies a successful reply into
 * GetShareRedInfo.Instance and counts it toward NetModel.Instance.ConnectionTimes.
 */
using UnityEngine;

public class ShareRedInfo_Data
{
    public string[] time { get; set; }//都要用
    //红包览记录第一页
    public string total { get; set; }
    public string yes { get; set; }
    public string num { get; set; }
    public string todayNum { get; set; }
    //玩家自己的记录第二页
    public string today { get; set; }
    //优秀玩家排行榜第三
    public string share { get; set; }
    public string[] name { get; set; }
    //搜索幸运儿第四页
    public string people { get; set; }
    public string[] imgArr { get; set; }
    public string count { get; set; }
    /// <summary>
    /// The only numeric array here; the other arrays hold text.
    /// </summary>
    public float[] mark { get; set; }
    //排行第五页
    public string roll_times { get; set; }
}

public class GetShareRedInfo
{
    private static GetShareRedInfo _instance;

    public static GetShareRedInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetShareRedInfo();
            }
            return _instance;
        }

    }

    public string code { get; set; }
    public string msg { get; set; }
    public ShareRedInfo_Data data { get; set; }
}
