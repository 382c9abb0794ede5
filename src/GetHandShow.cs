/*
 * Holds the handbook reply, a list of HandBookInfo_Data entries kept in GetHandBookInfo.Instance
 * after loading. floorCollider indexes this list by toy id, so entry N belongs to toy id N. It
 * changes an entry's count and status in place after the server confirms a catch.
 */
using System.Collections.Generic;
using UnityEngine;

//这个数据要保存
public class HandBookInfo_Data
{
    public string name { get; set; }
    public string grade { get; set; }
    public string coin { get; set; }
    public string a_type { get; set; }
    public string id { get; set; }
    public string status { get; set; }
    /// <summary>
    /// Numeric text: floorCollider parses it, adds one and writes it back as a string.
    /// </summary>
    public string count { get; set; }

    public string red_status { get; set; }
}
public class GetHandBookInfo
{
    private static GetHandBookInfo _instance;

    public static GetHandBookInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetHandBookInfo();

            }
            return _instance;
        }

    }

    public string code { get; set; }
    public string msg { get; set; }
    public List<HandBookInfo_Data> data { get; set; }
}
