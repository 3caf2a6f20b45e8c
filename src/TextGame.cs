/*
 * Provides a debug panel. ChooseShuJu parses the level and speed inputs, stores them in
 * PlayerPrefs as "GuanQia" and "speed", then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextGame : MonoBehaviour
{
    public InputField GuanInputField;
    public InputField SpeedInputField;

    public int TestGuanQia;
    public float TestSpeed;
    public GameObject TestPanel;

    public static TextGame instance;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// 参数数0 启用  其他停用
    /// </summary>
    /// <param name="index"></param>
    public void OpenTestPanel(int index)
    {
        if (index == 0)
        {
            TestPanel.SetActive(true);
        }
        else
        {
            TestPanel.SetActive(false);
        }
    }
    /// <summary>
    /// 获取设置值
    /// </summary>
    public void ChooseShuJu()
    {
        // Entering 5 stores 4. Text that is not a number makes Parse throw before anything is
        // saved.
        TestGuanQia = int.Parse(GuanInputField.text) - 1;
        TestSpeed = float.Parse(SpeedInputField.text);

        PlayerPrefs.SetInt("GuanQia", TestGuanQia);
        PlayerPrefs.SetFloat("speed", TestSpeed);

        OpenTestPanel(1);

        
    }

}
