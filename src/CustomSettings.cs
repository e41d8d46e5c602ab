/*
 * Static path strings for the ToLua setup. All but the injection path are built from
 * AppConst.FrameworkRoot once, when the class initializes, so reassigning FrameworkPath later
 * leaves the other paths unchanged.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using LuaInterface;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using LuaFramework;

public static class CustomSettings
{
    public static string FrameworkPath = AppConst.FrameworkRoot;
    public static string saveDir = FrameworkPath + "/ToLua/Source/Generate/";
    public static string luaDir = FrameworkPath + "/Lua/";
    public static string toluaBaseType = FrameworkPath + "/ToLua/BaseType/";
    public static string baseLuaDir = FrameworkPath + "/ToLua/Lua";
    public static string injectionFilesPath = Application.dataPath + "/ToLua/Injection/";
}
