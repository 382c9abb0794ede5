/*
 * Runs the daily sign-in popup. It marks each day's cell from the cached sign list; when the
 * player signs, it posts the sign-in, updates the cached state and hands out the returned reward.
 * Coin rewards open RewardView. Doll and red-packet rewards pick one of eight toy prefabs at
 * random, spawn it for PopControl.ShowToy and report the catch through UpdateToy, which on success
 * increments the cached handbook entry and task progress. The red-packet path also opens the
 * red-packet window and grants 10 coins.
 */
using System.Collections.Generic;
using Assets.script.network;
using Newtonsoft.Json;
using UnityEngine;
using System;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SignView : BasePop
{
    /// <summary>
    /// Indexed by a random value from 0 to 7, so it needs at least eight prefabs, matched in order
    /// to the id tables in btnSign.
    /// </summary>
    public GameObject[] prefabWa;



    public GameObject posToy;

    /// <summary>
    /// Cell i shows entry i of the sign list, so there must be at least as many cells as entries.
    /// Each cell needs children named "day_t" and "sign_already".
    /// </summary>
    public GameObject[] dayList;


    /// <summary>
    /// Today's day number from the server. btnSign uses index - 1 as the list position, which
    /// assumes days are numbered from 1 in list order.
    /// </summary>
    int index;

    private Action[] callback_self;
    private System.Object[] args_self;
    private string pagername_self;


    private void Start()
    {



    }

    public override void Init(Action[] callbackArr = null, System.Object[] args = null, string pagername = null)
    {
        callback_self = callbackArr;
        args_self = args;
        pagername_self = pagername;

        InitSignList();


    }
    void InitSignList()
    {
        List<GetSignList_List> lis = GetSignList.Instance.data;
        string day = GetSignList.Instance.day;

        index = int.Parse(day);

        for(int i = 0; i < lis.Count; i++)
        {
            Transform todayMark = dayList[i].transform.Find("day_t");
            Transform signedMark = dayList[i].transform.Find("sign_already");

            // State 0 means not signed: the signed mark is hidden, and the today mark is shown for
            // the current day. State 1 means signed: the mark is shown and, for the current day,
            // the sign button is disabled. Other states change nothing, and a today mark shown
            // earlier is not hidden here.
            if (int.Parse(lis[i].state) == 0)
            {
                signedMark.gameObject.SetActive(false);
                if (day == lis[i].day)
                {
                    todayMark.gameObject.SetActive(true);
                }
            }
            else if (int.Parse(lis[i].state) == 1)
            {
                if (day == lis[i].day)
                {
                    transform.Find("btn_sign").gameObject.GetComponent<Button>().interactable=false;
                }
                
                signedMark.gameObject.SetActive(true);
            }
        }
        
    }

   


    public void btnSign()
    {
        
        NetControl.Instance.Dosign( true, (bool isOver, string data) =>
        {
            if (isOver)
            {
                DoSignBackInfo _data = JsonConvert.DeserializeObject<DoSignBackInfo>(data);
             

                
                if (int.Parse(_data.code) == 1)
                {
                    // Copies the reply into the shared singleton so other code can read the latest
                    // sign-in result.
                    DoSignBackInfo.Instance.code = _data.code;
                    DoSignBackInfo.Instance.msg = _data.msg;
                    DoSignBackInfo.Instance.data = _data.data;




                    //设置签到状态
                    GetSignList.Instance.data[index - 1].state = "1";
                    // Re-rendering after the state is set to "1" shows today's signed mark and
                    // disables the sign button.
                    InitSignList();


                    // Same order RewardView reads: the type key first, then the amount.
                    object[] curData = { _data.data.reward_type, _data.data.reward };


                    if ("coin" == _data.data.reward_type)
                    {

                        PopControl.Instance.ShowWindowByName(PopModel.RewardView, null, curData);
                    }
                    else if ("legend_doll" == _data.data.reward_type)
                    {




                        // Random.Range with ints excludes the maximum, giving 0 to 7. Ids step by
                        // 5 from 3, so numx 2 picks prefab 2 and handbook id 13.
                        int numx = Random.Range(0, 8);
                        int[] arr1 = { 3, 8, 13, 18, 23, 28, 33, 38 };

                        showBoxToy(numx, arr1[numx]);

                    }
                    else if ("red"== _data.data.reward_type)
                    {
                        int numx = Random.Range(0, 8);
                        // Same scheme offset by 4: numx 5 picks prefab 5 and id 29.
                        int[] arr1 = { 4, 9, 14, 19, 24, 29, 34, 39 };

                        showBoxToy(numx, arr1[numx]);

                        PopControl.Instance.ShowWindowByName(PopModel.WinRedPak);


                        // Grants a fixed 10 coins; the toy and red-packet steps above do not wait
                        // for this reply.
                        NetControl.Instance.UpdataUserInfo("coin", 10, true,

            (bool isOver1, string data1) =>
            {
                if (!isOver1) return;
                


                Basedata _data_ = JsonConvert.DeserializeObject<Basedata>(data1);
                if (int.Parse(_data_.code) == 1)
                {
                    //赋值
                    GetUserInfo.Instance.data.coin = (int.Parse(GetUserInfo.Instance.data.coin) + 10) + "";

                    updateContorl.Instance.UpdateUserInfo();
                    CoinControl.Instance.ShowFlyCoin(10);

                }
                else
                {
                    Debug.Log("UpdataUserInfo数据出错");
                }

            }
        );



                    }

                    // Reached after any successful reply, whatever the reward type.
                    CloseWin();

                }
                else
                {
                    Debug.Log("HandBookInfo_Data数据出错");
                }
            }


        });



    }



    /// <summary>
    /// 更新娃娃的被抽中个数和状态
    /// </summary>
    private void UpdateToy(string id)
    {


        // The id here is one-based. The success handler subtracts 1 to index the cached handbook
        // list and the task lookup, so "14" updates entry 13.
        NetControl.Instance.UpdataMapCount(true, id, "1",

            (bool isOver, string data) =>
            {
                if (isOver)
                {
                    Basedata _data = JsonConvert.DeserializeObject<Basedata>(data);
                    int code = int.Parse(_data.code);
                    if (code == 1)
                    {
                        //赋值
                        GetHandBookInfo.Instance.data[int.Parse(id) - 1].count = (int.Parse(GetHandBookInfo.Instance.data[int.Parse(id) - 1].count) + 1) + "";
                        // Count is stored as a string, so it is parsed, incremented and written
                        // back; status "1" marks the toy as obtained.
                        GetHandBookInfo.Instance.data[int.Parse(id) - 1].status = "1";

                        TaskControl.Instance.UpdateTaskByToyId(int.Parse(id) - 1);
                    }
                    else
                    {
                        Debug.Log("HandBookInfo_Data数据出错");
                    }
                }

            }

        );


    }




    private void showBoxToy(int intNum, int id)
    {

        // id is a zero-based handbook index, so it is sent one-based to match UpdateToy.
        UpdateToy((id + 1) + "");

        GameObject wawa = Instantiate(prefabWa[intNum]);
        wawa.GetComponent<toy>().init(id, 1);
        // Kinematic so physics does not move the toy while it is on display.
        wawa.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        wawa.gameObject.transform.SetPositionAndRotation(posToy.transform.position, posToy.transform.rotation);

        PopControl.Instance.ShowToy(wawa.gameObject, GetHandBookInfo.Instance.data[id].name);
    }


    public void CloseWin()
    {
        if (callback_self != null && callback_self.Length > 0)
        {
            callback_self[0]();
        }


        PopControl.Instance.CloseWindowByName(PopModel.SignView);
    }

    void Update()
    {

    }
}
