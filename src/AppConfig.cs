using System;
using System.Linq;
using System.Windows;
using System.Configuration;

internal class AppConfig
{
    private static string ReadSetting(string key)
    {
        var appSettings = new System.Configuration.AppSettingsReader();
        string result = (string)appSettings.GetValue(key, typeof(string));
        return result;
    }

    private static int ReadSettingInt(string key)
    {
        var appSettings = new System.Configuration.AppSettingsReader();
        int result = (int)appSettings.GetValue(key, typeof(int));
        return result;
    }

    private static double ReadSettingDouble(string key)
    {
        var appSettings = new System.Configuration.AppSettingsReader();
        double result = (double)appSettings.GetValue(key, typeof(double));
        return result;
    }

    private static bool ReadSettingBool(string key)
    {
        var appSettings = new System.Configuration.AppSettingsReader();
        bool result = (bool)appSettings.GetValue(key, typeof(bool));
        return result;
    }

    public static bool ContainsListedValue(string text_vibor)
    {
        string[] keywordss = ReadSetting("defect_test").Split('1');
        for (int i = 0; i < keywordss.Length; i++)
        {
            if (text_vibor.Contains(keywordss[i])) return true;
        }
        return false;
    }

    public static int ReadIntSettingA() { return ReadSettingInt("stm_com_id"); }

    public static int ReadIntSettingB() { return ReadSettingInt("baund_go"); }

    public static int ReadIntSettingC() { return ReadSettingInt("timer_port"); }

    public static string ReadStringSettingA() { return ReadSetting("cfg_port"); }

    public static string ReadStringSettingB() { return ReadSetting("serverip"); }

    public static double ReadDoubleSettingA() { return ReadSettingDouble("filter_a"); }

    public static int ReadIntSettingD() { return ReadSettingInt("portserver"); }

    public static int ReadIntSettingE() { return ReadSettingInt("analog_in"); }

    public static int ReadIntSettingF() { return ReadSettingInt("pause_to_meas"); }

    public static int ReadIntSettingG() { return ReadSettingInt("CAN_BUS"); }

    public static double ReadDoubleSettingB() { return ReadSettingDouble("lower_line_set"); }

    public static double ReadDoubleSettingC() { return ReadSettingDouble("upper_line_set"); }

    public static double ReadDoubleSettingD() { return ReadSettingDouble("zero_line_set"); }

    public static bool ReadFlagSetting()
    {
        if (ReadSetting("Mono") == "true") return true;
        return false;
    }

    public static int ReadIntSettingH() { return ReadSettingInt("baund_bismark"); }

    public static int ReadIntSettingI() { return ReadSettingInt("science"); }

    public static int ReadIntSettingJ() { return ReadSettingInt("avreject"); }

    public static bool ReadBoolSettingA() { return ReadSettingBool("cfg_use_mess"); }

    public static int ReadIntSettingK() { return ReadSettingInt("interface"); }

    public static int ReadIntSettingL() { return ReadSettingInt("pos_meas_left"); }

    public static int ReadIntSettingM() { return ReadSettingInt("pos_meas_right"); }

    public static int ReadIntSettingN() { return ReadSettingInt("dispers_coilmeas"); }

    public static int ReadIntSettingO() { return ReadSettingInt("deviation_limit"); }

    public static double ReadDoubleSettingE() { return ReadSettingDouble("pulse_max"); }

    public static double ReadDoubleSettingF() { return ReadSettingDouble("pulse_min"); }

    public static double ReadDoubleSettingG() { return ReadSettingDouble("min_area"); }

    public static bool ReadBoolSettingB() { return ReadSettingBool("defecttest_without_defect"); }

    public static bool ReadBoolSettingC() { return ReadSettingBool("verificate"); }

    public static int ReadIntSettingP() { return ReadSettingInt("cfg_com_number"); }

    public static string ReadStringSettingC() { return ReadSetting("cloud_informer"); }

    public static string ReadStringSettingD() { return ReadSetting("admin_password"); }
}
