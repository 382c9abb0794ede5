/*
 * Red-envelope popup: Init keeps whatever the popup system passes in, and CloseWin runs the first
 * stored callback before asking PopControl to close the window by PopModel.WinRedPak.
 */
using System;
using UnityEngine;

/// <summary>
/// 红包弹窗
/// </summary>
public class WinRedPak : BasePop
{
    private Action[] callback_self;    //回调函数
    private object[] args_self;  //参数
    private string pagername_self;  //界面名称

    public override void Init(Action[] callbackArr = null, object[] args = null, string pagername = null)
    {
        callback_self = callbackArr;
        args_self = args;
        pagername_self = pagername;
    }

    /// <summary>
    /// 关闭界面，先执行回调
    /// </summary>
    public void CloseWin()
    {
        // A null or empty callback array skips this step, and only the callback at index 0 ever
        // runs.
        if (callback_self != null && callback_self.Length > 0)
        {
            callback_self[0]();
        }
        PopControl.Instance.CloseWindowByName(PopModel.WinRedPak);
    }
}
