/*
 * Holds the achievement task reply: code and msg, then data with a list of task rows and an index.
 * loading.cs deserializes a fresh object. When its code parses to 1, it copies data, code and msg
 * into the shared Instance, where later readers find them.
 */
using System.Collections.Generic;
using UnityEngine;

public class A_Task_list
{
    public string status { get; set; }
    public string id { get; set; }
    public string type { get; set; }
    public string detail { get; set; }
    public string reward { get; set; }
    public string reward_type { get; set; }
    public string count { get; set; }
    public string pass_count { get; set; }
}

public class GetAchieveTaskList_Data
{
    public List<A_Task_list> task_list { get; set; }
    public string index { get; set; }
}
public class GetAchieveTaskList
{
    private static GetAchieveTaskList _instance;

    public static GetAchieveTaskList Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetAchieveTaskList();

            }
            return _instance;
        }

    }

    public string code { get; set; }
    public string msg { get; set; }
    public GetAchieveTaskList_Data data { get; set; }
}
