/*
 * Holds the lucky draw list reply: data carries the draw entries and left_times. loading.cs fills
 * the shared Instance when code parses to 1. Unlike most startup requests, this success does not
 * add to NetModel.Instance.ConnectionTimes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetLuckyDrawListList
{
    public string id { get; set; }
    public string type { get; set; }//这个数据的状态
    public string name { get; set; }
    public string num { get; set; }//这个地方是max次
    public string value { get; set; }//value开始的地方可以切换
}

public class GetLuckyDrawListInfoData
{
    public List<GetLuckyDrawListList> list { get; set; }
    public string left_times { get; set; }
}

public class GetLuckyDrawListInfo
{
    private static GetLuckyDrawListInfo _instance;

    public static GetLuckyDrawListInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetLuckyDrawListInfo();

            }
            return _instance;
        }

    }

    public string code { get; set; }
    public string msg { get; set; }
    public GetLuckyDrawListInfoData data { get; set; }
}
