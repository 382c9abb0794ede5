/*
 * Singleton facade over the PopView that registers itself through Init. Every method forwards to
 * that view, so calls made before PopView.Init throw NullReferenceException. Opening and closing a
 * window play the open or close sound first, even when the view then queues the request.
 */
using UnityEngine;

public class PopControl
{
    private static PopControl _instance;
    private PopView popView;
    public static PopControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PopControl();
            }
            return _instance;
        }
    }
    public void Init(PopView value)
    {
        popView = value;

    }

    public void TipFly(string text)
    {
        popView.TipFly(text);
    }
    public void getWaitPopView()
    {
        popView.getWaitPopView();
    }
    public void ShowToy(GameObject toy, string tit = "")
    {
        popView.ShowToy(toy, tit);
    }
    public bool GetToyActive()
    {
       return popView.GetToyActive();
    }
    /// <summary>
    /// showAnim defaults to true and is passed through unchanged.
    /// </summary>
    public void ShowWindowByName(string name,
            System.Action[] callbackArr=null,
            object[] args = null,string pagername=null, bool showAnim = true)
    {
        AudioController.Instance.PlayAudioByName(AudioTags.winOpen);
        popView.ShowWindowByName(name,callbackArr,args, pagername, showAnim);
    }
    public void CloseWindowByName(string name)
    {
        AudioController.Instance.PlayAudioByName(AudioTags.winClose);
        popView.CloseWindowByName(name);
    }

    public void ShowPager(string name)
    {
        popView.ShowPager(name);
    }
    public void HidePager(string name)
    {
        popView.HidePager(name);
    }
}
