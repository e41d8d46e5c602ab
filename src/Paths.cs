/*
 * Resource path constants: a UI folder prefix, its UINew subfolder and three asset path stems.
 */
using UnityEngine;
public class Paths
{
    public const string _UI = "UI/";
    public const string _UINew = "UI/UINew/";
    public const string Family_徽章 = "家族徽章/家族徽标B0";
    public const string Head_Guid="卡通头标480/卡通头像";
    public const string Head_Child = "卡通头标480/小主人/卡通头像";
}
