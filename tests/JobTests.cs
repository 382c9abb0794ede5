using System.Linq;
using Assets.script.network;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/jobs.md, driven as the player drives it.</summary>
public class JobTests
{
    [Fact]
    public void Loading_signs_in_loads_every_reply_and_opens_the_main_scene()
    {
        var account = Game.Boot();
        Assert.Equal("SampleScene", EngineHost.SceneName);
        Assert.Equal(account.Token, NetModel.Instance.Token);
        Assert.Equal("1", GetUserInfo.Instance.code);
        Assert.Equal(40, GetHandBookInfo.Instance.data.Count);
        Assert.Equal(7, GetSignList.Instance.data.Count);
        Assert.Equal(13, GetDayTaskList.Instance.data.Count);
        Assert.Equal(10, GetAchieveTaskList.Instance.data.task_list.Count);
        Assert.Equal("1", GetRedBalanceJson.Instance.code);
        Assert.Equal("1", GetShareRedInfo.Instance.code);
        Assert.Equal("5", GetLuckyDrawListInfo.Instance.data.left_times);
        Assert.Equal("0", GetSignInfo.Instance.data.status);
    }
}
