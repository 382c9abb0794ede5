/*
 * Finds daily and achievement tasks whose reward is earned but unclaimed, and presents those
 * rewards. reFreshTask filters the ids in ListTask through isAlreadyGet and IsSucceseByTaskId and
 * stores the result in taskIds, which ShowTaskAnimate and ShowTaskReward read, so it must run
 * first. Ids of 2727 and above are looked up in GetAchieveTaskList and lower ids in
 * GetDayTaskList. Status "1" marks a finished task and "2" a claimed reward. UpdateTaskByToyId
 * advances the daily catch counters, and the achievement checks read unlock statuses from
 * GetHandBookInfo.
 */
using Assets.script.network;
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TaskControl
{
    /// <summary>
    /// Set by Init, and ShowTaskAnimate needs it to be non-null.
    /// </summary>
    public TaskView taskView;
    private static TaskControl _instance;
    public static TaskControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TaskControl();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Only the keys are read here; they fix which ids reFreshTask checks. Keys from 2727 up fall
    /// in the achievement range and the rest in the daily range.
    /// </summary>
    private Dictionary<string, string> ListTask = new Dictionary<string, string>()
    {
      {"2727","集齐全部柴犬"},
      {"2728","集齐全部猫咪"},
      {"2729","集齐全部水塔"},
      {"2730","集齐全部兔子"},
      {"2731","集齐全部小鳄鱼"},
      {"2732","集齐全部独角兽"},
      {"2733","集齐全部小恐龙"},
      {"2734","集齐全部蛙蛙熊"},
      {"2735","集齐20只娃娃"},
      {"2736","集齐全部娃娃"},
      {"2714","抓取5只娃娃"},
      {"2715","抓取5只普通娃娃"},
      {"2716","抓取5只稀有娃娃"},
      {"2717","抓取5只史诗娃娃"},
      {"2718","抓取5只传说娃娃"},
      {"2719","抓取15只娃娃"},
      {"2720","抓取10只普通娃娃"},
      {"2721","抓取10只稀有娃娃"},
      {"2722","抓取4只史诗娃娃"},
      {"2723","抓取2只传说娃娃"},
      {"2724","观看5次视频广告"},
      {"2725","观看8次视频广告"},
      {"2726","观看15次视频广告"}
    };
    /// <summary>
    /// Result of the last reFreshTask call, null until it has run; taskCount is its size at that
    /// time.
    /// </summary>
    private List<string> taskIds;
    private int taskCount;

    /// <summary>
    /// A task is listed when its reward is unclaimed and its condition holds. For example, "2714"
    /// is listed while its daily row has status "1" and dropped once that becomes "2".
    /// </summary>
    public List<string> reFreshTask()
    {
        List<string> strArray = new List<string>();
        foreach (var item in ListTask)
        {
            if (!isAlreadyGet(item.Key) && IsSucceseByTaskId(item.Key))
            {
                strArray.Add(item.Key);
            }
         
        }
        taskIds = strArray;
        taskCount = strArray.Count;
        return strArray;
    }

    /// <summary>
    /// 初始化任务界面的控制界
    /// </summary>
    public void Init(TaskView task)
    {
        // Stores the view and initialises nothing else.
        taskView = task;
    }
    /// <summary>
    /// Needs at least one id in taskIds, otherwise taskIds[0] throws. From(true) makes the node
    /// slide in from 338 units left of where it stands, over 1.4 s. When it arrives the node is
    /// hidden and the reward windows open.
    /// </summary>
    public void ShowTaskAnimate()
    {
     
            taskView.taskNode.SetActive(true);
            // The title comes from the third reward field, the detail text, of the first pending
            // id.
            List<string> listReward = GetRewardByTaskId(taskIds[0]);
            taskView.taskNode.transform.Find("task_title").GetComponent<Text>().text = listReward[2];
            taskView.taskNode.transform.DOMove(new Vector3(-338, 0f, 0f), 1.4f).SetEase(Ease.OutExpo)
                          .OnComplete(() => {
                              taskView.taskNode.SetActive(false);
                              ShowTaskReward();
                               
                          })
                          .From(true);
       
    }

    public void ShowTaskReward()
    {
        // Every pending id is handled, not only the animated one. Windows requested while the same
        // window is already open are queued by PopView.
        for (int i = 0; i < taskIds.Count; i++)
        {
            List<string> listReward = GetRewardByTaskId(taskIds[i]);
            // Copied into a loop-body local so each callback below claims its own task id.
            string taskId = taskIds[i];
            // The reward type picks the window: "coin" shows nothing, "1" opens RewardView with
            // args {"coin", amount}, and "2" opens WinRedPak with the amount. Other types are
            // skipped. An id with no matching row gives an empty list, and listReward[0] then
            // throws.
            switch (listReward[0] )
            {
                case "coin":
                    break;
              
                case "1":
                    PopControl.Instance.ShowWindowByName(PopModel.RewardView, null, new object[] { "coin", listReward[1] });
                    break;
                case "2":
                    // The claim request is sent only when the opened window invokes index 0 of
                    // this callback array.
                    PopControl.Instance.ShowWindowByName(PopModel.WinRedPak, new System.Action[]
                    {new System.Action(() => {
                         NetControl.Instance.DoGetDayTaskReward(taskId, true, (bool isOver, string data) =>
                         {
                         if (isOver)
                         {
                               
                                   Basedata jsonObject = JsonConvert.DeserializeObject<Basedata>(data);
                             int code = int.Parse(jsonObject.code);
                             if (code == 1)
                             {
                                 // On success the matching row in the list chosen by id range is
                                 // set to "2", so later isAlreadyGet calls report the reward as
                                 // claimed. Otherwise the server message is shown as a fly tip.
                                 if (int.Parse(taskId) >=2727)
                                 {
                                     for (int j = 0; j < GetAchieveTaskList.Instance.data.task_list.Count; j++)
                                     {
                                         if (GetAchieveTaskList.Instance.data.task_list[j].id == taskId)
                                         {
                                             GetAchieveTaskList.Instance.data.task_list[j].status = "2";
                                         }
                                     }
                                 }
                                 else
                                 {
                                     for (int j = 0; j < GetDayTaskList.Instance.data.Count; j++)
                                     {
                                         if (GetDayTaskList.Instance.data[j].id == taskId)
                                         {
                                             GetDayTaskList.Instance.data[j].status = "2";
                                         }
                                     }
                                 }

                             }
                             else
                             {
                                 PopControl.Instance.TipFly(jsonObject.msg);
                             }
                         }
                     });}),
                    }, new object[] { listReward[1] });
                    break;
            }
        }
     }
    /// <summary>
    /// Same lookup as GetRewardByTaskId: it returns reward type, amount and detail of the matching
    /// row, reading reward for achievements and reward_count for daily tasks. Duplicate ids append
    /// three more entries, and no match returns an empty list.
    /// </summary>
    private List<string> GetStringByTaskId( string id)
    {
        List<string> strArray = new List<string>();
        if(int.Parse(id) >= 2727)
        {
            for (int i = 0; i < GetAchieveTaskList.Instance.data.task_list.Count; i++)
            {
                if (GetAchieveTaskList.Instance.data.task_list[i].id == id)
                {
                    strArray.Add(GetAchieveTaskList.Instance.data.task_list[i].reward_type);
                    strArray.Add(GetAchieveTaskList.Instance.data.task_list[i].reward);
                    strArray.Add(GetAchieveTaskList.Instance.data.task_list[i].detail);

                }
            }
        }
        else
        {
            for (int i = 0; i < GetDayTaskList.Instance.data.Count; i++)
            {
                if (GetDayTaskList.Instance.data[i].id ==id)
                {
                    strArray.Add(GetDayTaskList.Instance.data[i].reward_type);
                    strArray.Add(GetDayTaskList.Instance.data[i].reward_count);
                    strArray.Add(GetDayTaskList.Instance.data[i].detail);
                }
            }
        }
      
        return strArray;
    }
    /// <summary>
    /// 获取任务奖励信息
    /// </summary>
    private List<string>GetRewardByTaskId(string id)
    {
        
            List<string> strArray = new List<string>();
        // The result is [reward type, amount, detail], and callers index it at 0 to 2. int.Parse
        // throws on a non-numeric id.
        if (int.Parse(id) >= 2727)
        {
            for (int i = 0; i < GetAchieveTaskList.Instance.data.task_list.Count; i++)
            {
                if (GetAchieveTaskList.Instance.data.task_list[i].id == id)
                {
                    strArray.Add(GetAchieveTaskList.Instance.data.task_list[i].reward_type);
                    strArray.Add(GetAchieveTaskList.Instance.data.task_list[i].reward);
                    strArray.Add(GetAchieveTaskList.Instance.data.task_list[i].detail);

                }
            }
        }
        else
        {
            for (int i = 0; i < GetDayTaskList.Instance.data.Count; i++)
            {
                if (GetDayTaskList.Instance.data[i].id == id)
                {
                    strArray.Add(GetDayTaskList.Instance.data[i].reward_type);
                    strArray.Add(GetDayTaskList.Instance.data[i].reward_count);
                    strArray.Add(GetDayTaskList.Instance.data[i].detail);
                }
            }
        }
        return strArray;
    }
    /// <summary>
    /// Reports a claimed reward (status "2"). A missing id gives false, and with duplicate ids the
    /// last match wins.
    /// </summary>
    public bool isAlreadyGet(string id)
    {
        bool boolean  = false;
        if (int.Parse(id) >= 2727)
        {
            for (int i = 0; i < GetAchieveTaskList.Instance.data.task_list.Count; i++)
            {
                if (GetAchieveTaskList.Instance.data.task_list[i].id == id)
                {
                    boolean = GetAchieveTaskList.Instance.data.task_list[i].status == "2";
                }
            }
        }
        else
        {
            for (int i = 0; i < GetDayTaskList.Instance.data.Count; i++)
            {
                if (GetDayTaskList.Instance.data[i].id == id)
                {
                    boolean = GetDayTaskList.Instance.data[i].status == "2";
                }
            }
        }
        return boolean;
    }
    /// <summary>
    /// True when any daily row with this id has status "1". A claimed "2" or a missing row gives
    /// false.
    /// </summary>
    public bool GetDayTaskIsFinishByTaskId(string type)
    {
        bool boolean = false;

        for (int i = 0; i < GetDayTaskList.Instance.data.Count; i++)
        {
            if (GetDayTaskList.Instance.data[i].id==type&& GetDayTaskList.Instance.data[i].status == "1")
            {
                boolean = true;
            }
        }

        return boolean;
    }
    /// <summary>
    /// 通过抓取娃娃来更新每日任务的数据
    /// </summary>
    public void UpdateTaskByToyId(int id)
    {
        // The remainder picks the counter type: id 7 gives 7 % 5 = 2, "rare_doll", and multiples
        // of 5 give "doll". A negative id gives a negative index and throws.
        int mod = id % 5;
        string[] dollList = { "doll", "ordinary_doll", "rare_doll", "epic_doll", "legend_doll" };

        NetControl.Instance.SaveDayTaskCount(dollList[mod], true, (bool isOver, string data) =>
        {
        });
        // For a typed catch the general "doll" counter is saved as well, and its reply increments
        // data[0].pass_count locally. A catch that is already "doll" sends only the one request.
        if (dollList[mod]!="doll")
        {

            NetControl.Instance.SaveDayTaskCount("doll", true, (bool isOver, string data) =>
            {
                GetDayTaskList.Instance.data[0].pass_count = (int.Parse( GetDayTaskList.Instance.data[0].pass_count) + 1).ToString();
            });
        }
        // Local counters change at once, without waiting for replies, and rows of type "doll" are
        // skipped. With id 7, a rare_doll row at pass_count "4" and count "5" becomes "5" with
        // status "1".
        for (int i = 0; i < GetDayTaskList.Instance.data.Count; i++)
        {
            if (GetDayTaskList.Instance.data[i].type == dollList[mod]&& GetDayTaskList.Instance.data[i].type != "doll")
            {

                GetDayTaskList.Instance.data[i].pass_count = (int.Parse(GetDayTaskList.Instance.data[i].pass_count) + 1).ToString();
                if (int.Parse(GetDayTaskList.Instance.data[i].pass_count) >= int.Parse(GetDayTaskList.Instance.data[i].count))
                {
                    GetDayTaskList.Instance.data[i].status = "1";

                }
            }
        }
    }
    /// <summary>
    /// Achievement ids check five-slot ranges of the handbook; for example "2727" needs slots 10 to
    /// 14 to be unlocked. "2735" and "2736" count status "1" against 20 and 40. Daily ids defer to
    /// GetDayTaskIsFinishByTaskId, and any other id returns true.
    /// </summary>
    public bool IsSucceseByTaskId(string id )
    {
     

        bool boolean = true;
        int sum = 0;

        switch (id)
        {
            case "2727":
                for (int i = 10; i < 15; i++)
                {
                    // Only a status of exactly "0" fails the range; any other value counts as
                    // collected.
                    if (GetHandBookInfo.Instance.data[i].status == "0")
                    {
                        boolean = false;

                    }
                }
                break;
            case "2728":
                for (int i = 15; i < 20; i++)
                {
                    if (GetHandBookInfo.Instance.data[i].status == "0")
                    {
                        boolean = false;

                    }
                }
                break;
            case "2729":
                for (int i = 20; i < 25; i++)
                {
                    if (GetHandBookInfo.Instance.data[i].status == "0")
                    {
                        boolean = false;

                    }
                }
                break;
            case "2730":
                for (int i = 0; i < 5; i++)
                {
                    if (GetHandBookInfo.Instance.data[i].status == "0")
                    {
                        boolean = false;

                    }
                }
                break;
            case "2731":
                for (int i = 25; i < 30; i++)
                {
                    if (GetHandBookInfo.Instance.data[i].status == "0")
                    {
                        boolean = false;

                    }
                }
                break;
            case "2732":
                for (int i = 30; i < 35; i++)
                {
                    if (GetHandBookInfo.Instance.data[i].status == "0")
                    {
                        boolean = false;

                    }
                }
                break;
            case "2733":
                for (int i = 35; i < 40; i++)
                {
                    if (GetHandBookInfo.Instance.data[i].status == "0")
                    {
                        boolean = false;

                    }
                }
                break;
            case "2734":
                for (int i = 5; i < 10; i++)
                {
                    if (GetHandBookInfo.Instance.data[i].status == "0")
                    {
                        boolean = false;

                    }
                }
                break;
            case "2735":
                for (int i = 0; i < GetHandBookInfo.Instance.data.Count; i++)
                {
                    if (GetHandBookInfo.Instance.data[i].status == "1")
                    {
                        sum++;

                    }

                }
                if (sum<20)
                {
                    boolean = false;
                }
                break;
            case "2736":
                for (int i = 0; i < GetHandBookInfo.Instance.data.Count; i++)
                {
                    if (GetHandBookInfo.Instance.data[i].status == "1")
                    {
                        sum++;

                    }

                }
                if (sum < 40)
                {
                    boolean = false;
                }
                break;
            case "2714":

                boolean= GetDayTaskIsFinishByTaskId("2714");
                break;
            case "2715":

                boolean = GetDayTaskIsFinishByTaskId("2715");
                break;
            case "2716":

                boolean = GetDayTaskIsFinishByTaskId("2716");
                break;
            case "2717":
                boolean = GetDayTaskIsFinishByTaskId("2717");
                break;
            case "2718":
                boolean = GetDayTaskIsFinishByTaskId("2718");
                break;
            case "2719":

                boolean = GetDayTaskIsFinishByTaskId("2719");
                break;
            case "2720":
                boolean = GetDayTaskIsFinishByTaskId("2720");
                break;
            case "2721":
                boolean = GetDayTaskIsFinishByTaskId("2721");
                break;
            case "2722":
                boolean = GetDayTaskIsFinishByTaskId("2722");
                break;
            case "2723":
                boolean = GetDayTaskIsFinishByTaskId("2723");
                break;
            case "2724":
                boolean = GetDayTaskIsFinishByTaskId("2724");
                break;
            case "2725":
                boolean = GetDayTaskIsFinishByTaskId("2725");

                break;
            case "2726":
                boolean = GetDayTaskIsFinishByTaskId("2726");
                break;

        }



        




        return boolean;
    }
}
