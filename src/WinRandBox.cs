/*
 * Reward popup that plays the award sound on Init and, when opened, closes itself and draws one
 * weighted prize. A toy prize picks one of eight toy prefabs at random, reports the toy to the
 * server through UpdateToy and shows it through PopControl. The local handbook and task progress
 * change only after the server replies with code 1. Card prizes open another popup, and
 * WatchJlGetCoin credits coins from NetModel.WatchAddCoin in the same way.
 */
using System;
using Assets.script.network;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 随机抽取奖励
/// </summary>
public class WinRandBox : BasePop
{
    /// <summary>
    /// 娃娃预制体
    /// </summary>
    public GameObject[] prefabWa;
    /// <summary>
    /// Spawned toys are placed at this object's position and rotation.
    /// </summary>
    public GameObject posToy;

    private Action[] callback_self;    //回调函数
    private object[] args_self;  //参数
    private string pagername_self;  //界面名称

    #region Unity回调
    // Use this for initialization
    void Start()
    {

    }
    #endregion

    #region 功能函数
    public override void Init(Action[] callbackArr = null, object[] args = null, string pagername = null)
    {
        callback_self = callbackArr;
        args_self = args;
        pagername_self = pagername;


        //播放打开宝箱的音效
        AudioController.Instance.PlayAudioByName(AudioTags.award, 1);

    }


    /// <summary>
    /// 继续做任务
    /// </summary>
    public void ContinueButton()
    {
        CloseWin();
    }

