/*
 * Holds the red packet balance reply. Single values arrive as strings and tiered values as float
 * lists. loading.cs stores a successful reply in GetRedBalanceJson.Instance and counts it toward
 * NetModel.Instance.ConnectionTimes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetRedBalanceJsonData
{
    public string game_coin { get; set; }
    /// <summary>
    /// loading.cs parses this text with float.TryParse into NetModel.Instance.redMonet. If the text
    /// is not a number, redMonet keeps its previous value and only a log line is written.
    /// </summary>
    public string money { get; set; }
    public string openid { get; set; }
    public string name { get; set; }
    public List<float> withdrawal_amount { get; set; }//提现的档位有序
    /// <summary>
    /// Kept as text like the other scalars, so any arithmetic with it needs parsing first.
    /// </summary>
    public string exchange_rate { get; set; }
    public List<float> triggers_max_num { get; set; }//暴击次数的数组有序
    public string count { get; set; }//0拉表后应该有所有的红包余额
    public List<float> triggers_now_num { get; set; }//用不到
    public string new_status { get; set; }
    public List<float> money_code { get; set; }//每次点击红包弹出的金额数组
    public List<float> left_num { get; set; }//没用到
    public string is_get_new { get; set; }
    public string rain_count { get; set; }//下雨按钮的数量totle

    public List<float> special_arr { get; set; }
    public List<float> special_status { get; set; }//红包提现档位状态

    public List<float> special_arr2 { get; set; }
    public List<float> special_status2 { get; set; } //暴击的状态

    public string rain_free_count { get; set; }
    public string left_time { get; set; }
    public string float_count { get; set; }//下落红包的暴击数量
    public string nickname { get; set; }
    public string uid { get; set; }
}

/// <summary>
/// The data property stays null until the startup request succeeds, so reads before then must allow
/// for null.
/// </summary>
public class GetRedBalanceJson
{
    private static GetRedBalanceJson _instance;

    public static GetRedBalanceJson Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetRedBalanceJson();
            }
            return _instance;
        }

    }

    public string code { get; set; }
    public string msg { get; set; }
    public GetRedBalanceJsonData data { get; set; }
}
