/*
 * Shows progress for an async load of the scene named in ValueSet.MapSelect, started 1.8 seconds
 * after Start only when the active scene is named Load. Scene activation is held back until the
 * fill bar, eased toward the load progress each frame, reaches full.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class UIAoLad_Photon : MonoBehaviour
{
    [SerializeField]
   private  Image LoadAmount;
    AsyncOperation operation;
    float loadingSpeed = 1;

    float targetValue;


    void Start()
    {
        this.LoadAmount.fillAmount = 0f;

        if (SceneManager.GetActiveScene().name == "Load")
        {
            Invoke("BeginLoad", 1.8f);
        }


    }

    private void BeginLoad()
    {
        print("开始加载");
        StartCoroutine(AsyncLoading());
    }


    IEnumerator AsyncLoading()
    {
        operation = SceneManager.LoadSceneAsync(ValueSet.MapSelect);
        operation.allowSceneActivation = false;
        yield return operation;

    }
    void Update()
    {
        if (operation == null)
        {
            return;

        }
        targetValue = operation.progress;
        // Unity async loads stop at 0.9 while activation is held back, so that value is treated as
        // complete.
        if (operation.progress >= 0.9f)
        {
            targetValue = 1.0f;
        }

        if (targetValue != LoadAmount.fillAmount)
        {
            LoadAmount.fillAmount = Mathf.Lerp(LoadAmount.fillAmount, targetValue, Time.deltaTime * loadingSpeed);

            if (Mathf.Abs(LoadAmount.fillAmount - targetValue) < 0.01f)
            {
                LoadAmount.fillAmount = targetValue;
            }
        }

        // The int cast means the bar must reach 1.0 here, which the snap above provides once the
        // fill is within 0.01 of a target of 1.
        if ((int)(LoadAmount.fillAmount * 100) == 100)
        {
            operation.allowSceneActivation = true;
        }
    }
}
