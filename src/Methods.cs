/*
 * Static helpers that find a child by path under a Transform and return one UI component from it.
 * A filler replaces a Dropdown's options with a fixed list of Chinese region names.
 */
using UnityEngine;
using UnityEngine.UI;
public class Methods : MonoBehaviour
{

    public static Button GetButton(Transform parent, string path)
    {

        // Find accepts slash-separated paths to deeper children and returns null when nothing
        // matches, so a wrong path throws at GetComponent. A child that lacks the component yields
        // null.
        return parent.Find(path).GetComponent<Button>();
    }
    public static Image GetImage(Transform parent, string path)
    {
        return parent.Find(path).GetComponent<Image>();
    }
    public static InputField GetInputField(Transform parent, string path)
    {
        return parent.Find(path).GetComponent<InputField>();
    }
    public static Dropdown GetDropdown(Transform parent, string path)
    {
        return parent.Find(path).GetComponent<Dropdown>();
    }
    public static void SetDropdownAeara(Dropdown dropdown)
    {
        // Clearing first means a second call replaces the list instead of appending another copy.
        dropdown.options.Clear();
        // Thirty-four options are added in this fixed order, and a selected index maps to this
        // position, so 0 is this entry and 33 is the last.
        dropdown.options.Add(new Dropdown.OptionData("北京市"));
        dropdown.options.Add(new Dropdown.OptionData("天津市"));
        dropdown.options.Add(new Dropdown.OptionData("河北省"));
        dropdown.options.Add(new Dropdown.OptionData("山西省"));
        dropdown.options.Add(new Dropdown.OptionData("内蒙古自治区"));
        dropdown.options.Add(new Dropdown.OptionData("辽宁省"));
        dropdown.options.Add(new Dropdown.OptionData("吉林省"));
        dropdown.options.Add(new Dropdown.OptionData("黑龙江省"));
        dropdown.options.Add(new Dropdown.OptionData("上海市"));
        dropdown.options.Add(new Dropdown.OptionData("江苏省"));
        dropdown.options.Add(new Dropdown.OptionData("浙江省"));
        dropdown.options.Add(new Dropdown.OptionData("安徽省"));
        dropdown.options.Add(new Dropdown.OptionData("福建省"));
        dropdown.options.Add(new Dropdown.OptionData("江西省"));
        dropdown.options.Add(new Dropdown.OptionData("山东省"));
        dropdown.options.Add(new Dropdown.OptionData("河南省"));
        dropdown.options.Add(new Dropdown.OptionData("湖北省"));
        dropdown.options.Add(new Dropdown.OptionData("湖南省"));
        dropdown.options.Add(new Dropdown.OptionData("广东省"));
        dropdown.options.Add(new Dropdown.OptionData("广西省"));
        dropdown.options.Add(new Dropdown.OptionData("海南省"));
        dropdown.options.Add(new Dropdown.OptionData("重庆市"));
        dropdown.options.Add(new Dropdown.OptionData("四川省"));
        dropdown.options.Add(new Dropdown.OptionData("贵州省"));
        dropdown.options.Add(new Dropdown.OptionData("云南省"));
        dropdown.options.Add(new Dropdown.OptionData("西藏自治区"));
        dropdown.options.Add(new Dropdown.OptionData("陕西省"));
        dropdown.options.Add(new Dropdown.OptionData("青海省"));
        dropdown.options.Add(new Dropdown.OptionData("甘肃省"));
        dropdown.options.Add(new Dropdown.OptionData("宁夏回族自治区"));
        dropdown.options.Add(new Dropdown.OptionData("新疆维吾尔自治区"));
        dropdown.options.Add(new Dropdown.OptionData("香港"));
        dropdown.options.Add(new Dropdown.OptionData("澳门"));
        dropdown.options.Add(new Dropdown.OptionData("台湾"));
    }
}
