/*
 * Blinks the object's Image by toggling enabled every 0.3 seconds for as long as the object stays
 * active. Each OnEnable starts a fresh loop, and deactivating the object stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShakeSet : MonoBehaviour {

    private Image mImg;

    // Use this for initialization
    void Start () {
		
	}

    private void OnEnable()
    {
        StartCoroutine(shakeSet());
    }

    IEnumerator shakeSet()
    {
        if (mImg == null)
        {
            mImg = GetComponent<Image>();
        }

        while (true)
        {
            mImg.enabled = !mImg.enabled;
            yield return new WaitForSeconds(0.3f);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
