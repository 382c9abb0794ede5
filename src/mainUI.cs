/*
 * Runs the main screen: it loads the player's account and configuration from the server, shows
 * coin and red-packet amounts, spawns toys and handles several buttons. Each server call goes
 * through NetControl with a callback that deserializes the JSON reply, checks that its code parses
 * to 1 and copies the fields into the matching shared Instance object that other code reads.
 * MainGeWxToken stores the login token and then schedules MainGetUserInfo, whose success sends
 * eight further requests. Start reads those shared objects directly, so they must already hold
 * data when this component starts. Daily online-reward counters are kept in both NetModel and
 * PlayerPrefs under "today", "online_count" and "online_timecount".
 */
using Assets.script.network;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class mainUI : MonoBehaviour
{
    public GameObject topUI;//上面的
    public GameObject bottomUI;//下面的
    public Canvas canvasM;
    public GameObject figer;
    public GameObject handbook;
    public GameObject[] prefabToy;
    /// <summary>
    /// InitScript reads the PopView component from this node and initializes it.
    /// </summary>
    public GameObject Popview_node;
    public PopView PopView;
    public AudioView audioView;  //音频
    public Text myCoin;
    public Text myMoney;
    public Text myRedShare;//分享红包额度
    /// <summary>
    /// figerPosx, btnCatchPosx and rockerBgPosx hold the x positions captured in Start; figerTouch
    /// negates all three on each call, so they always track the side each control is currently on.
    /// </summary>
    public float figerPosx;
    public GameObject btnCatch;
    public float btnCatchPosx;
    public GameObject rockerBg;
    public float rockerBgPosx;
    /// <summary>
    /// On success this fills GetUserInfo.Instance, refreshes the coin and money labels and then
    /// sends eight requests back to back without waiting, so their callbacks can arrive in any
    /// order and none may rely on another having finished.
    /// </summary>
    public void MainGetUserInfo()
    {
        // When isOver is false the callback does nothing, not even log.
        NetControl.Instance.GetUserInfo(true, (isOver, data) =>
        {
            if (isOver)
            {
                GetUserInfo serverdata = JsonConvert.DeserializeObject<GetUserInfo>(data);

                // code arrives as a string; int.Parse throws if it is not numeric, and any value
                // other than 1 only logs a message.
                int code = int.Parse(serverdata.code);
                if (code == 1)
                {
                    // In this class, ConnectionTimes is raised by six success handlers: user info,
                    // sign list, handbook, day tasks, achievements and balance.
                    NetModel.Instance.ConnectionTimes++;     //整个流程请求次数
                    GetUserInfo.Instance.data = serverdata.data;
                    GetUserInfo.Instance.code = serverdata.code;
                    GetUserInfo.Instance.msg = serverdata.msg;
                    myCoin.text = GetUserInfo.Instance.data.coin;
                    myMoney.text = GetUserInfo.Instance.data.redcount + "元";
                    MainGetLuckyDrawList();
                    MainGetRedBalanceList();
                    MainGetShareRedInfo();
                    MainGetHandBookConfig();
                    MainGetSginList();
                    MainGetSginInfo();
                    MainGetAchieveTaskList();
                    MainGetDayTaskList();
                    testCOde();
                }
                else
                {
                    UnityEngine.Debug.Log("GetUserInfo数据出错");
                }
            }
        });
    }
    private void testCOde()
    {
    }
    public void InitScript()
    {
        // MainControl receives this component before the audio and popup views are initialized.
        MainControl.Init(this);
        PopView _popView = Popview_node.GetComponent<PopView>();
        audioView.GetComponent<AudioView>().Init();
        _popView.Init();
    }
    void Start()
    {

        // When red packets are hidden, the whole top bar is deactivated and the sign-in popup
        // below is suppressed as well.
        if (NetModel.Instance.IsHideRed)
        {
            topUI.SetActive(false);
        }
        InitScript();
        // These reads assume GetUserInfo, GetShareRedInfo and GetSignList were filled before this
        // component started; if their data is still null, these lines throw
        // NullReferenceException.
        myCoin.text = GetUserInfo.Instance.data.coin;
        myMoney.text = GetUserInfo.Instance.data.redcount + "元";
        myRedShare.text = GetShareRedInfo.Instance.data.today + "元";
        // day is a 1-based string, so day "3" reads entry 2; a state of "0" there opens the
        // sign-in window.
        if (GetSignList.Instance.data[int.Parse(GetSignList.Instance.day) - 1].state == "0" &&!NetModel.Instance.IsHideRed)
        {
         
            PopControl.Instance.ShowWindowByName(PopModel.SignView, null, null, null, true);
        }
        // When the stored date differs from the server day, the reward count resets to 0 and the
        // countdown to online_timegab, and both are saved; on the same day the saved values are
        // restored, so a restart keeps progress.
        if (PlayerPrefs.GetString("today") == null|| PlayerPrefs.GetString("today")!= GetSignList.Instance.day)
        {
            PlayerPrefs.SetString("today", GetSignList.Instance.day);
            PlayerPrefs.SetInt("online_count", 0);
            NetModel.Instance.Online_count = 0;
            NetModel.Instance.Online_timecount = NetModel.Instance.online_timegab;
            PlayerPrefs.SetInt("online_timecount", NetModel.Instance.online_timegab);
        }
        else {

            NetModel.Instance.Online_count = PlayerPrefs.GetInt("online_count");
            NetModel.Instance.Online_timecount = PlayerPrefs.GetInt("online_timecount");

        }

        // Called only after the counters above have been set.
        updateContorl.Instance.StartTime();
        AddToysToSence(15);
        AudioController.Instance.PlayMusicByName(AudioTags.Bgm, 1f);
        // Captures the starting x of the three controls that figerTouch mirrors; figerTouch
        // depends on these values being set first.
        figerPosx = figer.transform.localPosition.x;
        btnCatchPosx = btnCatch.transform.localPosition.x;
        rockerBgPosx = rockerBg.transform.localPosition.x;
    }
    public void AddToysToSence(int num)
    {
        // Each toy starts 2 units above the previous one at x 0 and z 2, so 15 toys occupy y from
        // 2 to 30.
        float y =0;
        for (int i = 0; i < num; i++)
        {
            float x = 0;
            y += 2;
            float z = 2;
            Vector3 toyspos = new Vector3(x, y, z);
            // The integer overload of Random.Range excludes its upper bound, so index runs 0 to 38
            // and getToyPrefabById picks only prefab slots 0 to 7.
            int index = UnityEngine.Random.Range(0, 39);
            GameObject toy = Instantiate(getToyPrefabById(index), toyspos, Quaternion.identity);
           toy c = toy.GetComponent<toy>();
           // The toy receives the same index that chose its prefab, with 1 as the second argument.
           c.init(index,1);

        }
    }
    //打开看广告送游戏币的弹框
    public void btnAddCoinView()
    {
         // Opens the ad-for-coins popup with NetModel.Instance.WatchAddCoin as its only argument.
         PopControl.Instance.ShowWindowByName(PopModel.AddCoinView, null, new object[] { NetModel.Instance.WatchAddCoin }, null, true);


    }
    /// <summary>
    /// index / 5 is integer division. For example, 0 to 4 maps to 0, 37 maps to 7, and 39 maps to
    /// 7. Ids from 40 upward use slot 8, except 102, which uses slot 9. prefabToy needs at least 10
    /// entries.
    /// </summary>
    public GameObject getToyPrefabById(int index)
    {
        if (index < 40)
        {
            return prefabToy[index / 5];
        }
        else if (index == 102)
        {
            return prefabToy[9];
        }
        return prefabToy[8];
    }
    public void MainGeWxToken()
    {
        // On success the reply is stored in GetWxTokenInfo.Instance, and the token is saved both
        // in PlayerPrefs under "token" and in NetModel along with the gid.
        NetControl.Instance.GeWxToken(true, (isOver, data) =>
        {
            if (isOver)
            {
                GetWxTokenInfo serverdata = JsonConvert.DeserializeObject<GetWxTokenInfo>(data);

                int code = int.Parse(serverdata.code);
                if (code == 1)
                {
                    GetWxTokenInfo.Instance.msg = serverdata.msg;
                    GetWxTokenInfo.Instance.userinfo = serverdata.userinfo;
                    GetWxTokenInfo.Instance.gamedata = serverdata.gamedata;
                    GetWxTokenInfo.Instance.autho = serverdata.autho;
                    GetWxTokenInfo.Instance.img = serverdata.img;
                    GetWxTokenInfo.Instance.code = serverdata.code;
                    PlayerPrefs.SetString("token", serverdata.userinfo.token);
                    NetModel.Instance.Token = serverdata.userinfo.token;
                    NetModel.Instance.Gid = serverdata.autho.gid;
                    // Scheduled by name through Invoke with no delay rather than called directly,
                    // so renaming MainGetUserInfo breaks this call without a compile error.
                    Invoke("MainGetUserInfo", 0);
                }
                else
                {
                    UnityEngine.Debug.Log("GetWxTokenInfo数据出错");
                }
            }
        });
    }
    //获取签到配置
    private void MainGetSginInfo()
    {
        // Only stores the sign-in configuration in GetSignInfo.Instance; nothing on screen
        // changes.
        NetControl.Instance.GetSginInfo(true, (isOver, data) =>
        {
            if (isOver)
            {
                GetSignInfo serverdata = JsonConvert.DeserializeObject<GetSignInfo>(data);

                int code = int.Parse(serverdata.code);
                if (code == 1)
                {
                    GetSignInfo.Instance.data = serverdata.data;
                    GetSignInfo.Instance.code = serverdata.code;
                    GetSignInfo.Instance.msg = serverdata.msg;

                }
                else
                {
                    UnityEngine.Debug.Log("HandBookInfo_Data数据出错");
                }
            }
        });

    }
    public void BtnOnline() {

        // Three outcomes are checked in order: daily limit reached, countdown still running, or
        // reward granted. With online_maxcount 5 and Online_count 5, the limit message shows even
        // when the countdown is 0.
        if (NetModel.Instance.Online_count >= NetModel.Instance.online_maxcount)
        {
            PopControl.Instance.TipFly("已领完,明日再来");
        }
        else if (NetModel.Instance.Online_timecount > 0) {
            PopControl.Instance.TipFly("未到领取时间");
        }
        else
        {
            // Opens the red-packet window, resumes the timer and saves the new count so it
            // survives a restart on the same day.
            PopControl.Instance.ShowWindowByName(PopModel.WinRedPak, null, null, null, true);
            updateContorl.Instance.ContinueTime();
            NetModel.Instance.Online_count++;
            PlayerPrefs.SetInt("online_count", NetModel.Instance.Online_count);
        }
    }
    //获取签到列表
    private void MainGetSginList()
    {
        NetControl.Instance.GetSginList(true, (isOver, data) =>
        {
            if (isOver)
            {
                GetSignList serverdata = JsonConvert.DeserializeObject<GetSignList>(data);

                int code = int.Parse(serverdata.code);
                if (code == 1)
                {
                    NetModel.Instance.ConnectionTimes++;
                    GetSignList.Instance.data = serverdata.data;
                    GetSignList.Instance.code = serverdata.code;
                    GetSignList.Instance.msg = serverdata.msg;
                     GetSignList.Instance.day = serverdata.day;
                    // Repeats the sign-in popup check and daily reset from Start using fresh
                    // server data; both copies must use the same PlayerPrefs keys to stay in step.
                    if (GetSignList.Instance.data[int.Parse(serverdata.day)-1].state == "0" && !NetModel.Instance.IsHideRed)
                    {
                        

                        PopControl.Instance.ShowWindowByName(PopModel.SignView, null, null, null, true);
                    }
                    if (PlayerPrefs.GetString("today") == null || PlayerPrefs.GetString("today") != serverdata.day)
                    {
                        PlayerPrefs.SetString("today", serverdata.day);
                        PlayerPrefs.SetInt("online_count", 0);
                        NetModel.Instance.Online_count = 0;
                        NetModel.Instance.Online_timecount = NetModel.Instance.online_timegab;
                        PlayerPrefs.SetInt("online_timecount", NetModel.Instance.online_timegab);
                    }
                    else
                    {

                        NetModel.Instance.Online_count = PlayerPrefs.GetInt("online_count");
                        NetModel.Instance.Online_timecount = PlayerPrefs.GetInt("online_timecount");

                    }

                    // StartTime runs here as well as in Start, after the counters have been
                    // refreshed from the server's day value.
                    updateContorl.Instance.StartTime();

                }
                else
                {
                    UnityEngine.Debug.Log("HandBookInfo_Data数据出错");
                }
            }
        });

    }
    //获取服务器时间
    public void MainGetServerTime() {
        NetControl.Instance.GetServerTime(true, (isOver, data) =>
        {
            if (isOver)
            {
                SeverTimeData serverdata = JsonConvert.DeserializeObject<SeverTimeData>(data);

                int code = int.Parse(serverdata.code);
                if (code == 1)
                {
                    // Only the data field is copied; code and msg on SeverTimeData.Instance are
                    // left unchanged.
                    SeverTimeData.Instance.data = serverdata.data;
                    
                   
                }
                else
                {
                    UnityEngine.Debug.Log("SeverTimeData数据出错");
                }
            }
        });

    }
    //获取道具图鉴配置
    private void MainGetHandBookConfig()
    {
        NetControl.Instance.GetHandBookConfig(true, (isOver, data) =>
        {
            if (isOver)
            {
                GetHandBookInfo serverdata = JsonConvert.DeserializeObject<GetHandBookInfo>(data);

                int code = int.Parse(serverdata.code);
                if (code == 1)
                {
                    GetHandBookInfo.Instance.data = serverdata.data;
                    GetHandBookInfo.Instance.code = serverdata.code;
                    GetHandBookInfo.Instance.msg = serverdata.msg;
                    NetModel.Instance.ConnectionTimes++;
                    
               
                }
                else
                {
                    UnityEngine.Debug.Log("HandBookInfo_Data数据出错");
                }
            }
        });

    }
    //获取导航列表 每日任务
    private void MainGetDayTaskList()
    {
        NetControl.Instance.GetDayTaskList(true, (isOver, data) =>
        {
            if (isOver)
            {
                GetDayTaskList serverdata = JsonConvert.DeserializeObject<GetDayTaskList>(data);

                int code = int.Parse(serverdata.code);
                if (code == 1)
                {
                    NetModel.Instance.ConnectionTimes++;
                    GetDayTaskList.Instance.data = serverdata.data;
                    GetDayTaskList.Instance.code = serverdata.code;
                    GetDayTaskList.Instance.msg = serverdata.msg;
                  
                }
                else
                {
                    UnityEngine.Debug.Log("GetDayTaskList数据出错");
                }
            }
        });

    }
    //获取成就任务列表
    private void MainGetAchieveTaskList()
    {
        NetControl.Instance.GetAchieveTaskList(true, (isOver, data) =>
        {
            if (isOver)
            {
                GetAchieveTaskList serverdata = JsonConvert.DeserializeObject<GetAchieveTaskList>(data);

                int code = int.Parse(serverdata.code);
                if (code == 1)
                {
                    NetModel.Instance.ConnectionTimes++;
                    GetAchieveTaskList.Instance.data = serverdata.data;
                    GetAchieveTaskList.Instance.code = serverdata.code;
                    GetAchieveTaskList.Instance.msg = serverdata.msg;
                }
                else
                {
                    UnityEngine.Debug.Log("GetAchieveTaskList数据出错");
                }
            }
        });

    }
    //获取分享红包
    private void MainGetShareRedInfo()
    {
        NetControl.Instance.GetShareRedInfo(true, (isOver, data) =>
        {
            if (isOver)
            {
                GetShareRedInfo serverdata = JsonConvert.DeserializeObject<GetShareRedInfo>(data);

                int code = int.Parse(serverdata.code);
                if (code == 1)
                {

                    GetShareRedInfo.Instance.data = serverdata.data;
                    GetShareRedInfo.Instance.code = serverdata.code;
                    GetShareRedInfo.Instance.msg = serverdata.msg;
                    // Refreshes the share red-packet label that Start set from the cached value.
                    myRedShare.text = GetShareRedInfo.Instance.data.today + "元"; ;



                }
                else
                {
                    UnityEngine.Debug.Log("GetRedBalanceJson数据出错");
                }
            }
        });

    }
    //获取余额
    private void MainGetRedBalanceList()
    {
        NetControl.Instance.GetRedBalanceList(true, (isOver, data) =>
        {
            if (isOver)
            {
                GetRedBalanceJson serverdata = JsonConvert.DeserializeObject<GetRedBalanceJson>(data);

                int code = int.Parse(serverdata.code);
                if (code == 1)
                {

                    GetRedBalanceJson.Instance.data = serverdata.data;
                    GetRedBalanceJson.Instance.code = serverdata.code;
                    GetRedBalanceJson.Instance.msg = serverdata.msg;
                    NetModel.Instance.ConnectionTimes++;

                    float con;

                    // money arrives as a string; "12.5" sets redMonet to 12.5, while an unparsable
                    // value logs an error and keeps the previous redMonet.
                    if (float.TryParse(serverdata.data.money, out con))
                    {
                        NetModel.Instance.redMonet = con;
                    }
                    else
                        UnityEngine.Debug.Log("getRedBalance红包出错");

                }
                else
                {
                    UnityEngine.Debug.Log("GetRedBalanceJson数据出错");
                }
            }
        });

    }
    //获取抽奖列表
    private void MainGetLuckyDrawList()
    {
        NetControl.Instance.GetLuckyDrawList(true, (isOver, data) =>
        {
            if (isOver)
            {
                GetLuckyDrawListInfo serverdata = JsonConvert.DeserializeObject<GetLuckyDrawListInfo>(data);

                int code = int.Parse(serverdata.code);
                if (code == 1)
                {
                    // Only stored here; no code in this class reads it.
                    GetLuckyDrawListInfo.Instance.data = serverdata.data;
                    GetLuckyDrawListInfo.Instance.code = serverdata.code;
                    GetLuckyDrawListInfo.Instance.msg = serverdata.msg;
                }
                else
                {
                    UnityEngine.Debug.Log("GetLuckyDrawListInfo数据出错");
                }
            }
        });

    }
    //打开红包界面

    public void showRmbView() {
        PopControl.Instance.ShowWindowByName(PopModel.WinRMB, null, null, null, true);
    }
    //设置抓娃手爪的颜色
    public void ShowPowerUi(bool isP = false) {
        if (isP)
        {
            // Loads the sprite from Resources on every call: true selects main_button_1, false
            // selects main_button.
            btnCatch.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("texture/hallmain/main_button_1");
        }
        else
        {
            btnCatch.gameObject.GetComponent<UnityEngine.UI.Image>().sprite =  Resources.Load<Sprite>("texture/hallmain/main_button");
        }
    }
    public void GetCallback(bool isOver, string data)
    {
         // Logs only isOver; data is ignored.
         UnityEngine.Debug.Log(isOver);
    }
    public void btnhandbook()
    {
        PopControl.Instance.ShowWindowByName(PopModel.HandBookView, null, null, null, true);
    }
    public void figerTouch()
    {
        // Each control moves to the mirror of its stored x, and the stored value is then negated,
        // so taps alternate sides: a stored 200 moves the control to -200 and stores -200, and the
        // next tap moves it back to 200.
        figer.transform.localPosition = new Vector3(-figerPosx, figer.transform.localPosition.y, figer.transform.localPosition.z);
        btnCatch.transform.localPosition = new Vector3(-btnCatchPosx, btnCatch.transform.localPosition.y, btnCatch.transform.localPosition.z);
        rockerBg.transform.localPosition = new Vector3(-rockerBgPosx, rockerBg.transform.localPosition.y, rockerBg.transform.localPosition.z);
       figerPosx =  -figerPosx;
        btnCatchPosx = -btnCatchPosx;
        rockerBgPosx = -rockerBgPosx;

    }

    void Update()
    {

    }


}
