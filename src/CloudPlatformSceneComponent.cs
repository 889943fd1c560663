/*
 * Sends step records to a platform: ExpStep packs the four strings into an ExpStepData, serializes
 * it to JSON and starts a coroutine that POSTs it to platformUrl and logs the reply or the error.
 */
using System;
using System.Collections;
using DltFramework;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 云平台成绩上报：each record goes to the platform as JSON by POST.
/// </summary>
public class CloudPlatformSceneComponent : SceneComponent
{
    /// <summary>
    /// 平台地址，由场景设置
    /// </summary>
    public string platformUrl;

    [Serializable]
    public class ExpStepData
    {
        public string stepCode;
        public string score;
        public string title;
        public string content;
    }

    public override void StartComponent()
    {
    }

    public override void EndComponent()
    {
    }

    /// <summary>
    /// 上报一条实验步骤记录
    /// </summary>
    [AddListenerEvent]
    public void ExpStep(string stepCode, string score, string title, string content)
    {
        string json = JsonMapper.ToJson(new ExpStepData
        {
            stepCode = stepCode, score = score, title = title, content = content
        });
        // Returns at once; the upload runs as a coroutine across frames, so the caller never sees
        // the outcome.
        StartCoroutine(PostRecord(json));
    }

    private IEnumerator PostRecord(string json)
    {
        // The using block disposes the request once the reply or the error has been logged.
        using (UnityWebRequest request = UnityWebRequest.Post(platformUrl, json, "application/json"))
        {
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("成绩上报失败：" + request.error);
            }
            else
            {
                Debug.Log("平台返回：" + request.downloadHandler.text);
            }
        }
    }
}
