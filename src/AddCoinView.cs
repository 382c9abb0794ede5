/*
 * Coin-reward popup shown through PopView, which calls Init with the amount to display. Its
 * buttons fly ten coins and close the window; the video button also sends a server coin update
 * first. CloseWin runs the caller's first callback before closing.
 */
using Assets.script.network;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AddCoinView:BasePop
{

    Action[] callback_self;
    object[] args_self;
    string pagername_self;

    // Start is called before the first frame update
    void Start()
    {

    }

    public override void Init(System.Action[] callbackArr = null,
        object[] args=null,string pagername = null)
    {
        callback_self = callbackArr;
        args_self = args;
        pagername_self = pagername;
        Transform child_title = this.transform.Find("txt_dec");
        // args must be non-null and hold the amount at index 0. The amount is appended after the
        // fixed prefix text.
        child_title.GetComponent<Text>().text = "游戏币 + " +args[0];

    }

    public void ContinueButton()
    {
        CoinControl.Instance.ShowFlyCoin(10);
        CloseWin();
    }

    public void WatchJlGetCoin()
    {
        Debug.Log("看视频");

        // The request is only sent here; the coin flight and CloseWin below run at once, before
        // any reply. On code 1 the cached coin string is parsed, raised by WatchAddCoin and stored
        // back. For example, "120" with a WatchAddCoin of 50 becomes "170".
        NetControl.Instance.UpdataUserInfo("coin", NetModel.Instance.WatchAddCoin, true, (bool isOver, string data) => {
            if (!isOver) return;
            Basedata jsonObject = JsonConvert.DeserializeObject<Basedata>(data);
            int code = int.Parse(jsonObject.code);
            if (code == 1)
            {
                GetUserInfo.Instance.data.coin = (int.Parse(GetUserInfo.Instance.data.coin)+ NetModel.Instance.WatchAddCoin).ToString();
                updateContorl.Instance.UpdateUserInfo();
                Debug.Log("需要更新数据");
            }
            else
            {
                Debug.Log("UpdataUserInfo数据出错");
            }
        });



        CoinControl.Instance.ShowFlyCoin(10);

        CloseWin();
    }

    public void CloseWin()
    {
        // Only index 0 is invoked; any further callbacks in the array are not called.
        if (callback_self != null && callback_self.Length >= 1)
        {
            callback_self[0]();
        }
        PopControl.Instance.CloseWindowByName(PopModel.AddCoinView);
    }
}
