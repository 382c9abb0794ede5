/*
 * Holds a lucky draw result: code, msg and one item with id, item_type and num, all as strings.
 * The shared Instance is created on first access.
 */
using UnityEngine;

public class GetLuckDrawResult_Data
{
    public string id { get; set; }
    public string item_type { get; set; }//1巨型 2护盾  3加数量  2不加数量
    public string num { get; set; }
}

public class GetLuckDrawResult
{
    private static GetLuckDrawResult _instance;

    public static GetLuckDrawResult Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetLuckDrawResult();

            }
            return _instance;
        }

    }

    public string code { get; set; }
    public string msg { get; set; }
    public GetLuckDrawResult_Data data { get; set; }
}
