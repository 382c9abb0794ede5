using System;
using Assets.script.network;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 道具卡弹窗
/// </summary>
public class PropView : BasePop
{
    /// <summary>
    /// 标题图片集合（0第一种样式  1第二种样式）
    /// </summary>
    public Sprite[] img_sp;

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

    /// <summary>
    /// args[0] picks the layout, so args must hold at least one item. "1" shows the use button and
    /// "2" shows the use-again button. Any other value leaves the prefab layout unchanged.
    /// </summary>
    public override void Init(Action[] callbackArr = null, object[] args = null, string pagername = null)
    {
        callback_self = callbackArr;
        args_self = args;
        pagername_self = pagername;
        if (args_self[0] + "" == "1")
        {
            //显示第一种样式
            Transform t = transform.Find("img_tit");
            t.GetComponent<Image>().sprite = img_sp[0];
            transform.Find("txt_dec").GetComponent<Text>().text = "有了这个，没有东西能逃离我的掌心";
            transform.Find("btn_use").gameObject.SetActive(true);
            transform.Find("btn_getDouble").gameObject.SetActive(false);
        }
        else if (args_self[0] + "" == "2")
        {
            //显示第二种样式
            transform.Find("btn_use").gameObject.SetActive(false);
            transform.Find("btn_getDouble").gameObject.SetActive(true);
            Transform t = transform.Find("img_tit");
            t.GetComponent<Image>().sprite = img_sp[1];
            transform.Find("txt_dec").GetComponent<Text>().text = "厉害吧，还能再用一次，强烈推荐！";
        }
    }

    /// <summary>
    /// 领取
    /// </summary>
    public void btnGet()
    {
        
        // IsPOWER records which button was used: 1 for use, 2 for use-again.
        NetModel.Instance.IsPOWER = 1;
        MainControl.Instance.ShowPowerUi(true);
        CloseWin();
    }

    public void btnGetTwice() {
        NetModel.Instance.IsPOWER = 2;
        MainControl.Instance.ShowPowerUi(true);
        CloseWin();
    }

    /// <summary>
    /// 继续做任务
    /// </summary>
    public void ContinueButton()
    {
        CloseWin();
    }

    /// <summary>
    /// Weighted pick that draws a number from 1 to total and returns the first index whose running
    /// sum reaches the draw. Example: with rate {30,30} and total 60, a draw of 30 gives 0
    /// and a draw of 31 gives 1. A draw above the full sum falls through to 0.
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

    #region 按钮回调
    public void touchBg() { }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseWin()
    {
        // The caller's callback runs before the window is closed.
        if (callback_self != null && callback_self.Length > 0)
        {
            callback_self[0]();
        }
        PopControl.Instance.CloseWindowByName(PopModel.PropView);
    }

    #endregion
    #endregion
}
