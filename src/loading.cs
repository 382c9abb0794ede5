/*
 * Drives the startup loading screen. Start reads a device id on Android, requests the login token
 * and begins loading SampleScene with activation held back, filling a progress bar as it goes. A
 * successful token reply triggers the player info request. Its success starts eight data requests,
 * each filling a reply singleton, and six of them raise NetModel.Instance.ConnectionTimes. Update
 * lets the scene open once that counter passes 6, and after 7 seconds it shows a connection
 * warning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.script.network;

public class loading : MonoBehaviour
{
    /// <summary>
    /// Its Image fillAmount is the progress bar; Start sets it to 0 before loading begins.
    /// </summary>
    public GameObject loadImg;
    public Text loadTitle;
    /// <summary>
    /// Assigned in LoadAsync's first step, which runs inside StartCoroutine in Start, so it is set
    /// before the first Update.
    /// </summary>
    AsyncOperation operation;
    /// <summary>
    /// Seconds since the first Update; it only grows here, and past 7 the title becomes a red
    /// warning.
    /// </summary>
    float time=0;
   


    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(Application.platform);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Only on Android is the native getDeviceId call made and its result stored in
            // NetModel; other platforms leave Device as it was.
            string device = AndroidRequest.Instance.Call<string>("getDeviceId");
            NetModel.Instance.Device = device;

        }

        // The token request is sent before scene loading starts, and both proceed together. The
        // scene still cannot open until enough data replies have succeeded.
        MainGeWxToken();
        loadImg.GetComponent<Image>().fillAmount = 0f;
       StartCoroutine(LoadAsync("SampleScene"));
        loadTitle.text="<color=white>从娃娃抓起</color>";

    }

    /// <summary>
    /// With activation held back, progress stops at 0.9, so dividing by 0.9 maps 0.45 to a
    /// half-full bar and 0.9 to a full one. isDone stays false until activation is allowed, so the
    /// loop keeps the bar full while waiting.
    /// </summary>
    IEnumerator LoadAsync(string sence)
    {
         operation = SceneManager.LoadSceneAsync(sence);
        operation.allowSceneActivation = false;     //不要自动跳转
        while (!operation.isDone)
        {
            //progress 值在大于等于0.9f则表示当前场景资源加载完成
            float temp=Mathf.Clamp01(operation.progress / 0.9f);
            loadImg.GetComponent<Image>().fillAmount =temp;
            yield return null;
        }
    }


    /// <summary>
    /// Opens the scene at once, whatever ConnectionTimes says.
    /// </summary>
    public void UpdateAllow(){
        operation.allowSceneActivation = true;  
    }



    /// <summary>
    /// First link of the startup chain. Only a reply whose code parses to 1 moves on to
    /// MainGetUserInfo, so a failed token leaves ConnectionTimes unchanged and the loader waiting.
    /// </summary>
    public void MainGeWxToken()
    {

        Assets.script.network.NetControl.Instance.GeWxToken(true, (bool isOver, string data) =>
        {
            if (isOver)
            {
                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<GetWxTokenInfo>(data);
                // int.Parse throws on a null or non-numeric code, and the same holds in every
                // callback below.
                var tempCode = int.Parse(temp.code);
                if (tempCode == 1)
                {
                    GetWxTokenInfo.Instance.msg = temp.msg;
                    GetWxTokenInfo.Instance.userinfo = temp.userinfo;
                    GetWxTokenInfo.Instance.gamedata = temp.gamedata;
                    GetWxTokenInfo.Instance.autho = temp.autho;
                    GetWxTokenInfo.Instance.img = temp.img;
                    GetWxTokenInfo.Instance.code = temp.code;
                    // PlayerPrefs keeps the token across runs, while NetModel holds it for the
                    // requests that follow; userinfo and autho must both be present or these lines
                    // throw.
                    PlayerPrefs.SetString("token", temp.userinfo.token);
                    NetModel.Instance.Token = temp.userinfo.token;
                    NetModel.Instance.Gid = temp.autho.gid;
                    MainGetUserInfo();
                }else
                {
                    Debug.Log("GetWxTokenInfo数据出错");
                }
            }
        });
      
    }
    //玩家娃娃  与玩家卡券信息
    public void MainGetUserInfo()
    {
        Assets.script.network.NetControl.Instance.GetUserInfo(true, (bool isOver, string data) =>
        {
            if (isOver)
            {
                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<GetUserInfo>(data);
                var tempCode = int.Parse(temp.code);
                if (tempCode == 1)
                {
                    GetUserInfo.Instance.data = temp.data;
                    GetUserInfo.Instance.code = temp.code;
                    GetUserInfo.Instance.msg = temp.msg;
                    // Player info success counts toward the same threshold as six of the requests
                    // below. Starting from 0, this one plus those six make seven, the first count
                    // above 6.
                    NetModel.Instance.ConnectionTimes++;

                    // All eight requests start together and may finish in any order, and each
                    // callback writes only its own singleton. The lucky draw list and sign-in info
                    // are not counted, so the scene may open before their replies arrive.
                    MainGetLuckyDrawList();
                    MainGetRedBalanceList();
                    MainGetShareRedInfo();
                    MainGetHandBookConfig();
                    
                    //签到信息
                  MainGetSginList();
                  MainGetSginInfo();
                  MainGetAchieveTaskList();
                    MainGetDayTaskList();
                }else
                {
                    Debug.Log("GetUserInfo数据出错");
                }
            }
        });
    }

     
     /// <summary>
     /// Copies data, code and msg into GetSignInfo.Instance only on code 1; otherwise the singleton
     /// keeps its earlier values, which are null on a first run.
     /// </summary>
     private void MainGetSginInfo()
     {
        Assets.script.network.NetControl.Instance.GetSginInfo(true, (bool isOver, string data) =>
        {
            if (isOver)
            {
                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<GetSignInfo>(data);
                var tempCode = int.Parse(temp.code);
                if (tempCode == 1)
                {
                    GetSignInfo.Instance.data = temp.data;
                    GetSignInfo.Instance.code = temp.code;
                    GetSignInfo.Instance.msg = temp.msg;
                    
                }else
                {
                    Debug.Log("HandBookInfo_Data数据出错");
                }
            }
        });
     }

     /// <summary>
     /// Refuses once Online_count reaches online_maxcount, or while Online_timecount is above 0.
     /// Otherwise it opens the red packet window, resumes the timer and saves the new count under
     /// "online_count". With a max of 3 and two claims made, the third click passes and the fourth
     /// is refused.
     /// </summary>
     public void BtnOnline()
     {
        if(NetModel.Instance.Online_count>=NetModel.Instance.online_maxcount){
            PopControl.Instance.TipFly("已领完,明日再来");
            return;
        }
        if(NetModel.Instance.Online_timecount>0){
            PopControl.Instance.TipFly("未到领取时间");
            return;
        }
        
        PopControl.Instance.ShowWindowByName(PopModel.WinRedPak);
        
        updateContorl.Instance.ContinueTime();
        NetModel.Instance.Online_count++;
        PlayerPrefs.SetInt("online_count",NetModel.Instance.Online_count);
     }

     /// <summary>
     /// Besides data, code and msg, it also copies the top-level day that sits outside data in this
     /// reply.
     /// </summary>
     private void MainGetSginList()
    {
        Assets.script.network.NetControl.Instance.GetSginList(true, (bool isOver, string data) =>
        {
            if (isOver)
            {
                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<GetSignList>(data);
                var tempCode = int.Parse(temp.code);
                if (tempCode == 1)
                {
                    NetModel.Instance.ConnectionTimes++;
                    GetSignList.Instance.data = temp.data;
                    GetSignList.Instance.code = temp.code;
                    GetSignList.Instance.msg = temp.msg;
                    GetSignList.Instance.day=temp.day;


                    
                }else
                {
                    Debug.Log("HandBookInfo_Data数据出错");
                }
            }
        });
    }
    /// <summary>
    /// Not started by MainGetUserInfo, so it runs only when called elsewhere; on success only data
    /// is copied into SeverTimeData.Instance.
    /// </summary>
    public void MainGetServerTime()
    {
        Assets.script.network.NetControl.Instance.GetServerTime(true, (bool isOver, string data) =>
        {
            if (isOver)
            {
                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<SeverTimeData>(data);
                var tempCode = int.Parse(temp.code);
                if (tempCode == 1)
                {
                    SeverTimeData.Instance.data = temp.data;
                    
                }else
                {
                    Debug.Log("SeverTimeData数据出错");
                }
            }
        });
    }
    //图鉴信息
    private void MainGetHandBookConfig()
    {
        // floorCollider indexes this list by toy id. Because this request is counted, the list is
        // in place before the counter can open the scene, unless UpdateAllow opens it early.
        Assets.script.network.NetControl.Instance.GetHandBookConfig(true, (bool isOver, string data) =>
        {
            if (isOver)
            {
                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<GetHandBookInfo>(data);
                var tempCode = int.Parse(temp.code);
                if (tempCode == 1)
                {
                    GetHandBookInfo.Instance.data = temp.data;
                    GetHandBookInfo.Instance.code = temp.code;
                    GetHandBookInfo.Instance.msg = temp.msg;
                    NetModel.Instance.ConnectionTimes++;
                }else
                {
                    Debug.Log("HandBookInfo_Data数据出错");
                }
            }
        });
    }
    private void MainGetDayTaskList()
    {
        Assets.script.network.NetControl.Instance.GetDayTaskList(true, (bool isOver, string data) =>
        {
            if (isOver)
            {
                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<GetDayTaskList>(data);
                var tempCode = int.Parse(temp.code);
                if (tempCode == 1)
                {
                    NetModel.Instance.ConnectionTimes++;
                    GetDayTaskList.Instance.data = temp.data;
                    GetDayTaskList.Instance.code = temp.code;
                    GetDayTaskList.Instance.msg = temp.msg;
                }else
                {
                    Debug.Log("GetDayTaskList数据出错");
                }
            }
        });
    }

    private void MainGetAchieveTaskList()
    {
        Assets.script.network.NetControl.Instance.GetAchieveTaskList(true, (bool isOver, string data) =>
        {
            if (isOver)
            {
                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<GetAchieveTaskList>(data);
                var tempCode = int.Parse(temp.code);
                if (tempCode == 1)
                {
                    NetModel.Instance.ConnectionTimes++;
                    GetAchieveTaskList.Instance.data = temp.data;
                    GetAchieveTaskList.Instance.code = temp.code;
                    GetAchieveTaskList.Instance.msg = temp.msg;
                }else
                {
                    Debug.Log("GetAchieveTaskList数据出错");
                }
            }
        });
    }
    //幸运一击的红包记录
    private void MainGetShareRedInfo()
    {

        Assets.script.network.NetControl.Instance.GetShareRedInfo(true, (bool isOver, string data) =>
        {
            if (isOver)
            {
                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<GetShareRedInfo>(data);
                var tempCode = int.Parse(temp.code);
                if (tempCode == 1)
                {

                    NetModel.Instance.ConnectionTimes++;
                    GetShareRedInfo.Instance.data = temp.data;
                    GetShareRedInfo.Instance.code = temp.code;
                    GetShareRedInfo.Instance.msg = temp.msg;
                }else
                {
                    Debug.Log("GetRedBalanceJson数据出错");
                }
            }
        });

    }

    //红包余额
    private void MainGetRedBalanceList()
    {

        Assets.script.network.NetControl.Instance.GetRedBalanceList(true, (bool isOver, string data) =>
        {
            if (isOver)
            {

                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<GetRedBalanceJson>(data);
                var tempCode = int.Parse(temp.code);
                if (tempCode == 1)
                {

                    GetRedBalanceJson.Instance.data = temp.data;
                    GetRedBalanceJson.Instance.code = temp.code;
                    GetRedBalanceJson.Instance.msg = temp.msg;
                    NetModel.Instance.ConnectionTimes++;

                    // Example: money "12.5" sets redMonet to 12.5. Text that is not a number
                    // leaves redMonet unchanged, though the reply is still stored and counted.
                    float tempM = 0f;
                    if (float.TryParse(temp.data.money, out tempM))
                    {
                        NetModel.Instance.redMonet = tempM;

                    }
                    else
                    {
                        Debug.Log("getRedBalance红包出错");
                    }

                }else
                {
                    Debug.Log("GetRedBalanceJson数据出错");
                }
            }
        });

    }


     //娃娃活动
    private void MainGetLuckyDrawList()
    {
        // Stores the draw list on success but adds nothing to ConnectionTimes.
        Assets.script.network.NetControl.Instance.GetLuckyDrawList(true, (bool isOver, string data) =>
        {
            if (isOver)
            {
                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<GetLuckyDrawListInfo>(data);
                var tempCode = int.Parse(temp.code);
                if (tempCode == 1)
                {
                    GetLuckyDrawListInfo.Instance.data = temp.data;
                    GetLuckyDrawListInfo.Instance.code = temp.code;
                    GetLuckyDrawListInfo.Instance.msg = temp.msg;
                }else
                {
                    Debug.Log("GetLuckyDrawListInfo数据出错");
                }
            }
        });
    }


    // Update is called once per frame
    void Update()
    {
        // Checked every frame. Failed replies never count, so a single failure among the seven
        // counted requests keeps the loader here unless UpdateAllow is called.
        if(NetModel.Instance.ConnectionTimes>6){
            operation.allowSceneActivation = true;  
        }
        // Update only runs while this object is active, so this test passes whenever it is reached
        // and time grows every frame.
        if(gameObject.activeSelf){
            
            time+=Time.deltaTime;
            // The warning is based only on elapsed time, so it also shows when requests are slow
            // rather than failed, and nothing here clears it.
            if(time>7){
                loadTitle.text="<color=red>网络连接中断</color>";
            }

        }


    }
}
