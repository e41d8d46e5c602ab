// Stands in for the LuaInterface (tolua) and AOT namespaces, which the scripts only import.
namespace LuaInterface
{
    internal class LuaState { }
}

namespace AOT
{
    internal class MonoPInvokeCallbackAttribute : System.Attribute { }
}
