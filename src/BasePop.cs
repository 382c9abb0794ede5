/*
 * Base class for popups. PopView calls Init on every show, and the default Init does nothing.
 */
using System;
using UnityEngine;

public class BasePop : MonoBehaviour
{
    public virtual void Init(System.Action[] callbackArr = null,
        object[] args = null, string pagername = null)
    {
    }
    public void onHide()
    {
    }
}
