/*
 * Builds every server request. Each public method names a path and its own parameters. The private
 * Send then adds the login token and gid from NetModel, joins the path onto GameConfig.ServerUrl,
 * and hands the request to MyUnityWebRequest, as a POST when isPost is true and as a GET
 * otherwise. The caller's callback is passed through untouched, so each caller reads the (isOver,
 * data) result itself. The single instance is made on the first read of Instance and kept for
 * later calls.
 */
using System;
using System.Collections.Generic;
using Assets.script.Config;

namespace Assets.script.network
{
    /// <summary>
    /// 所有服务器请求。isPost为true时用myPost，否则用myGet，回调(isOver, data)原样传给调用者
    /// </summary>
    public class NetControl
    {
        private static NetControl _instance;

        /// <summary>
        /// The first read creates the instance, and every later read returns that same object.
        /// </summary>
        public static NetControl Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NetControl();
                }
                return _instance;
            }
        }

        //登录
        public void GeWxToken(bool isPost, Action<bool, string> callback)
        {
            // The device id is read from NetModel at call time, so it must be set before login.
            Send("wxToken", new Dictionary<string, string>() { { "device", NetModel.Instance.Device } }, isPost, callback);
        }

        public void GetUserInfo(bool isPost, Action<bool, string> callback)
        {
            Send("userInfo", new Dictionary<string, string>(), isPost, callback);
        }

        public void GetSginInfo(bool isPost, Action<bool, string> callback)
        {
            Send("signInfo", new Dictionary<string, string>(), isPost, callback);
        }

        public void GetSginList(bool isPost, Action<bool, string> callback)
        {
            Send("signList", new Dictionary<string, string>(), isPost, callback);
        }

        public void GetServerTime(bool isPost, Action<bool, string> callback)
        {
            Send("serverTime", new Dictionary<string, string>(), isPost, callback);
        }

        public void GetHandBookConfig(bool isPost, Action<bool, string> callback)
        {
            Send("handBook", new Dictionary<string, string>(), isPost, callback);
        }

        public void GetDayTaskList(bool isPost, Action<bool, string> callback)
        {
            Send("dayTaskList", new Dictionary<string, string>(), isPost, callback);
        }

        public void GetAchieveTaskList(bool isPost, Action<bool, string> callback)
        {
            Send("achieveTaskList", new Dictionary<string, string>(), isPost, callback);
        }

        public void GetShareRedInfo(bool isPost, Action<bool, string> callback)
        {
            Send("shareRedInfo", new Dictionary<string, string>(), isPost, callback);
        }

        public void GetRedBalanceList(bool isPost, Action<bool, string> callback)
        {
            Send("redBalance", new Dictionary<string, string>(), isPost, callback);
        }

        public void GetLuckyDrawList(bool isPost, Action<bool, string> callback)
        {
            Send("luckyDrawList", new Dictionary<string, string>(), isPost, callback);
        }

        public void GetActiveType(bool isPost, Action<bool, string> callback)
        {
            Send("activeType", new Dictionary<string, string>(), isPost, callback);
        }

        //转盘抽奖
        public void GetLuckDraw(bool isPost, Action<bool, string> callback)
        {
            Send("luckDraw", new Dictionary<string, string>(), isPost, callback);
        }

        //签到
        public void Dosign(bool isPost, Action<bool, string> callback)
        {
            Send("sign", new Dictionary<string, string>(), isPost, callback);
        }

        //增加游戏币等，type为字段名
        public void UpdataUserInfo(string type, float num, bool isPost, Action<bool, string> callback)
        {
            // The amount is sent as the float's default text, so 20f goes out as "20".
            Send("updateUserInfo", new Dictionary<string, string>() { { "type", type }, { "num", num + "" } }, isPost, callback);
        }

        //领取图鉴红包
        public void UpdataRedStatus(bool isPost, string id, string status, Action<bool, string> callback)
        {
            // Unlike most methods here, isPost comes first in this method and in UpdataMapCount.
            Send("updateRedStatus", new Dictionary<string, string>() { { "id", id }, { "status", status } }, isPost, callback);
        }

        //图鉴娃娃数量
        public void UpdataMapCount(bool isPost, string id, string count, Action<bool, string> callback)
        {
            Send("updateMapCount", new Dictionary<string, string>() { { "id", id }, { "count", count } }, isPost, callback);
        }

        //领取任务奖励
        public void DoGetDayTaskReward(string taskId, bool isPost, Action<bool, string> callback)
        {
            // The server receives the task id under the key task_id.
            Send("dayTaskReward", new Dictionary<string, string>() { { "task_id", taskId } }, isPost, callback);
        }

        //每日任务计数
        public void SaveDayTaskCount(string type, bool isPost, Action<bool, string> callback)
        {
            Send("saveDayTaskCount", new Dictionary<string, string>() { { "type", type } }, isPost, callback);
        }

        /// <summary>
        /// Each caller builds a new dictionary, so adding token and gid here never touches another
        /// request's data. These two keys are written after the caller's own keys and replace any
        /// of the same name. They stay empty strings until login fills them in NetModel.
        /// </summary>
        private void Send(string path, Dictionary<string, string> data, bool isPost, Action<bool, string> callback)
        {
            data["token"] = NetModel.Instance.Token;
            data["gid"] = NetModel.Instance.Gid;
            string url = GameConfig.ServerUrl.TrimEnd('/') + "/" + path;
            if (isPost)
            {
                MyUnityWebRequest.Instance.myPost(url, data, callback);
            }
            else
            {
                MyUnityWebRequest.Instance.myGet(url, data, callback);
            }
        }
    }
}
