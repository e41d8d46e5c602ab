/*
 * Sends both a click on the attached Button and a Cancel input press to one handler, which calls
 * BackKJDerect on the MessageInit singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ClickBack : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(BackClicked);
    }

    void BackClicked()
    {
        Singleton<MessageInit>.Instance.BackKJDerect();
    }

    void Update()
    {

        //检查是否按下返回键，如果是则返回上一级  
        if (Input.GetButtonDown("Cancel"))
        {
            BackClicked();
        }

    }
}
