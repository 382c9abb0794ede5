/*
 * Wraps the daily task reply, whose data is a plain list of Daytask_Data rows. loading.cs stores a
 * successful reply in the shared Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetDayTaskList
{
    private static GetDayTaskList _instance;

    public static GetDayTaskList Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetDayTaskList();

            }
            return _instance;
        }

    }

    public string code { get; set; }
    public string msg { get; set; }
    public List<Daytask_Data> data { get; set; }
}
