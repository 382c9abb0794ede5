/*
 * Response-shaped class with string code, msg and data, plus a lazily created shared Instance.
 */
using UnityEngine;

public class SeverTimeData 
{
    private static SeverTimeData _instance;
    public static SeverTimeData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SeverTimeData();
            }
            return _instance;
        }
    }
    public string code
    {
        get; set;
    }
    public string msg
    {
        get; set;
    }
    public string data
    {
        get; set;
    }

}
