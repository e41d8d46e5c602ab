/*
 * On click, an iPhone writes img as a PNG named imgName under persistentDataPath, waits for the
 * end of the frame, passes the file to ScreenshotManager.SaveExisting and shows a tip. Every other
 * platform opens ulr instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SaveImg : MonoBehaviour
{
    Button mBtn;
    [SerializeField]
    private string imgName;
    [SerializeField]
    private string ulr;
    [SerializeField]
    private Texture2D img;
    void Awake()
    {
        mBtn = GetComponent<Button>();
        mBtn.onClick.AddListener(delegate()
        {
            StartCoroutine(SaveImgSet());
        });
    }
    IEnumerator SaveImgSet()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // EncodeToPNG needs a readable texture; otherwise it fails before any file is written.
            byte[] pngData = img.EncodeToPNG();
            string path = Application.persistentDataPath + "/"+imgName;
            System.IO.File.WriteAllBytes(path, pngData);
            yield return new WaitForEndOfFrame();
            StartCoroutine(ScreenshotManager.SaveExisting(path));
            Singleton<MessageTip>.Instance.Show("AR识别图已保存在您的相册中");
        }
        else
        {
            Application.OpenURL(ulr);
            yield break;
        }
    }
    void Start()
    {

    }
    private void Update()
    {

    }
}
