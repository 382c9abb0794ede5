/*
 * Holds the reply to opening a red packet: money, count, balance and left_count as strings. They
 * are kept in an OpenRedJsonData.Instance that is created on first access.
 */
using UnityEngine;

public class OpenRed_Data
{
    public string money { get; set; }
    public string count { get; set; }
    public string balance { get; set; }
    public string left_count { get; set; }
}

public class OpenRedJsonData
{
    private static OpenRedJsonData _instance;

    public static OpenRedJsonData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OpenRedJsonData();
            }
            return _instance;
        }
    }

    public string code { get; set; }
    public string msg { get; set; }
    public OpenRed_Data data { get; set; }
}
