/*
 * Collection-book popup. Init resets the page and calls InitList, which reads 40 statuses from
 * GetHandBookInfo and maps them onto two pages of four rows by five slots, hiding locked slots and
 * wiring unlocked ones to OnButtonClick with a 1-based id. A click previews the matching toy
 * prefab and, when its red_status is not "1" and red items are not hidden, asks the server to set
 * it, then opens the red-packet window on success.
 */
using Assets.script.network;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HandBookView : BasePop
{
    Action[] callback_self;
    object[] args_self;
    string pagername_self;
    public GameObject btnLast;
    public GameObject btnNext;
    /// <summary>
    /// Init sets this to 1, but InitIndex uses its own parameter, which shadows this field and
    /// never changes it.
    /// </summary>
    private int index = 1;
    /// <summary>
    /// Indexed by (id - 1) / 5, one prefab per group of five slots, so 40 slots use indices 0 to 7.
    /// </summary>
    public GameObject[] prefabWa;
    public GameObject posToy;
    // Start is called before the first frame update
    void Start()
    {
        
    } 
    public override void Init(System.Action[] callbackArr = null,
        object[] args = null, string pagername = null)
    {
        ///初始化
        ///
        callback_self = callbackArr;
        args_self = args;
        pagername_self = pagername;
        index = 1;
        InitList();

    }
    /// <summary>
    /// A value of 1 shows pager_1 with only the next button; any other value shows pager_2 with
    /// only the previous button.
    /// </summary>
    public void InitIndex(int index)
    {
        Transform ColListDown = transform.Find("pager_1");
        Transform ColListUp = transform.Find("pager_2");
        if (index==1)
        {
            btnLast.SetActive(false);
            btnNext.SetActive(true);
            ColListDown.gameObject.SetActive(true);
            ColListUp.gameObject.SetActive(false);
        }
        else
        {
            btnLast.SetActive(true);
            btnNext.SetActive(false);
            ColListDown.gameObject.SetActive(false);
            ColListUp.gameObject.SetActive(true);
        }
    }
    public void InitList()
    {
        List<HandBookInfo_Data> list = GetHandBookInfo.Instance.data;
        Transform ColListDown = transform.Find("pager_1");
        Transform ColListUp = transform.Find("pager_2");
        InitIndex(1);
        int Opencount = 0;
        // The list needs at least 40 entries. A status other than "0" or "1" leaves the slot as it
        // was and is not counted.
        for (int i = 0; i < 40; i++)
        {
            String status = list[i].status;
            if (i<20)
            {
                // On the first page, i = 13 gives row 13 / 5 + 1 = 3 and column 13 % 5 + 1 = 4,
                // which is item_3/imgbg_4.
                int a = i / 5 + 1;
                int b = (i % 5)+1;
                Debug.Log("item_" + a + "/imgbg_" + b+ "/img_ani");
                Debug.Log(i+1);
                // A fresh local on each pass, so each listener keeps its own id rather than the
                // last loop value.
                int Id = i + 1;
                Button btn = ColListDown.Find("item_" + a + "/imgbg_" + b + "/img_ani").GetComponent<Button>();
                if (status == "0")
                {
                    btn.gameObject.SetActive(false);
                }
                else if (status == "1")
                {
                    Opencount++;
                    btn.gameObject.SetActive(true);

                    btn.onClick.AddListener(delegate() {
                        OnButtonClick(Id);
                    });
                }
                
            }
            else
            {
                // Rows restart at 1 on the second page: i = 27 gives 27 / 5 - 3 = 2 and 27 % 5 + 1
                // = 3, which is item_2/imgbg_3 in pager_2.
                int a = i / 5 - 3;
                int b = (i % 5) + 1;
                Debug.Log("item_" + a + "/imgbg_" + b + "/img_ani");
                Debug.Log(i + 1);
                int Id = i + 1;
                Button btn = ColListUp.Find("item_" + a + "/imgbg_" + b + "/img_ani").GetComponent<Button>();
                if (status == "0")
                {

                    btn.gameObject.SetActive(false);
                    
                }
                else if (status == "1")
                {
                    Opencount++;
                    btn.gameObject.SetActive(true);

                    btn.onClick.AddListener(delegate () {
                        OnButtonClick(Id);
                    });
                }
            }
           

        }
        this.transform.Find("img_coin/Text").GetComponent<Text>().text =Opencount+"/40";
    }
    /// <summary>
    /// intNum picks the prefab and id is the zero-based index used for the title. A kinematic body
    /// keeps physics from moving the toy while it sits at posToy.
    /// </summary>
    private void showBoxToy(int intNum, int id)
    {
        GameObject wawa = GameObject.Instantiate(prefabWa[intNum]);
        wawa.GetComponent<toy>().init(id);
        wawa.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        wawa.gameObject.transform.SetPositionAndRotation(posToy.transform.position, posToy.transform.rotation);
        PopControl.Instance.ShowToy(wawa.gameObject, GetHandBookInfo.Instance.data[id].name);
    }
    private void OnButtonClick(int id)
    {
        Debug.Log("玩具ID-----------------------" + id);

        // Both branches show the toy, for example id 13 shows prefabWa[2] titled from data[12].
        // Only the else branch sends the update, and it sets red_status locally and opens
        // WinRedPak only after a reply with code 1.
        if (GetHandBookInfo.Instance.data[id-1].red_status == "1" ||NetModel.Instance.IsHideRed)
        {
            showBoxToy((id - 1) / 5, id - 1);
        }
        else
        {
            showBoxToy((id - 1) / 5, id - 1);

            NetControl.Instance.UpdataRedStatus(true, (id).ToString(), "1", (bool isOver, string data) => {
                if (isOver)
                {

                    Basedata jsonObject = JsonConvert.DeserializeObject<Basedata>(data);
                    int code = int.Parse(jsonObject.code);
                    if (code == 1)
                    {

                        GetHandBookInfo.Instance.data[id-1].red_status = "1";

                        PopControl.Instance.ShowWindowByName(PopModel.WinRedPak);
                    }
                    else
                    {
                        Debug.Log("HandBookInfo_Data数据出错");
                    }
                }

            });
           
        }

    }
    public void OnButtonNext()
    {
        InitIndex(2);
    }
    public void OnButtonLast()
    {
        InitIndex(1);
    }
    public void CloseWin()
    {
        if (callback_self != null && callback_self.Length >= 1)
        {
            callback_self[0]();
        }
        PopControl.Instance.CloseWindowByName(PopModel.HandBookView);
    }
}
