/*
 * Coroutine helpers on a singleton object. One runs a callback after a delay. One retries
 * GameManager.CheckExtractResource every 0.1 s until it reports back. One retries loading a sprite
 * from an asset bundle until it is found, then assigns it to an Image.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 延迟调用类
/// </summary>
public class DoDelay : Singleton<DoDelay>
{
    IEnumerator doDelay(float timeSet, Action dothing)
    {
        yield return new WaitForSeconds(timeSet);
        if (dothing != null)
        {
            dothing();
        }
    }
    public void BeginCheckCallBack(string ABpath, object[] send, Action<object[]> CallBack)
    {
        StartCoroutine(CheckCallBack(ABpath, send, CallBack));   
    }
    IEnumerator CheckCallBack(string ABpath, object[] send, Action<object[]> CallBack)
    {
        bool getCallback = false;
        // The first check may answer at once; the loop below polls again only while no callback
        // has fired.
        Singleton<GameManager>.Instance.CheckExtractResource(ABpath, delegate (object[] gets)
        {
            getCallback = true;
            CallBack(gets);
        }, send);
        while (!getCallback)
        {
            yield return new WaitForSeconds(0.1f);
            Singleton<GameManager>.Instance.CheckExtractResource(ABpath, delegate (object[] gets)
            {
                getCallback = true;
                // send must hold at least three elements here, or this log line throws before
                // CallBack runs.
                Debug.Log("getCallback" + send[2]);
                CallBack(gets);
            }, send);
        }
    }
    public void LoadImg(AssetBundle get,Image img,string ABName)
    {
        Debug.Log("Add Image "+ ABName);
        StartCoroutine(LoadImgSet(get,img,ABName));
    }
    IEnumerator LoadImgSet(AssetBundle get, Image img, string ABName)
    {
        Sprite mSprite = get.LoadAsset<Sprite>(ABName);
        // Retries every 0.1 s with no limit until the bundle returns a sprite of this name.
        while(mSprite==null)
        {
            yield return new WaitForSeconds(0.1f);
            mSprite = get.LoadAsset<Sprite>(ABName);
        }
        img.sprite = mSprite;
    }
    public void DoDelaySet(float timeSet,Action dothing)
    {
        StartCoroutine(doDelay(timeSet, dothing));
    }
}
