/*
 * Exposes settings from the application configuration's appSettings section as typed static
 * accessors. Each public accessor passes one fixed key to one of four private readers. Those
 * readers create an AppSettingsReader and convert the stored text to string, int, double or bool.
 * A missing key, or a value that does not convert, reaches the caller as the reader's exception.
 * ContainsListedValue and ReadEncoderPresent add a little logic on top of the string reader, and
 * every other accessor is a one-line key lookup.
 */
using System;
using System.Linq;
using System.Windows;
using System.Configuration;

internal class AppConfig
{
    /// <summary>
    /// Returns the raw text stored under the key with no trimming or default, so callers see the
    /// value exactly as configured.
    /// </summary>
    private static string ReadSetting(string key)
    {
        var appSettings = new System.Configuration.AppSettingsReader();
        string result = (string)appSettings.GetValue(key, typeof(string));
        return result;
    }

    /// <summary>
    /// The reader converts the text to int inside GetValue before the cast, so a value such as
    /// "12.5" or an empty one fails there with the reader's exception rather than at the cast.
    /// </summary>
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

    /// <summary>
    /// Splits the defect_test setting at every '1' character and reports whether the given text
    /// contains any resulting piece. For example, "ab1cd" gives "ab" and "cd", so "xcdx" returns
    /// true. An empty piece, produced by a leading, trailing or doubled '1', matches every text
    /// because Contains of an empty string is true.
    /// </summary>
    public static bool ContainsListedValue(string text_vibor)
    {
        string[] keywordss = ReadSetting("defect_test").Split('1');
        for (int i = 0; i < keywordss.Length; i++)
        {
            if (text_vibor.Contains(keywordss[i])) return true;
        }
        return false;
    }

    public static int ReadFlowmeterKFactor() { return ReadSettingInt("stm_com_id"); }

    public static int ReadBoardPort() { return ReadSettingInt("baund_go"); }

    public static int ReadAcquisitionPort() { return ReadSettingInt("timer_port"); }

    public static string ReadBoardAddress() { return ReadSetting("cfg_port"); }

    public static string ReadBenchSerial() { return ReadSetting("serverip"); }

    public static double ReadSampleTime() { return ReadSettingDouble("filter_a"); }

    public static int ReadRiseThreshold() { return ReadSettingInt("portserver"); }

    public static int ReadDropThreshold() { return ReadSettingInt("analog_in"); }

    public static int ReadEncoderMax() { return ReadSettingInt("pause_to_meas"); }

    public static int ReadEncoderMin() { return ReadSettingInt("CAN_BUS"); }

    public static double ReadLowerLine() { return ReadSettingDouble("lower_line_set"); }

    public static double ReadUpperLine() { return ReadSettingDouble("upper_line_set"); }

    public static double ReadZeroLine() { return ReadSettingDouble("zero_line_set"); }

    /// <summary>
    /// Compares the text of Mono with "true" exactly and case-sensitively, so "True" yields false
    /// here, whereas the bool accessors go through the reader's type conversion.
    /// </summary>
    public static bool ReadEncoderPresent()
    {
        if (ReadSetting("Mono") == "true") return true;
        return false;
    }

    public static int ReadPreloadMin() { return ReadSettingInt("baund_bismark"); }

    public static int ReadPreloadMax() { return ReadSettingInt("science"); }

    public static int ReadSpeedMatch() { return ReadSettingInt("avreject"); }

    public static bool ReadCompleteLog() { return ReadSettingBool("cfg_use_mess"); }

    public static int ReadRangeRiseThreshold() { return ReadSettingInt("interface"); }

    public static int ReadRangeDropThreshold() { return ReadSettingInt("pos_meas_left"); }

    public static int ReadRangeAuxThreshold() { return ReadSettingInt("pos_meas_right"); }

    public static int ReadRangeLowThreshold() { return ReadSettingInt("dispers_coilmeas"); }

    public static int ReadPressureAdcZero() { return ReadSettingInt("deviation_limit"); }

    public static double ReadPressureScale() { return ReadSettingDouble("pulse_max"); }

    public static double ReadPressureOffset() { return ReadSettingDouble("pulse_min"); }

    public static double ReadStartAngleCorrection() { return ReadSettingDouble("min_area"); }

    public static bool ReadSkipResistanceCheck() { return ReadSettingBool("defecttest_without_defect"); }

    public static bool ReadMotorDriveEnabled() { return ReadSettingBool("verificate"); }

    public static int ReadMotorDrivePort() { return ReadSettingInt("cfg_com_number"); }

    public static string ReadMotorDriveAddress() { return ReadSetting("cloud_informer"); }

    public static string ReadAdminPassword() { return ReadSetting("admin_password"); }
}
