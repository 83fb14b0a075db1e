using System.Collections.Generic;

/// <summary>
/// The program's table of number constants: the code reads each one by its id
/// (GetInt, GetDouble, GetFloat). An id that is not in the table throws KeyNotFoundException.
/// </summary>
internal static class ResourceAccessor
{
    private static readonly Dictionary<int, int> Ints = new Dictionary<int, int>
    {
        // 0-134: the bytes 0-127, each id one value (StreamDecoder pairs them)
        { 0, 0 }, // zero, false, first index; (SeekOrigin)0 = Begin
        { 1, 1 }, // one, true; UI queue (THREAD_FORM1); (TestState)1 = FREE_TEST
        { 4, 2 }, // two; Injectors queue (THREAD_TEST_INJ); coil 2; (TestState)2 = AUTO_TEST
        { 7, 30 }, // Thread.Sleep(30) of the motor thread; moving-average window
        { 9, 3 }, // (FileMode)3 = Open; board answer code length; (TestState)3 = FINISHED_FREE
        { 10, 4 }, // board answer fields start; (TestState)4 = FINISHED_AUTO
        { 12, 17 },
        { 13, 256 }, // 16-bit header: high * 256 + low
        { 14, 8 },
        { 15, 5 }, // motor queue (THREAD_MANAG_BOARD); (StringComparison)5 = OrdinalIgnoreCase
        { 16, 58 }, // ':' time separator
        { 17, 6 }, // NIST daytime answer: at least 6 fields
        { 18, 7 },
        { 19, 9 }, // (DispatcherPriority)9 = Normal
        { 20, 10 }, // (BsonAutoId)10 = ObjectId; rpm matches; median index of the 21 flux samples
        { 21, 11 },
        { 22, 12 },
        { 23, 13 }, // daytime port
        { 24, 14 }, // RPM file count
        { 25, 15 },
        { 26, 16 }, // (RegexOptions)16 = Singleline; (MessageBoxImage)16 = Error
        { 27, 18 },
        { 28, 19 },
        { 29, 53 },
        { 30, 20 }, // last index of the 21-slot flux buffer
        { 31, 60 },
        { 32, 21 },
        { 33, 85 },
        { 34, 22 },
        { 35, 103 },
        { 36, 23 },
        { 37, 111 },
        { 38, 24 },
        { 39, 31 },
        { 40, 25 },
        { 41, 74 },
        { 42, 26 },
        { 43, 113 },
        { 44, 27 },
        { 45, 28 },
        { 46, 35 }, // DBH_3.1 index offset
        { 47, 29 },
        { 48, 56 },
        { 49, 59 },
        { 50, 91 },
        { 51, 32 }, // ' ' separator
        { 52, 116 },
        { 53, 33 },
        { 54, 34 },
        { 55, 54 },
        { 56, 36 },
        { 57, 98 }, // report field position
        { 58, 37 },
        { 59, 44 },
        { 60, 38 },
        { 61, 100 }, // moving-average window; samples trimmed
        { 62, 39 },
        { 63, 40 },
        { 64, 41 },
        { 65, 62 },
        { 66, 42 },
        { 67, 92 },
        { 68, 43 },
        { 69, 45 }, // '-' date separator
        { 70, 46 },
        { 71, 87 },
        { 72, 47 }, // '/'
        { 73, 48 }, // '0' = status OK; (MessageBoxImage)48 = Warning
        { 74, 49 },
        { 75, 66 },
        { 76, 50 }, // samples for the baseline minimum
        { 77, 55 },
        { 78, 51 },
        { 79, 105 },
        { 80, 52 },
        { 81, 78 },
        { 82, 88 },
        { 83, 72 },
        { 84, 57 },
        { 85, 89 },
        { 86, 120 },
        { 87, 110 },
        { 88, 114 },
        { 89, 61 },
        { 90, 65 },
        { 91, 63 },
        { 92, 101 }, // report field position
        { 93, 64 }, // (DateTimeStyles)64 = AssumeUniversal; (MessageBoxImage)64 = Information
        { 94, 115 },
        { 95, 93 },
        { 96, 112 },
        { 97, 67 },
        { 98, 97 }, // report field position
        { 99, 68 },
        { 100, 94 },
        { 101, 69 },
        { 102, 117 },
        { 103, 70 },
        { 104, 71 },
        { 105, 104 }, // report field position
        { 106, 73 },
        { 107, 75 },
        { 108, 109 },
        { 109, 76 },
        { 110, 77 },
        { 111, 99 }, // report field position
        { 112, 79 },
        { 113, 80 },
        { 114, 81 },
        { 115, 102 }, // report field position
        { 116, 82 },
        { 117, 83 },
        { 118, 106 }, // report field position
        { 119, 84 },
        { 120, 118 },
        { 121, 86 },
        { 122, 90 },
        { 123, 95 },
        { 124, 119 },
        { 125, 96 },
        { 126, 108 },
        { 127, 107 },
        { 128, 121 },
        { 129, 122 },
        { 130, 123 },
        { 131, 124 },
        { 132, 125 },
        { 133, 126 },
        { 134, 127 },
        { 136, 4096 }, // decrypt buffer size
        // 137-168: TestReportWriter field positions, 4 characters apart
        { 137, 128 },
        { 138, 132 },
        { 139, 136 },
        { 140, 140 },
        { 141, 144 },
        { 142, 148 },
        { 143, 152 },
        { 144, 156 },
        { 145, 160 },
        { 146, 164 },
        { 147, 168 },
        { 148, 172 },
        { 149, 176 },
        { 150, 180 },
        { 151, 184 },
        { 152, 188 },
        { 153, 192 },
        { 154, 196 },
        { 155, 200 },
        { 156, 204 },
        { 157, 208 },
        { 158, 212 },
        { 159, 216 },
        { 160, 220 },
        { 161, 224 },
        { 162, 228 },
        { 163, 232 },
        { 164, 236 },
        { 165, 240 },
        { 166, 244 },
        { 167, 248 },
        { 168, 252 },
        { 169, 1000 }, // STATUS_LAN_CHANGED; Thread.Sleep(1000)
        { 170, 65536 }, // TCP receive buffer; 'no result' marker
        { 263, 3002 }, // CURRENT_TEST_FINISHED
        { 264, 2098 }, // BD_STOPPED
        { 265, 2000 }, // EXECUTE_FREE_TEST (Injectors switch base); Thread.Sleep(2000); NIST year + 2000
        { 266, 2099 }, // STOP_CURRENT_TEST
        { 267, 9999 }, // TH_EXIT
        { 268, 3003 }, // MEASRES_TEST_FINISHED
        { 269, 4002 }, // FREE_TEST_FINISHED
        { 270, 3001 }, // UPDATE_TEXTBOX (+1, +2: 3002, 3003)
        { 273, 2018 }, // year of the default date_param (no RFU coder licence)
        { 275, 1001 }, // MSG_FROM_MBB
        { 276, 1200 }, // coil 1 opening time (us)
        { 277, 250 }, // front window (samples)
        { 278, 450 }, // back window (samples)
        { 280, 3011 }, // UPDATE_TEXTBOX_BD_STOPPED
        { 290, 5000 }, // TCP receive timeout (ms)
        { 291, 500 }, // minimum TCP payload (bytes)
        { 292, 65535 }, // second 'no result' marker
        { 293, 2004 }, // EXECUTE_AUTO_TEST
        { 294, 2007 }, // END_MEAS_RES
        { 295, 2008 }, // UPDATE_RPM
        { 296, 2009 }, // UPDATE_STROKE
    };

