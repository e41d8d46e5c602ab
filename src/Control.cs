/*
 * A two-state toggle: DothSet invokes the event for the next state, and the listeners added in
 * Start flip isEvent1 to match.
 */
using UnityEngine;
using UnityEngine.Events;
public class Control : MonoBehaviour
{
    public bool isEvent1;

    [SerializeField]
    private IdolEvent idolEvent1;
    [SerializeField]
    private IdolEvent idolEvent2;

    public void DothSet()
    {
        if (isEvent1)
            idolEvent2.Invoke();
        else
            idolEvent1.Invoke();
    }
    void Start()
    {
        idolEvent1.AddListener(delegate ()
        {
            isEvent1 = true;
        });
        idolEvent2.AddListener(delegate ()
        {
            isEvent1 = false;
            // Throws if this object has no parent; the parent's Recover method is found by name at
            // runtime.
            transform.parent.SendMessage("Recover");
        });
    }
    void DoTh(string get)
    {

    }
    private void Update()
    {

    }
}
