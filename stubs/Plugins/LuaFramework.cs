// Stands in for the LuaFramework (tolua) app constants and file helpers the scripts use.
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace LuaFramework
{
    public class AppConst
    {
        public const string AppName = "Game";
        public const string FrameworkRoot = "Assets/LuaFramework";
        public static string WebUrl = ""; // 下载根地址, 登录后由服务器数据设置
    }

    public class Util
    {
        // 可写数据目录, 以 "/" 结尾
        public static string DataPath { get { return Application.persistentDataPath + "/" + AppConst.AppName.ToLower() + "/"; } }

        // 安装包自带资源目录
        public static string AppContentPath() { return Application.streamingAssetsPath + "/"; }

        // 文件的 MD5, 小写十六进制
        public static string md5file(string file)
        {
            using (var fs = File.OpenRead(file))
            using (var md5 = MD5.Create())
                return Convert.ToHexString(md5.ComputeHash(fs)).ToLowerInvariant();
        }
    }
}
