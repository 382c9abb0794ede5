/*
 * Holds the sign-in calendar reply. Data lists one GetSignList_List per day, and a separate
 * top-level day sits beside it rather than inside data. loading.cs copies all four fields into
 * GetSignList.Instance on success and counts the request toward ConnectionTimes.
 */
using System.Collections.Generic;
using UnityEngine;

//表中每个日期的列表  
public class GetSignList_List{
    public string day { get; set; }
    public string state { get; set; }//进去的时候签到状态未签到 分天数显示  进入显示
    public string award_type { get; set; } //签到领取类型进入显示  每天只显示一个 
    public string award { get; set; }//进入显示
    public string num { get; set; }//类型数量 进入显示
    public string reward { get; set; } //进入显示正常生命周期   出去的时候签到 赋值操作
}
public class GetSignList
{
    private static GetSignList _instance;

    public static GetSignList Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetSignList();
            
            }
            return _instance;
        }

    }

    public string code { get; set; }
    public string msg { get; set; }
    public List<GetSignList_List> data { get; set; }
    public string day { get; set; }
}
