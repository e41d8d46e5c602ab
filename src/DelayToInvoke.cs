/*
 * Calls an action once after a delay in seconds, using a coroutine on the singleton; a null action
 * throws when the wait ends.
 */
using UnityEngine;
using System.Collections;
using System;

public class DelayToInvoke : Singleton<DelayToInvoke>
{
    public void DoDelay(Action action, float delaySeconds)
    {
        StartCoroutine(DelayToInvokeDo(action, delaySeconds));
    }

    IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
}
