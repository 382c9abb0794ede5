/*
 * Window names used as keys into PopView's childMap, plus small integer codes and a shared reward
 * Collider reached through the lazily created Instance.
 */
using UnityEngine;

public class PopModel 
{
    private static PopModel _instance;
    private Collider reward_collider;
    public static PopModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PopModel();
            }
            return _instance;
        }
    }
    public Collider Reward_collider { get => reward_collider; set => reward_collider = value; }

    public static int RED_AD = 1;
    public static int RED_FREE = 2;
    public static int RED_ACTIVE = 3;

    public static int HANDBOOK = 4;
    /// <summary>
    /// Each string equals its key in PopView.createPanel, so names outside that set fail in
    /// ShowWindowByName and CloseWindowByName.
    /// </summary>
    public static string RewardView = "RewardView";
    public static string AddCoinView = "AddCoinView";
    public static string WinRandBox = "WinRandBox";
    public static string PropView = "PropView";
    public static string TurnTableView = "TurnTableView";
    public static string SignView = "SignView";
    public static string HandBookView = "HandBookView";
    public static string WinRedPak = "WinRedPak";
    public static string WinGetRed = "WinGetRed";
    public static string WinRMB = "WinRMB";
}
