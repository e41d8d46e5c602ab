using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 自定义事件
/// </summary>
[Serializable]
public class IdolEvent : UnityEvent
{

}
