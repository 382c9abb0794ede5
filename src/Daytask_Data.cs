/*
 * One daily task row from the server, kept as strings; GetDayTaskList receives a list of these
 * rows as its data.
 */
using UnityEngine;

public class Daytask_Data
{
    public string id { get; set; }
    public string type { get; set; }
    public string count { get; set; }
    public string detail { get; set; }
    public string reward_type { get; set; }
    public string reward_count { get; set; }
    public string pass_count { get; set; }

    public string status { get; set; }
}
