/*
 * Serializable request record holding a name, float arguments, a pager name and one callback; tool
 * is empty.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
internal class WaitWindow
{
    public string name;
    public float[] args;
    public string pagername;
   public System.Action callback;
}

internal class tool
{

}
