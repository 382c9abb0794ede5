/*
 * Holds a sign-in reply: code, msg and a reward payload with reward and reward_type, all as
 * strings. The shared Instance is created the first time it is read and reused after that.
 */
using UnityEngine;

public class DoSignBackInfo_Data
{
    public string reward { get; set; }
    public string reward_type { get; set; }
}
public class DoSignBackInfo
{
    private static DoSignBackInfo _instance;

    public static DoSignBackInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DoSignBackInfo();

            }
            return _instance;
        }

    }

    public string code { get; set; }
    public string msg { get; set; }
    public DoSignBackInfo_Data data { get; set; }
}
