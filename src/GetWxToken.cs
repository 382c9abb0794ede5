/*
 * Holds the login token reply: userinfo carries the token, autho carries gid, and gamedata and img
 * are plain strings. loading.cs copies it into GetWxTokenInfo.Instance. It also saves the token in
 * PlayerPrefs and NetModel and sets NetModel.Instance.Gid from autho.
 */
using UnityEngine;

public class Userinfo
{
    public string uid { get; set; }
    public string device { get; set; }
    public string token { get; set; }
    public string type { get; set; }
}

public class Autho
{
    public string device { get; set; }
    public string gid { get; set; }
    public string invite_xcx_code { get; set; }
}

public class GetWxTokenInfo
{
    private static GetWxTokenInfo _instance;
    public static GetWxTokenInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetWxTokenInfo();
            }
            return _instance;
        }
    }
    public string code { get; set; }
    public string msg { get; set; }
    public Userinfo userinfo { get; set; }
    public string gamedata { get; set; }
    public Autho autho { get; set; }
    public string img { get; set; }
}
