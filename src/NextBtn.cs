/*
 * Click handler for leaving a step. next "end" calls EndLoadLevelEnergy, then BackKJ_1Syn on
 * MessageInit. Any other non-empty next loads the scene of that name. An empty next only calls
 * BackKJ_1Syn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class NextBtn : MonoBehaviour
{
    [SerializeField]
    private string next = "";

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Next);
    }
    void Next()
    {
        if(next=="end")
        {
            Singleton<MessageInit>.Instance.EndLoadLevelEnergy();
            Singleton<MessageInit>.Instance.BackKJ_1Syn();
            return;
        }
        if(!string.IsNullOrEmpty(next))
        {
            SceneManager.LoadScene(next);
        }
        else
            Singleton<MessageInit>.Instance.BackKJ_1Syn();
    }
    private void OnDestroy()
    {
    }
    private void Update()
    {

    }
}
