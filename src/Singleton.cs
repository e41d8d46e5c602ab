using UnityEngine;

/// <summary>
/// 单例模式的基类
/// </summary>
/// <typeparam name="T">实际定义的类</typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	/// <summary>
	/// 客户端获取单例的方法：Singleton<GameManager>.Instance.XXX
	/// XXX为具体类的方式
	/// </summary>
	/// <value>The instance.</value>
	private static T instance;
    /// <summary>
    /// This is the last object whose Awake ran. It is null before any Awake and after OnDestroy,
    /// and nothing is created on demand.
    /// </summary>
    public static T Instance {
		get { return instance; }
	}
	/// <summary>
	/// Awake this instance.如果子类需要使用awake
	///   protected override void Awake() {
	///		base.Awake();
	///		// YOUR CODE
	///	}
	/// </summary>
	protected virtual void Awake() {
        // Subclasses that override Awake must call base.Awake, or Instance is never set.
        instance = this as T;
	}

	/// <summary>
	/// Releases unmanaged resources and performs other cleanup operations before the
	/// <see cref="Singleton"/> is reclaimed by garbage collection.
	/// </summary>
	protected virtual void OnDestroy(){
		instance = null;
	}
}
