/*
 * Clicking the button plays this entry's audio sources and shows its objects. It then tells every
 * other ControlBtn under root to stop its sources and hide its objects, so only one entry stays
 * on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ControlBtn : MonoBehaviour
{
    [SerializeField]
    private List<AudioSource> maudios;
    [SerializeField]
    private List<GameObject> mobjs;
    [SerializeField]
    private Transform root;
    void Start()
    {
        transform.GetComponent<Button>().onClick.AddListener(delegate () { show_play(); });
    }
    public  void show_play( )
    {
        foreach(AudioSource setsource in maudios)
        {
            setsource.Play();
        }
        foreach (GameObject setobj in mobjs)
        {
            setobj.SetActive(true);
        }
        //查找同一级的控制组件，关闭其他的显示
        foreach(ControlBtn msetBtn in root.GetComponentsInChildren<ControlBtn>())
        {
            if(msetBtn!=this)
            {
                // Passing our own list lets an AudioSource shared by both entries keep playing
                // instead of being stopped right after Play above.
                msetBtn.stop_hide(maudios);
            }
        }
    }
    public void stop_hide(List<AudioSource> getaudios)
    {
        foreach (AudioSource setsource in maudios)
        {
            if (!getaudios.Contains(setsource))
            {
                setsource.Stop();
            }
        }
        foreach (GameObject setobj in mobjs)
        {
            setobj.SetActive(false);
        }
    }
    private void Update()
    {

    }
}
