// Stands in for Unity's Android bridge (AndroidJavaObject): there is no Java side; every call is logged and does nothing.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) => Said(methodName, args);
        protected void Said(string method, object[] args) =>
            Debug.Log("[android] " + className + "." + method + "(" + string.Join(", ", args ?? new object[0]) + "): no Android here, nothing done");
    }
}
