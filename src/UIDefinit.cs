/*
 * Names each UI screen by a path string under "UI/". These strings are compared with UIName in
 * UIBase and passed to ShowUIPanel and HideUIPanel, so one value identifies one screen everywhere.
 * UIShowed is the shared list of shown screen names that UIBase.OnShow adds to and OnHide removes
 * from.
 */
using System.Collections.Generic;
using UnityEngine;
public class UIDefinit
{

    public const string _MainScene = "UI/MainScene";
    /// <summary>
    /// This screen and _LoginedMain are the ones where Cancel offers to quit instead of going Back.
    /// </summary>
    public const string _MainScene_begin = "UI/MainScene_begin";
    public const string _Register = "UI/Register";
    public const string _InfoInput = "UI/InfoInput";
    /// <summary>
    /// The value differs from the constant's name. QQWX shows this screen when the server answers
    /// ret 1 for a WeChat id.
    /// </summary>
    public const string _InfoInputWX = "UI/RegisterWX";

    /// <summary>
    /// These two sit in the UINew subfolder, the same prefix as Paths._UINew.
    /// </summary>
    public const string _InfoInput1 = "UI/UINew/InfoInput1";
    public const string _InfoInput2 = "UI/UINew/InfoInput2";
    public const string _LoginedMain = "UI/LoginedMain";
    public const string _Login= "UI/Login";
    public const string _LoginFoget = "UI/LoginFoget";
    public const string _LoginFogetLock = "UI/LoginFogetLock";
    public const string _LoginSurePass = "UI/LoginSurePass";
    public const string _LoginSurePassLock = "UI/LoginSurePassLock";

    /// <summary>
    /// The values keep the exact spellings of the names, so lookups must use these constants rather
    /// than retyped strings.
    /// </summary>
    public const string _Famliy_gurdiar = "UI/Famliy_gurdiar";
    public const string _Famliy_HuiZhang = "UI/Famliy_HuiZhang";
    public const string _ChooseUser = "UI/ChooseUser";
    public const string _ChooseUserTwoChild = "UI/ChooseUserTwoChild";
    public const string _FamilyInterface = "UI/FamilyInterface";
    public const string _CreateFamilyChild = "UI/CreateFamilyChild";

    public const string _InfoFamilyGurdiar = "UI/InfoFamilyGurdiar";
    public const string _InfoFamilyChild = "UI/InfoFamilyChild";

    public const string _InviteFamilymem = "UI/InviteFamilymem";
    public const string _MessageShow = "UI/MessageShow";
    public const string _BeInvitedToFamily = "UI/BeInvitedToFamily";
    public const string _JionFamily = "UI/JionFamily";
    public const string _Head_Child = "UI/Head_Child";
    public const string _Head_Self = "UI/Head_Self";
    public const string _GurdiarSetting = "UI/GurdiarSetting";
    public const string _ChangeFamilyName = "UI/ChangeFamilyName";
    public const string _FamilyMemManager = "UI/FamilyMemManager";
    public const string _InfoMyChild = "UI/InfoMyChild";
    public const string _InfoGurdiar = "UI/InfoGurdiar";
    public const string _ChildSetting = "UI/ChildSetting";
    public const string _SetLock = "UI/SetLock";
    public const string _AddFamilyChose = "UI/AddFamilyChose";
    public const string _Add_Child = "UI/Add_Child";
    public const string _Head_SelfFamilyInfo = "UI/Head_SelfFamilyInfo";
    public const string _ChangPass = "UI/ChangPass";
    public const string _Energy = "UI/Energy";
    public const string _SetLockAgain = "UI/SetLockAgain";
    public const string _Land = "UI/Land";
    public const string _ARBook = "UI/ARBook";
    public const string _ARBookDynamic = "UI/ARBookDynamic";
    public const string _SetFile = "UI/SetFile";
    public const string _RegisterBindPhone = "UI/RegisterBindPhone";
    public const string _SetLockTime = "UI/SetLockTime";
    public const string _ChooseUserGuest = "UI/ChooseUserGuest";
    public const string _ZhiYinBookDynamic = "UI/ZhiYinBookDynamic";
    public const string _BanDuBookDynamic = "UI/BanDuBookDynamic";
    public const string _EnerBookDynamic = "UI/EnerBookDynamic";
    // Same screens under a second spelling used by MainScene, MainScene_begin, NewLand, MessageShow and LoginSurePassLock.
    public const string UIMainScene = _MainScene, UIMainScene_begin = _MainScene_begin, UIRegister = _Register, UILogin = _Login,
        UILoginedMain = _LoginedMain, UIChooseUser = _ChooseUser, UIChooseUserTwoChild = _ChooseUserTwoChild, UIChooseUserGuest = _ChooseUserGuest,
        UIFamilyInterface = _FamilyInterface, UIInfoFamilyGurdiar = _InfoFamilyGurdiar, UILoginSurePassLock = _LoginSurePassLock;

    /// <summary>
    /// Names appear in the order they were first shown. Since OnShow checks Contains and OnHide
    /// removes the name, the list holds the screens currently shown through UIBase.
    /// </summary>
    public static List<string> UIShowed = new List<string>();
}
