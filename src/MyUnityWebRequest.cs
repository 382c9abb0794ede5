/*
 * Wraps UnityWebRequest calls in coroutines that run on one lazily created GameObject, so callers
 * without their own MonoBehaviour can send requests through Instance. Each public method only
 * starts a matching private coroutine. That coroutine builds the request, yields until
 * SendWebRequest finishes, then reports through the caller's callback. Results come back in three
 * forms: a success flag with the response text (myGet, myPost), the finished request for the
 * caller to inspect (Get, DownloadFile, Post), or a decoded asset or bool (texture, bundle, audio,
 * PUT upload). HTTP and network errors are both treated as failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MyUnityWebRequest : MonoBehaviour
{

    /// <summary>
    /// Backing field for Instance; it stays null until the first access.
    /// </summary>
    private static MyUnityWebRequest instance;
    public static MyUnityWebRequest Instance
    {

        get
        {
            // Unity's overloaded == also reports a destroyed component as null, so a new host
            // object is created if the previous one was destroyed.
            if (instance == null)
            {
                // Creates the host GameObject and attaches this component to it; every coroutine
                // started through Instance runs on this object and stops if the object is
                // destroyed.
                instance = new GameObject("MyUnityWebRequest").AddComponent<MyUnityWebRequest>();
            }
            return instance;
        }

    }

    /// <summary>
    /// Coroutine behind myGet; the callback runs on every completion, with (false, null) on an HTTP
    /// or network error and (true, body text) otherwise.
    /// </summary>
    IEnumerator _myGet(string url, System.Action<bool, string> actionResult)
    {
        // The using block disposes the request after the callback returns, so the callback must
        // read what it needs synchronously.
        using (UnityWebRequest uwr = UnityWebRequest.Get(url))
        {
            yield return uwr.SendWebRequest();
            // 如果连接存在错误
            if (uwr.isHttpError || uwr.isNetworkError)
            {
                actionResult(false, null);
            }
            else
            {
                actionResult(true, uwr.downloadHandler.text);
            }
        }
    }

    /// <summary>
    /// 发送 get 请求 来自友盟数据获取 咩没有使用到token
    /// </summary>
    /// <param name="url"></param>
    /// <param name="data"></param>
    public void myGet(string url, Dictionary<string, string> data, System.Action<bool, string> callback)
    {
        // Builds the query by plain concatenation: url "base" with pairs a=1 and b=2 becomes
        // "base?a=1&b=2&", and an empty dictionary gives "base?". Keys and values are appended
        // unchanged, so the caller must pass them already URL-encoded.
        url = url + "?";
        foreach (KeyValuePair<string, string> item in data)
        {
            url = url + item.Key + "=" + item.Value + "&";
        }
        Debug.Log("请求URL---------" + url);
        StartCoroutine(_myGet(url, callback));
    }

    /// <summary>
    /// 发送Get请求
    /// </summary>
    /// <param name="url">请求路径</param>
    /// <param name="actionResult"></param>
    public void Get(string url, System.Action<UnityWebRequest> actionResult)
    {
        // The callback receives the finished request, which _Get disposes as soon as the callback
        // returns.
        StartCoroutine(_Get(url, actionResult));
    }
    public void DownloadFile(string url, string downloadFilePathAndName, System.Action<UnityWebRequest> actionResult)
    {
        // The response body is written to the given local path; the callback receives the request
        // so the caller can check for errors.
        StartCoroutine(_DownloadFile(url, downloadFilePathAndName, actionResult));
    }
    /// <summary>
    /// 获取图片
    /// </summary>
    /// <param name="url">图片路径</param>
    /// <param name="actionResult">回调</param>
    public void GetTexture(string url, System.Action<Texture2D> actionResult)
    {
        StartCoroutine(_GetTexture(url, actionResult));
    }
    /// <summary>
    /// 获取ab包资源
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    public void GetAssetBundle(string url, System.Action<AssetBundle> actionResult)
    {
        StartCoroutine(_GetAssetBundle(url, actionResult));
    }
    /// <summary>
    /// 获取音频
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    /// <param name="audioType"></param>
    public void GetAudioClip(string url, System.Action<AudioClip> actionResult, AudioType audioType = AudioType.WAV)
    {
        StartCoroutine(_GetAudioClip(url, actionResult, audioType));
    }
    /// <summary>
    /// 发送Post请求
    /// </summary>
    /// <param name="serverURL">服务器url</param>
    /// <param name="dictionaryData">要发送的数据字典</param>
    /// <param name="callback">回调</param>
    public void myPost(string serverURL, Dictionary<string, string> dictionaryData, System.Action<bool, string> callback = null)
    {
        // The callback is optional; without it the request still runs, but its outcome is not
        // reported.
        StartCoroutine(_myPost(serverURL, dictionaryData, callback));
    }
    /// <summary>
    /// 发送Post请求
    /// </summary>
    IEnumerator _myPost(string serverURL, Dictionary<string, string> dictionaryData, System.Action<bool, string> callback = null)
    {

        // Posting a string dictionary sends the pairs as an HTML form body.
        UnityWebRequest uwr = UnityWebRequest.Post(serverURL, dictionaryData);
        Debug.Log("post  请求地址");
        yield return uwr.SendWebRequest();

        if (callback != null)
        {
            // HTTP status errors and connection failures both report (false, null); only a
            // successful response passes the body text.
            if (uwr.isHttpError || uwr.isNetworkError)
            {
                callback(false, null);
            }
            else
            {
                callback(true, uwr.downloadHandler.text);
            }
        }

    }

    /// <summary>
    /// 发送Post请求
    /// </summary>
    /// <param name="serverURL"> 服务器url</param>
    /// <param name="lstformData">要发送的数据</param>
    /// <param name="actionResult">回调</param>
    public void Post(string serverURL, List<IMultipartFormSection> lstformData, System.Action<UnityWebRequest> actionResult)
    {
        StartCoroutine(_Post(serverURL, lstformData, actionResult));
    }
    /// <summary>
    /// 通过Put方式上传资源数据
    /// </summary>
    /// <param name="url"></param>
    /// <param name="contentBytes"></param>
    /// <param name="actionResult">上传之后返回结果：true|false</param>
    public void UploadByPut(string url, byte[] contentBytes, System.Action<bool> actionResult)
    {
        // Passes an empty string as the content type, so the "application/octet-stream" default of
        // _UploadByPut does not apply on this path.
        StartCoroutine(_UploadByPut(url, contentBytes, actionResult, ""));
    }

    /// <summary>
    /// 发送Get请求
    /// </summary>
    /// <param name="url">请求路径</param>
    /// <param name="actionResult"></param>
    IEnumerator _Get(string url, System.Action<UnityWebRequest> actionResult)
    {
        using (UnityWebRequest uwr = UnityWebRequest.Get(url))
        {
            yield return uwr.SendWebRequest();
            // A null callback is allowed here; the request is still sent and then disposed.
            if (actionResult != null)
            {
                actionResult(uwr);
            }
        }
    }

    /// <summary>
    /// 下载文件
    /// </summary>
    /// <param name="url">文件远程路径</param>
    /// <param name="downloadFilePathAndName">文件保存在本地的路径</param>
    /// <param name="actionResult"></param>
    /// <returns></returns>
    IEnumerator _DownloadFile(string url, string downloadFilePathAndName, System.Action<UnityWebRequest> actionResult)
    {
        UnityWebRequest uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET);
        // DownloadHandlerFile streams the body to disk instead of holding it in memory.
        uwr.downloadHandler = new DownloadHandlerFile(downloadFilePathAndName);
        yield return uwr.SendWebRequest();
        if (actionResult != null)
        {
            actionResult(uwr);
        }
    }

    /// <summary>
    /// 获取图片
    /// </summary>
    /// <param name="url">图片路径</param>
    /// <param name="actionResult">回调</param>
    /// <returns></returns>
    IEnumerator _GetTexture(string url, System.Action<Texture2D> actionResult)
    {
        // The single-argument constructor sends a GET, and the texture handler is attached by hand
        // on the next lines.
        UnityWebRequest uwr = new UnityWebRequest(url);
        // Passing true asks for a texture that stays readable from script.
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        uwr.downloadHandler = downloadTexture;
        yield return uwr.SendWebRequest();
        //获取Texture
        Texture2D texture = null;
        // texture stays null on any error, so callers treat a null texture as failure.
        if (!uwr.isNetworkError && !uwr.isHttpError)
        {
            texture = downloadTexture.texture;
        }
        if (actionResult != null)
        {
            actionResult(texture);
        }
    }
    /// <summary>
    /// 获取ab包资源
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    /// <returns></returns>
    IEnumerator _GetAssetBundle(string url, System.Action<AssetBundle> actionResult)
    {
        UnityWebRequest www = new UnityWebRequest(url);
        // A CRC of 0 turns the bundle's checksum check off.
        DownloadHandlerAssetBundle handler = new DownloadHandlerAssetBundle(www.url, 0);
        www.downloadHandler = handler;
        yield return www.SendWebRequest();
        AssetBundle assetbundle = null;
        // The bundle is read from the handler only on success; otherwise the callback gets null.
        if (!www.isNetworkError && !www.isHttpError)
        {
            assetbundle = handler.assetBundle;
        }
        if (actionResult != null)
        {
            actionResult(assetbundle);
        }
    }

    /// <summary>
    /// 获取音频
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    /// <param name="audioType"></param>
    /// <returns></returns>
    IEnumerator _GetAudioClip(string url, System.Action<AudioClip> actionResult, AudioType audioType = AudioType.WAV)
    {
        //由于Unity2018有未解决的bug，ogg格式会导致crash，建议使用其他格式
        using (UnityWebRequest uwr = UnityWebRequestMultimedia.GetAudioClip(url, audioType))
        {
            yield return uwr.SendWebRequest();
            // On an error the callback is not invoked at all, so a caller cannot rely on hearing
            // about a failed audio download.
            if (!uwr.isNetworkError && !uwr.isHttpError && actionResult != null)
            {
                actionResult(DownloadHandlerAudioClip.GetContent(uwr));
            }
        }
    }

    /// <summary>
    /// 发送Post请求
    /// </summary>
    /// <param name="serverURL">服务器url</param>
    /// <param name="lstformData">要发送的数据</param>
    /// <param name="actionResult">回调</param>
    /// <returns></returns>
    IEnumerator _Post(string serverURL, List<IMultipartFormSection> lstformData, System.Action<UnityWebRequest> actionResult)
    {
        // Sends the sections as a multipart form body; the callback gets the raw request so it can
        // inspect status and text.
        UnityWebRequest uwr = UnityWebRequest.Post(serverURL, lstformData);
        yield return uwr.SendWebRequest();
        if (actionResult != null)
        {
            actionResult(uwr);
        }
    }
    /// <summary>
    /// 上传资源数据
    /// </summary>
    /// <param name="url"></param>
    /// <param name="contentBytes"></param>
    /// <param name="actionResult"></param>
    /// <param name="contentType"></param>
    /// <returns>上传之后返回结果：true|false</returns>
    IEnumerator _UploadByPut(string url, byte[] contentBytes, System.Action<bool> actionResult, string contentType = "application/octet-stream")
    {
        UnityWebRequest uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPUT);
        UploadHandler uh = new UploadHandlerRaw(contentBytes);
        // The upload handler's content type becomes the request's Content-Type header.
        uh.contentType = contentType;
        uwr.uploadHandler = uh;

        yield return uwr.SendWebRequest();
        // Starts as success and turns false on a network or HTTP error; this bool is the only
        // result passed back, and the response body is not exposed.
        bool result = true;
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            result = false;
        }
        if (actionResult != null)
        {
            actionResult(result);
        }
    }

}
