/*
 * Copies the user's coin and red balance from GetUserInfo onto the main UI. It also runs a
 * one-second countdown on NetModel.Online_timecount and saves every tick to PlayerPrefs under
 * online_timecount.
 */
using System.Collections;
using Assets.script.network;
using UnityEngine;

/// <summary>
/// 刷新主界面的游戏币和红包显示，在线红包倒计时
/// </summary>
public class updateContorl : MonoSingleton<updateContorl>
{
    /// <summary>
    /// 把用户信息写到主界面的游戏币和红包上
    /// </summary>
    public void UpdateUserInfo()
    {
        mainUI ui = FindObjectOfType(typeof(mainUI)) as mainUI;
        // Without a mainUI in the scene, the method does nothing.
        if (ui == null)
        {
            return;
        }
        ui.myCoin.text = GetUserInfo.Instance.data.coin;
        // A redcount of "1.5" shows as "1.5元".
        ui.myMoney.text = GetUserInfo.Instance.data.redcount + "元";
    }

    /// <summary>
    /// 从Online_timecount开始倒计时，每秒减一并保存，重启后接着计时
    /// </summary>
    public void StartTime()
    {
        // Stopping first keeps only one countdown running when StartTime is called again.
        StopAllCoroutines();
        StartCoroutine(CountDown());
    }

    /// <summary>
    /// 领取在线红包后从online_timegab重新倒计时
    /// </summary>
    public void ContinueTime()
    {
        NetModel.Instance.Online_timecount = NetModel.Instance.online_timegab;
        PlayerPrefs.SetInt("online_timecount", NetModel.Instance.Online_timecount);
        StartTime();
    }

    IEnumerator CountDown()
    {
        // The loop ends at zero, so a count that starts at 0 ends at once without saving.
        while (NetModel.Instance.Online_timecount > 0)
        {
            yield return new WaitForSeconds(1);
            NetModel.Instance.Online_timecount--;
            PlayerPrefs.SetInt("online_timecount", NetModel.Instance.Online_timecount);
        }
    }
}
