/*
 * Holds the player info reply. loading.cs requests it after the token arrives, and on success it
 * stores the reply and starts the other startup requests. floorCollider adds coins by parsing
 * data.coin and writing the sum back as text.
 */
using UnityEngine;

public class DataGetUserInfo
{
    public string coin { get; set; }
    public string redcount { get; set; }
    public string babynum { get; set; }
    public string tili_left_time { get; set; }
    public string newUser { get; set; }
}
public class GetUserInfo
{
    private static GetUserInfo _instance;

    public static GetUserInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetUserInfo();

            }
            return _instance;
        }

    }

    public string code { get; set; }
    public string msg { get; set; }
    public DataGetUserInfo data { get; set; }
}
