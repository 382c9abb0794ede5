/*
 * Fills the withdrawal popup from server data already held in the GetRedBalanceJson, GetSignInfo
 * and GetDayTaskList singletons. Init resets the selection to the first tier and calls
 * InitListInfo, which builds the tier days and amounts and then calls InitItem. InitItem marks the
 * chosen tier through initChooseIndex and fills the mission rows, progress texts and bars for it.
 * The day counts in List_daytypr tie each item index to its requirements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现界面
/// </summary>
public class WinRMB : BasePop
{
    public GameObject Text_myRed;

    /// <summary>
    /// 存放选择的对象
    /// </summary> 
    public GameObject[] items;
    /// <summary>
    /// 存放选中的需求
    /// </summary>
    public GameObject[] mession;
    /// <summary>
    /// 存放选中任务标题
    /// </summary>
    public Text[] mess_title;

    /// <summary>
    /// 存放选中任务进度
    /// </summary>
    public Text[] progess1;

    /// <summary>
    /// 进度条
    /// </summary>
    public GameObject[] img_progress;

    /// <summary>
    /// 存放数据列表
    /// </summary>
    List<int> dayList;


    private Action[] callback_self;    //回调函数
    private object[] args_self;  //参数
    private string pagername_self;  //界面名称

    /// <summary>
    /// Holds the amount shown for each item: the still-open special amounts come first, then the
    /// regular withdrawal amounts.
    /// </summary>
    List<float> tixian_arrEnd;
    List<string> List_stringMession;

    int choose_index;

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
        choose_index = 0;
        InitListInfo();
    }

    /// <summary>
    /// 提现按钮（微信登录）
    /// </summary>
    public void TixianClick()
    {
        // Only asks the Android side for wechatLogin, with no arguments; nothing here waits for a
        // reply.
        AndroidRequest.Instance.Call("wechatLogin", new string[] { });
    }
    /// <summary>
    /// 各档位需要连续签到的天数
    /// </summary>
    List<int> List_daytypr;
    private void InitListInfo()
    {
        // Day counts of the six tiers in display order. Entries for closed special tiers are
        // removed below, so each list index matches its item index.
        List_daytypr = new List<int>() { 2, 5, 10, 15, 30, 45 };
        //如果特殊的是已完成的，就隐藏
        List<float> arr1 = new List<float>();
        List<float> rateSpecial = GetRedBalanceJson.Instance.data.special_arr;
        List<float> rate = GetRedBalanceJson.Instance.data.withdrawal_amount;
        List<float> special_status = GetRedBalanceJson.Instance.data.special_status;
        // A special tier with status 0 keeps its amount and its day count; any other status drops
        // both. Example: statuses {0,1,0} keep amounts 0 and 2, and the day list loses 5, leaving
        // {2,10,15,30,45}.
        for (int i=0;i < special_status.Count;i++)
        {
            if (special_status[i] == 0)
            {
                arr1.Add(rateSpecial[i]);
                
            }
            else {
                // 去掉这一档的天数：前面已关闭的档位已去掉，所以它现在排在第arr1.Count位
                List_daytypr.RemoveAt(arr1.Count);
            }
        }
        // dayList refers to the same list object as List_daytypr, not a copy.
        dayList = List_daytypr;
        tixian_arrEnd= arr1.Concat(rate).ToList();
        //显示提现列表
        for (int i = 0; i < items.Length; i++)
        {
            if (i >= List_daytypr.Count) {
                items[i].SetActive(false);
            }
            Transform img_select = items[i].transform.Find("img_t");
            Transform img_di= items[i].transform.Find("img_di");
            items[i].transform.Find("item_money").GetComponent<Text>().text = tixian_arrEnd[i] + "元";
            // The img_di marker appears only on the leading items that hold special amounts.
            if (i < arr1.Count)
            {
                img_di.gameObject.SetActive(true);
            }
            else {
                img_di.gameObject.SetActive(false);
            }
            if (i == choose_index)
            {
                img_select.gameObject.SetActive(true);
            }
            else
            {
                img_select.gameObject.SetActive(false);
            }
        }
        InitItem(choose_index);
    }
    /// <summary>
    /// 数字从哪个开始
    /// </summary>
    public void initChooseIndex(int num)
    {
        // The selected item shows the img_t marker and white amount text. The others get the
        // orange that equals the #FD6029 used in the sign-in title.
        choose_index = num;
        for (int i = 0; i < items.Length; i++)
        {
            Transform img_select = items[i].transform.Find("img_t");
            if (i == choose_index)
            {
                img_select.gameObject.SetActive(true);
                items[i].transform.Find("item_money").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
            }
            else
            {
                img_select.gameObject.SetActive(false);
                items[i].transform.Find("item_money").GetComponent<Text>().color = new Color32(253, 96, 41, 255);
            }
        }
    }

    /// <summary>
    /// 主界面显示之前的准备
    /// </summary>
    /// <param name="num">传数组key</param>
    public void InitItem(int num)
    {
        initChooseIndex(num);
        // dayTag is the sign-in day count plus one when the status is "0", the plain day count
        // when it is "1", and 0 for any other status.
        int dayTag= 0;
        if (GetSignInfo.Instance.data.status == "0")
        {
            dayTag = int.Parse(GetSignInfo.Instance.data.day) + 1;
        }
        else if (GetSignInfo.Instance.data.status == "1")
        {
            dayTag = int.Parse(GetSignInfo.Instance.data.day);

        }
        
        // For every tier but the first, flagHandle is one more than the previous tier's day count
        // (5→3, 10→6, 15→11, 30→16, 45→31); the 2-day tier gets 0.
        int flagHandle = 0;
        if (List_daytypr [num] == 2)
        {
            flagHandle = 0;
            progess1[1].text = GetDayTaskList.Instance.data[0].pass_count + "/10";
            mess_title[1].text = "获取10只娃娃";
            // pass_count is a numeric string. The ratio is clamped, so 12 of 10 gives a full bar
            // of 1, not 1.2.
            img_progress[1].GetComponent<Image>().fillAmount =Mathf.Clamp01(int.Parse(GetDayTaskList.Instance.data[0].pass_count)/10f); 
            mession[2].SetActive(false);

        }
        else if (List_daytypr[num] == 5)
        {
            flagHandle = 3;
            progess1[1].text = GetDayTaskList.Instance.data[0].pass_count + "/15";
            mess_title[1].text = "获取15只娃娃";
            img_progress[1].GetComponent<Image>().fillAmount = Mathf.Clamp01(int.Parse(GetDayTaskList.Instance.data[0].pass_count) / 15f);
            mession[2].SetActive(false);
        }
        else if (List_daytypr[num] == 10)
        {
            flagHandle = 6;
            progess1[1].text = GetDayTaskList.Instance.data[0].pass_count + "/15";
            mess_title[1].text = "获取15只娃娃(含5只稀有及以上)";
            img_progress[1].GetComponent<Image>().fillAmount = Mathf.Clamp01(int.Parse(GetDayTaskList.Instance.data[0].pass_count) / 15f);
            //新加判断，是否是稀有/传说/史诗
            int j = int.Parse(GetDayTaskList.Instance.data[2].pass_count) + int.Parse(GetDayTaskList.Instance.data[3].pass_count) + int.Parse(GetDayTaskList.Instance.data[4].pass_count);
            // The rare-and-above count for this tier adds the pass_count of task entries 2, 3 and
            // 4; the 15-day tier adds only entries 3 and 4. Example: 1+2+1 shows "4/5" and a fill
            // of 0.8.
            progess1[2].text = j + "/5";
            img_progress[2].GetComponent<Image>().fillAmount = Mathf.Clamp01(j /5f);
            mession[2].SetActive(true);
           
        }
        else if (List_daytypr[num] == 15)
        {
            flagHandle = 11;
            progess1[1].text = GetDayTaskList.Instance.data[0].pass_count + "/15";
            mess_title[1].text = "获取15只娃娃(含5只史诗及以上)";
            img_progress[1].GetComponent<Image>().fillAmount = Mathf.Clamp01(int.Parse(GetDayTaskList.Instance.data[0].pass_count) / 15f);
            //新加判断，是否是稀有/传说/史诗
            int j = int.Parse(GetDayTaskList.Instance.data[3].pass_count) + int.Parse(GetDayTaskList.Instance.data[4].pass_count);
            progess1[2].text = j + "/5";
            img_progress[2].GetComponent<Image>().fillAmount = Mathf.Clamp01(j / 5f);
            mession[2].SetActive(true);
           
        }
        else if (List_daytypr[num] == 30)
        {
            flagHandle = 16;
            progess1[1].text = GetDayTaskList.Instance.data[0].pass_count + "/40";
            mess_title[1].text = "集齐全部娃娃";
            img_progress[1].GetComponent<Image>().fillAmount = Mathf.Clamp01(int.Parse(GetDayTaskList.Instance.data[0].pass_count) / 40f);
            mession[2].SetActive(false);
        }
        else if(List_daytypr[num]==45)
        {
            flagHandle = 31;
            progess1[1].text = GetDayTaskList.Instance.data[0].pass_count + "/40";
            mess_title[1].text = "集齐全部娃娃";
            img_progress[1].GetComponent<Image>().fillAmount = Mathf.Clamp01(int.Parse(GetDayTaskList.Instance.data[0].pass_count) / 40f);
            mession[2].SetActive(false);
        }
        // Mission rows 1 and 2 are hidden when dayTag falls in 1..flagHandle. Example: on the
        // 5-day tier, day "2" with status "0" gives dayTag 3, which is within 1..3, so both rows
        // hide. The 2-day tier has flagHandle 0, so its rows always show.
        if (dayTag >= 1 && dayTag <= flagHandle)
        {
            mession[1].SetActive(false);
            mession[2].SetActive(false);
        }
        else
        {
            // Row 2 comes back only for the 10- and 15-day tiers, which have a rarity requirement.
            if (flagHandle== 6||flagHandle==11)
                mession[2].SetActive(true);
            mession[1].SetActive(true);
        }



        progess1[0].text = GetSignInfo.Instance.data.day + "/" + List_daytypr[num];
        mess_title[0].text = "提现需要连续签到 <color=#FD6029>" + List_daytypr[num] + "天</color>";
        // Sign-in progress uses the raw day without the +1. For example, day "3" on the 5-day tier
        // shows "3/5" and fills 0.6.
        img_progress[0].GetComponent<Image>().fillAmount = Mathf.Clamp01(int.Parse(GetSignInfo.Instance.data.day) / (float)List_daytypr[num]);
        // The withdraw button is enabled only when the sign-in status is "0".
        bool isEnabled = false;
        if (GetSignInfo.Instance.data.status == "0")
            isEnabled = true;
        mession[0].transform.Find("btn_tixian").GetComponent<Button>().interactable = isEnabled;



    }


    #region 按钮回调
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseWin()
    {
        // The first callback passed to Init, if any, runs before the window is closed.
        if (callback_self != null && callback_self.Length > 0)
        {
            callback_self[0]();
        }
        PopControl.Instance.CloseWindowByName(PopModel.WinRMB);
    }

    #endregion
    #endregion
}