    /// <summary>
    /// Same weighted pick as PropView.rand. A draw above the full sum returns 0.
    /// </summary>
    private int rand(int[] rate, int total)
    {
        int num = UnityEngine.Random.Range(1, total + 1);
        int totalPro = 0;
        for (var i = 0; i < rate.Length; i++)
        {
            totalPro += rate[i];
            if (num <= totalPro)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 开奖按钮
    /// </summary>
    public void OpenBox()
    {
        // The popup closes, running its callback, before the prize is drawn and shown.
        CloseWin();
        // The weights add up to the 200 passed below. Draws give: 1–30 → 0, 31–60 → 1, 61–65 → 2,
        // 66–70 → 3, 71–100 → 4, 101–150 → 5, 151–200 → 6.
        int[] rate = new[] { 30, 30, 5, 5, 30, 50, 50 };
        int gailv = rand(rate, 200);
        // s picks the toy slot 0..7. It indexes both the id table of the drawn colour and
        // prefabWa, so prefabWa needs eight entries.
        int s = UnityEngine.Random.Range(0, 8);
        switch (gailv)
        {

            // Result 0 does nothing further in this method.
            case 0:
                //显示强力吸盘
                break;
            case 1:
                //显示白小白

                int[] white = new[] { 1, 6, 11, 16, 21, 26, 31, 36 };
                // Each colour's ids step by 5 from a colour offset; for example, s = 2 gives white
                // id 11.
                showBoxToy(s, white[s]);
                break;
            case 2:
                //显示蓝小蓝
                int[] blue = new[] { 2, 7, 12, 17, 22, 27, 32, 37 };
                showBoxToy(s, blue[s]);
                break;

            case 3:
                //显示黄小黄
                int[] yellow = new[] { 3, 8, 13, 18, 23, 28, 33, 38 };
                showBoxToy(s, yellow[s]);
                break;

            case 4:
                //显示紫小紫
                int[] purple = new[] { 4, 9, 14, 19, 24, 29, 34, 39 };
                showBoxToy(s, purple[s]);
                break;

            // Result 5 opens PropView with "1", which shows its first style with the use button.
            case 5:
                //显示获得红包卡
                PopControl.Instance.ShowWindowByName(PopModel.PropView, null, new object[] { "1" });
                break;

            case 6:
                //显示获得双倍卡
                PopControl.Instance.ShowWindowByName(PopModel.WinRedPak);
                break;
            case 7:
                //显示获得金币
                NetControl.Instance.UpdataUserInfo("coin", 20, true, (bool isOver, string data) =>
                {
                    if (!isOver) return;
                    Basedata getCodeData = JsonConvert.DeserializeObject<Basedata>(data);
                    int code = int.Parse(getCodeData.code);
                    if (code == 1)
                    {
                        GetUserInfo.Instance.data.coin = (int.Parse(GetUserInfo.Instance.data.coin) + 20) + "";
                        updateContorl.Instance.UpdateUserInfo();
                        CoinControl.Instance.ShowFlyCoin(10);
                    }
                    else
                    {
                        Debug.Log("UpdataUserInfo数据出错");
                    }
                });
                break;

        }

    }
    /// <summary>
    /// 获得展示娃娃
    /// </summary>
    void showBoxToy(int intNum, int id) {
        // The server gets the id plus one, and UpdateToy subtracts one again to index
        // GetHandBookInfo, so id is the zero-based handbook index. Example: id 11 is sent as "12"
        // and updates data[11].
        UpdateToy((id + 1) + "");
        GameObject go = Instantiate(prefabWa[intNum]);
        go.GetComponent<toy>().init(id, 1);
        // The display toy is made kinematic so physics does not move it.
        go.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        go.gameObject.transform.SetPositionAndRotation(posToy.transform.position, posToy.transform.rotation);
        PopControl.Instance.ShowToy(go.gameObject, GetHandBookInfo.Instance.data[id].name);
    }


    private void UpdateToy(string id)
    {
        NetControl.Instance.UpdataMapCount(true, id, "1", (bool isOver, string data) =>
        {
            if (isOver)
            {
                Basedata getCodeData = JsonConvert.DeserializeObject<Basedata>(data);
                int code = int.Parse(getCodeData.code);
                if (code == 1)
                {
                    // count is a numeric string, so it is parsed, incremented and stored back as
                    // text. status becomes "1", and task progress is updated for the same
                    // zero-based index.
                    GetHandBookInfo.Instance.data[int.Parse(id) - 1].count = (int.Parse(GetHandBookInfo.Instance.data[int.Parse(id) - 1].count) + 1) + "";
                    GetHandBookInfo.Instance.data[int.Parse(id) - 1].status = "1";
                    TaskControl.Instance.UpdateTaskByToyId(int.Parse(id) - 1);
                }
                else
                {
                    Debug.Log("HandBookInfo_Data数据出错");
                }
            }
        });
    }

    /// <summary>
    /// 观看广告领取金币
    /// </summary>
    public void WatchJlGetCoin() {
        
            Debug.Log("看视频");
        // The coin amount comes from NetModel.WatchAddCoin. The local coin string gets the same
        // amount added only when the reply code is 1.
        NetControl.Instance.UpdataUserInfo("coin", NetModel.Instance.WatchAddCoin, true, (bool isOver, string data) =>
        {
            if (!isOver) return;
            Basedata getCodeData = JsonConvert.DeserializeObject<Basedata>(data);
            int code = int.Parse(getCodeData.code);
            if (code == 1)
            {
                GetUserInfo.Instance.data.coin = (int.Parse(GetUserInfo.Instance.data.coin) + NetModel.Instance.WatchAddCoin) + "";
                updateContorl.Instance.UpdateUserInfo();
                Debug.Log("需要更新数据");
            }
            else
            {
                Debug.Log("UpdataUserInfo数据出错");
            }
        });
        // CloseWin is called right after the request is made, without waiting for the reply
        // callback.
        CloseWin();
      
       
    }

    #region 按钮回调
    public void touchBg() { }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseWin()
    {
        // Runs the first callback given to Init, if any, then closes this window by name through
        // PopControl.
        if (callback_self != null && callback_self.Length > 0)
        {
            callback_self[0]();
        }
        PopControl.Instance.CloseWindowByName(PopModel.WinRandBox);
    }

    #endregion
    #endregion
}