    private static readonly Dictionary<int, double> Doubles = new Dictionary<int, double>
    {
        { 0, 0.0 },
        { 1, 1.0 },
        { 2, 0.5 },
        { 3, 2.0 },
        { 4, 10.0 }, // low-pass cutoff (Hz)
        { 5, 0.3 },
        { 6, 0.1 },
        { 7, 0.2 },
        { 8, 20.0 }, // title font size, table cell spacing
        { 9, 0.01 },
        { 10, 30.0 },
        { 11, 25.0 },
        { 12, 10000.0 },
        { 13, 40.0 },
        { 14, 4.0 },
        { 15, 2.5 },
        { 16, 80.0 }, // measure column width
        { 17, 0.75 },
        { 19, 60.0 },
        { 20, 1.5 },
        { 22, 100.0 }, // flux scale; derivative filter sampling rate
        { 24, 1000.0 }, // filter sampling rate
        { 25, 16.0 }, // default filter cutoff (Hz)
        { 27, 0.000006 }, // deg = t(us) * rpm * 6e-6
        { 28, 0.25 },
        { 29, 1500.0 }, // coil 2 opening time (us)
        { 30, 0.05 }, // noise fraction of the maximum
        { 31, 5.0 }, // DBH_3.1 filter cutoff (Hz)
        { 32, 1400.0 }, // pressure to flow
        { 33, 0.2821 }, // pressure to flow
        { 50, 60000000.0 }, // 60e6 / period(us) = rpm
        { 51, 14.0 }, // report row font size
        { 52, 12.0 }, // report text font size
        { 58, 800.0 }, // report page size
        { 59, 11.0 }, // report font size
    };

    private static readonly Dictionary<int, float> Floats = new Dictionary<int, float>
    {
        { 0, 0f }, // no cable offset
        { 1, 0.012941176f }, // 3.3 V / 255
        { 2, 0.000805861f }, // 3.3 V / 4095
        { 3, -1f }, // resistance not measured
    };

    public static int GetInt(int id)
    {
        return Ints[id];
    }

    public static double GetDouble(int id)
    {
        return Doubles[id];
    }

    public static float GetFloat(int id)
    {
        return Floats[id];
    }
}
