/*
 * Holds the sign-in status reply: day, status and withdrawalStatus as strings under a shared
 * Instance. loading.cs fills it on success, but unlike the sign-in list, this request does not
 * count toward the ConnectionTimes threshold.
 */
using UnityEngine;

/// <summary>
/// 签到信息json 签到信息
/// 主要是数据保存
/// </summary>

public class GetSignInfo_Data
{
       public string day { get; set; }
       public string status { get; set; }  //进去的时候未签到 取按钮的状态显示红色
       public string withdrawalStatus { get; set; }  //签到提现按钮的状态
}
public class GetSignInfo
{
    private static GetSignInfo _instance;

    public static GetSignInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetSignInfo();
            
            }
            return _instance;
        }

    }

    public string code { get; set; }
    public string msg { get; set; }
    public GetSignInfo_Data data { get; set; }
}
