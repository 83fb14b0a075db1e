/*
 * Loads an injector's description, its list of test steps and its coil piloting profiles from
 * encrypted comma-separated text files into static tables that the rest of the program reads.
 * LoadInjectorFiles is the entry point. It has ParseInjectorFile decrypt the parameter file, check
 * its device code against the expected serial number and fill the description and test records. It
 * then passes the pulse file names found there to ParseInjectionParams, which fills one bridge
 * slot per coil. All state is static, so each load overwrites what the getters return. Load errors
 * reach the caller as a returned message string instead of an exception.
 */
using Ipc600;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;

/// <summary>
/// Holds only static tables plus static accessors over them, so every caller shares one loaded
/// injector at a time.
/// </summary>
class InjectorConfigLoader
    {
    /// <summary>
    /// Header data of the loaded injector, one field per key that ParseInjectorFile recognises. It
    /// is never reset between loads, so a key missing from a new file keeps the value from the
    /// previous file.
    /// </summary>
    public struct InjectorDescription
        {
        public string COIL1_PulseFileName;
        public string COIL2_PulseFileName;
        public string SerialNumber;
        public string Model;
        public string Release;
        public string SelfLearningNeeded;
        public string Manufacturer;
        public string DeviceCode;
        public string DeviceType;
        public string Category;
        public float MaxInjectionAngle;
        public float PumpDiameter;
        public string CamLift;
        public string OilPressure;
        public string MechanicalKit;
        public string N1;
        public string N2;
        public string N3;
        public string N4;
        public string N5;
        public string N6;
        public string N7;
        public string N8;
        public string N9;
        public string N10;
        public string Family;
        }

    /// <summary>
    /// The single shared description that ParseInjectorFile writes into and GetInjector copies out.
    /// </summary>
    public static InjectorDescription CurrInjDesc = new InjectorDescription();

    /// <summary>
    /// One test step from the parameter file. Slot 0 holds values given before the first TEST line,
    /// and each TEST line opens the next slot. Fields whose key is absent or empty stay 0 or null
    /// after ClearTestData.
    /// </summary>
    public struct TestRecord
        {
        public string Name;
        public string test;
        public float COIL1_MinResistance;
        public float COIL1_MaxResistance;
        public float COIL2_MinResistance;
        public float COIL2_MaxResistance;
        public string Bip_PulseFileName;
        public int Bip_StrokesNumber;
        public int MinBip;
        public int MaxBip;
        public int Bip_Correction;
        public int MotorSpeed;
        public float COIL1_Start;
        public float COIL2_Start;
        public int COIL1_OpeningTime;
        public int COIL2_OpeningTime;
        public int COIL1_MaxOpeningTime;
        public int COIL2_MaxOpeningTime;
        public int AdjustingStrokes;
        public int MeasurementStrokes;
        public int SCV_PressureThreshold;
        public int NCV_PressureThreshold;
        public int MinTime;
        public int MaxTime;
        public float MinFlow;
        public float MaxFlow;
        public string Description;
        public int MinPressure;
        public int MaxPressure;
        public string ResultUnit;
        public float NominalFlow;
        public float FlowRange;
        }
    /// <summary>
    /// Fixed capacity of 262 slots: slot 0 plus up to 261 TEST entries. A further TEST line would
    /// index past the array and throw, and LoadInjectorFiles returns that as its message.
    /// </summary>
    private static TestRecord[] CurrTestData = new TestRecord[262];

    /// <summary>
    /// Piloting profile for one coil bridge, read by ParseInjectionParams. The r, t and rcnf groups
    /// each follow the same eight-stage sequence of keys in that method.
    /// </summary>
    public struct InjectionParameters
        {
        public string Name;
        public string Release;
        public int rslopeup;
        public int rinrush1;
        public int rboost;
        public int rinrush2;
        public int rslopedw;
        public int rhold;
        public int rslopeend;
        public int rstop;
        public int tslopeup;
        public int tinrush1;
        public int tboost;
        public int tinrush2;
        public int tslopedw;
        public int thold;
        public int tslopeend;
        public int tstop;
        public int rcnfslopeup;
        public int rcnfinrush1;
        public int rcnfboost;
        public int rcnfinrush2;
        public int rcnfslopedw;
        public int rcnfhold;
        public int rcnfslopeend;
        public int rcnfstop;
        public int cam1;
        public int cam2;
        public int cam3;
        public int cam4;
        public int cam5;
        public int cam6;
        public int densoscv;
        public int scv_maxonangle;
        public int HighVoltage;
        public string resistenza;
        public string impedenza;
        public string capacita;
        }
    /// <summary>
    /// One entry per bridge index 0 to 2. LoadInjectorFiles fills index 0 for COIL1 and index 1 for
    /// COIL2.
    /// </summary>
    private static InjectionParameters[] CurrInjParam = new InjectionParameters[3];
    /// <summary>
    /// Index of the last slot opened by a TEST line. It is 0 when the file has no TEST line, and it
    /// is the upper bound GetTestRecord accepts.
    /// </summary>
    private static int index_last_test;
    /// <summary>
    /// Per-bridge comma-joined text of the numeric piloting values, built in the order the keys
    /// appear in the pulse file (see ParseInjectionParams).
    /// </summary>
    private static string[] bridge_param = new string[3];
    /// <summary>
    /// Shared decryptor used for both the parameter file and the pulse files.
    /// </summary>
    private static CipherService my_crypt = new CipherService();
    public TestRecord[] temp = new TestRecord[40];
    public const string parameter_path = "\\Parameters\\";
    public const string pilot_path = "\\Piloting\\";

    /// <summary>
    /// Returns "Ok" when both the parameter file and the needed pulse files were read. Otherwise it
    /// returns "Device code mismatch" or the message of whatever exception reading or converting
    /// threw. The name is resolved under the Parameters folder of the current working directory, so
    /// the result depends on where the process was started.
    /// </summary>
    public static string LoadInjectorFiles(string parameterFile, string serialNumber)
        {
        String ts = "Ok";
        

            string file_name;
            file_name = System.Environment.CurrentDirectory + "\\Parameters\\" + parameterFile;
            try
            {
                ts = ParseInjectorFile(file_name, serialNumber);

                // Pulse files are read only after a successful parse, because their names come
                // from CLASSE SOLENOIDE keys in the parameter file. On a mismatch, bridge_param
                // and CurrInjParam keep their earlier contents.
                if (ts == ("Ok"))
                {
                    file_name = System.Environment.CurrentDirectory + "\\Piloting\\" + CurrInjDesc.COIL1_PulseFileName;
                    ParseInjectionParams(0, file_name);
                    // Exact, case-sensitive match. Any other category loads only the COIL1 profile
                    // and leaves bridge 1 as it was.
                    if (CurrInjDesc.Category == "SOLENOID 500V")
                    {
                        file_name = System.Environment.CurrentDirectory + "\\Piloting\\" + CurrInjDesc.COIL2_PulseFileName;
                        ParseInjectionParams(1, file_name);
                    }
                }

            }
            catch (System.Exception ex)
            {
                // A missing file, an unparsable number or a null key value ends the load here.
                // Tables may then be half filled from the part already read.
                ts = ex.Message;
            }
     
        return ts;
        }

    /// <summary>
    /// InjectorDescription is a struct, so the caller receives a copy and changes to it do not
    /// reach CurrInjDesc.
    /// </summary>
    public static InjectorDescription GetInjector()
    {
        return CurrInjDesc;
    }

    /// <summary>
    /// Callers can loop from 0 to this value inclusive to visit every filled test slot.
    /// </summary>
    public static int GetLastTestIndex()
    {
        return index_last_test;
    }

    /// <summary>
    /// These three getters return the joined value text built for bridges 0, 1 and 2. Each is null
    /// until ParseInjectionParams has run for that index, and empty if the file had none of the
    /// collected keys.
    /// </summary>
    public static string GetPrimaryBridgeParam()
    {
        return bridge_param[0];
    }

    public static string GetSecondaryBridgeParam()
    {
        return bridge_param[1];
    }

    public static string GetTertiaryBridgeParam()
    {
        return bridge_param[2];
    }

    /// <summary>
    /// Any index above index_last_test falls back to slot 0 instead of failing. For example, with
    /// index_last_test 3, GetTestRecord(5) returns the slot-0 record named PreInjectionCoil1. A
    /// negative index is not guarded and throws.
    /// </summary>
    public static TestRecord GetTestRecord(int testIndex)
    {
        if (testIndex <= index_last_test)
            return CurrTestData[testIndex];
        else
            return CurrTestData[0];
    }

    /// <summary>
    /// Returns the first slot whose Description contains the given text as a case-sensitive
    /// substring, or -1 if none does. It scans all 262 slots, not just up to index_last_test;
    /// cleared slots have null Description and are skipped.
    /// </summary>
    public static int FindTestIndex(string description)
    {
        int found = -1;
        long length = CurrTestData.Length;
        int index = 0;
        while (index < length)
        {
            TestRecord data = CurrTestData[index];
            // A substring match means a short search text such as "flow" matches the first
            // description containing it anywhere. An empty search string matches the first slot
            // with any non-null Description.
            if ((data.Description != null) && data.Description.Contains(description))
            {
                found = index;
                break;
            }
            index ++;
        }
        return found;
    }

    /// <summary>
    /// Returns the shared array itself, not a copy, so changes the caller makes to its elements
    /// alter the loaded test data.
    /// </summary>
    public static TestRecord[] GetTestRecords()
    {
        return CurrTestData;
    }

    /// <summary>
    /// Builds the coil resistance limits from the first record whose Name contains "PreInjection".
    /// After a parse this is normally slot 0, named "PreInjectionCoil1" by ParseInjectorFile. A
    /// limit of 0 is treated as "not given" and leaves the MeasRes field as the constructor set it.
    /// </summary>
    public static MeasRes BuildMeasResult()
    {
        MeasRes result = new MeasRes();
        // Starts at one coil and becomes 2 only when a non-zero COIL2 minimum is found. A COIL2
        // maximum alone does not switch it.
        result.number_of_coil = 1;
        TestRecord[] data = CurrTestData;
        int index = 0;
        while (index < data.Length)
        {
            TestRecord datum = data[index];
            if (datum.Name != null && datum.Name.Contains("PreInjection"))
            {
                if (datum.COIL1_MinResistance != 0f)
                    result.min_coil1 = datum.COIL1_MinResistance;
                if (datum.COIL1_MaxResistance != 0f)
                    result.max_coil1 = datum.COIL1_MaxResistance;
                if (datum.COIL2_MinResistance != 0f)
                {
                    result.min_coil2 = datum.COIL2_MinResistance;
                    result.number_of_coil = 2;
                }
                if (datum.COIL2_MaxResistance != 0f)
                    result.max_coil2 = datum.COIL2_MaxResistance;
                // Only the first matching record is used, even if later test IDs also contain
                // "PreInjection".
                break;
            }
            index++;
        }
        return result;
    }
    
    /// <summary>
    /// bridgeIndex must be 0 to 2. The returned struct is a copy, and a bridge never loaded comes
    /// back with all fields default.
    /// </summary>
    public static InjectionParameters GetInjectionParameters(int bridgeIndex)
    {
        return CurrInjParam[bridgeIndex];
    }
    /// <summary>
    /// Cancella i dati di CurrTestData
    /// </summary>
    private static void ClearTestData()
    {
        // Every one of the 262 slots is reset, not just those used by the previous file, so no
        // record from an earlier injector survives a new load.
        int index = 0;
        while (index < CurrTestData.Length)
        {
            CurrTestData[index].AdjustingStrokes = 0;
            CurrTestData[index].Bip_Correction = 0;
            CurrTestData[index].Bip_PulseFileName = null;
            CurrTestData[index].Bip_StrokesNumber = 0;
            CurrTestData[index].COIL1_MaxOpeningTime = 0;
            CurrTestData[index].COIL1_MaxResistance = 0;
            CurrTestData[index].COIL1_MaxResistance = 0f;
            CurrTestData[index].COIL1_MinResistance = 0f;
            CurrTestData[index].COIL1_OpeningTime = 0;
            CurrTestData[index].COIL1_Start = 0f;
            CurrTestData[index].COIL2_MaxOpeningTime = 0;
            CurrTestData[index].COIL2_MaxResistance = 0f;
            CurrTestData[index].COIL2_MinResistance = 0f;
            CurrTestData[index].COIL2_OpeningTime = 0;
            CurrTestData[index].COIL2_Start = 0f;
            CurrTestData[index].MaxBip = 0;
            CurrTestData[index].MaxFlow = 0f;
            CurrTestData[index].MeasurementStrokes = 0;
            CurrTestData[index].MinBip = 0;
            CurrTestData[index].MinFlow = 0f;
            CurrTestData[index].MotorSpeed = 0;
            CurrTestData[index].Name = null;
            CurrTestData[index].MinTime = 0;
            CurrTestData[index].MaxTime = 0;
            CurrTestData[index].NCV_PressureThreshold = 0;
            CurrTestData[index].SCV_PressureThreshold = 0;
            CurrTestData[index].test = null;
            CurrTestData[index].Description = null;
            CurrTestData[index].MinPressure = 0;
            CurrTestData[index].MaxPressure = 0;
            CurrTestData[index].ResultUnit = null;
            CurrTestData[index].NominalFlow = 0f;
            CurrTestData[index].FlowRange = 0f;
            index +=1 ;
        }
    }
    /// <summary>
    /// Inizio funzione Private
    /// </summary>
    private static string ParseInjectorFile(string fileName, string serialNumber)
        {
        // Returns "Ok", or "Device code mismatch" as soon as a CODICE DEVICE line differs from the
        // expected serial number. Reading stops at that line, so keys after it are not loaded
        // while those before it already are.
        String ts = "Ok";
        FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        MemoryStream plainStream = new MemoryStream();
        // The file is decrypted whole into memory and then read line by line as text.
        my_crypt.DecryptParameters(fileStream, plainStream);

        string line;
        bool mismatch = false;
        string testId = "";
        StreamReader reader = new StreamReader(plainStream);
        // Reset before clearing so that keys appearing before the first TEST line land in slot 0.
        // That slot is named here so BuildMeasResult can find the pre-injection resistance limits.
        index_last_test = 0;
        ClearTestData();
        CurrTestData[index_last_test].Name = "PreInjectionCoil1";
        while (!reader.EndOfStream)
        {
            mismatch = false;
            line = reader.ReadLine();
            string[] fields = line.Split(new char[] { ',' });
            string key = null;
            string value = null;
            if (line.Length > 0)
            {
                // One field gives a key with a null value. Two or three fields give the trimmed
                // second field as the value, and a third field is ignored; for example "MIN R
                // COIL1,1;2,X" yields key "MIN R COIL1" and value "1;2". Four or more fields leave
                // the key null, so no case matches and the line is skipped.
                IEnumerable<string> items = fields.Select(x => x);
                if (items.Count() == 1)
                {
                    key = fields[0];
                }
                else if (items.Count() == 2)
                {
                    key = fields[0];
                    value = fields[1].Trim();
                }
                else if (items.Count() == 3)
                {
                    key = fields[0];
                    value = fields[1].Trim();
                }
                // Empty values become null so that the numeric conversions below give 0:
                // ParseFloat maps null to 0, and Convert.ToInt32 returns 0 for a null string.
                if (value == "")
                    value = null;
            }
            // Keys must match exactly, including case and spacing, because the key field is not
            // trimmed. An unknown key is silently ignored.
            switch (key)
            {
                case "CLASSE SOLENOIDE":
                    CurrInjDesc.COIL1_PulseFileName = value;
                    break;
                case "CLASSE SOLENOIDE COIL2":
                    CurrInjDesc.COIL2_PulseFileName = value;
                    break;
                // The comparison ignores letter case via ToUpper, so "ab12" matches "AB12". An
                // empty value is null here and makes Trim throw, which LoadInjectorFiles reports
                // as the load error.
                case "CODICE DEVICE":
                    CurrInjDesc.SerialNumber = value.Trim();
                    if (CurrInjDesc.SerialNumber.ToUpper() != serialNumber.ToUpper())
                        mismatch = true;
                    break;
                case "DENOMINAZIONE DEVICE":
                    CurrInjDesc.Model = value;
                    break;
                case "ESTENSIONE DEVICE":
                    CurrInjDesc.Release = value;
                    break;
                case "NECESSITA' ADATTAMENTO":
                    CurrInjDesc.SelfLearningNeeded = value;
                    break;
                case "DENOMINAZIONE VENDITORE":
                    CurrInjDesc.Manufacturer = value;
                    break;
                case "CODICE PRODUTTORE":
                    CurrInjDesc.DeviceCode = value;
                    break;
                case "TIPO PRODUTTORE":
                    CurrInjDesc.DeviceType = value;
                    break;
                case "TIPO ATTUATORE":
                    CurrInjDesc.Category = value;
                    break;
                case "ANGOLO INIEZIONE MASSIMO":
                    CurrInjDesc.MaxInjectionAngle = ParseFloat(value);
                    break;
                case "DIAMETRO DELLA POMPA":
                    CurrInjDesc.PumpDiameter = ParseFloat(value);
                    break;
                case "SOLLEVAMENTO CAMMA":
                    CurrInjDesc.CamLift = value;
                    break;
                case "PRESSIONE LUBRIFICANTE":
                    CurrInjDesc.OilPressure = value;
                    break;
                case "CODICE DEI KIT MECCANICI":
                    CurrInjDesc.MechanicalKit = value;
                    break;
                case "N1":
                    CurrInjDesc.N1 = value;
                    break;
                case "N2":
                    CurrInjDesc.N2 = value;
                    break;
                case "N3":
                    CurrInjDesc.N3 = value;
                    break;
                case "N4":
                    CurrInjDesc.N4 = value;
                    break;
                case "N5":
                    CurrInjDesc.N5 = value;
                    break;
                case "N6":
                    CurrInjDesc.N6 = value;
                    break;
                case "N7":
                    CurrInjDesc.N7 = value;
                    break;
                case "N8":
                    CurrInjDesc.N8 = value;
                    break;
                case "N9":
                    CurrInjDesc.N9 = value;
                    break;
                case "N10":
                    CurrInjDesc.N10 = value;
                    break;
                case "FAMIGLIA / RAMO":
                    CurrInjDesc.Family = value;
                    break;
                // The test ID is remembered and only applied as Name when the next TEST line opens
                // a slot. If several TEST lines follow one ID PROVA, all of them share that ID.
                case "ID PROVA":
                    testId = value.Trim();
                    break;
                // Opens a new slot. Every per-test key that follows writes into it until the next
                // TEST line.
                case "TEST":
                    index_last_test += 1;
                    CurrTestData[index_last_test].test = value;
                    CurrTestData[index_last_test].Name = testId;
                    break;
                // A description given before any TEST line is written into slot 0.
                case "DESCRIZIONE TEST":
                    CurrTestData[index_last_test].Description = value;
                    break;
                // A missing value leaves the limit at the 0 set by ClearTestData, which
                // BuildMeasResult reads as "not given".
                case "MIN R COIL1":
                    if (value == null)
                        break;
                    CurrTestData[index_last_test].COIL1_MinResistance = ParseFloat(value);
                    break;
                case "MAX R COIL1":
                    if (value == null)
                        break;
                    CurrTestData[index_last_test].COIL1_MaxResistance = ParseFloat(value);
                    break;
                case "MIN R COIL2":
                    if (value == null)
                        break;
                    CurrTestData[index_last_test].COIL2_MinResistance = ParseFloat(value);
                    break;
                case "MAX R COIL2":
                    if (value == null)
                        break;
                    CurrTestData[index_last_test].COIL2_MaxResistance = ParseFloat(value);
                    break;
                case "FILE NAME PROFILO":
                    CurrTestData[index_last_test].Bip_PulseFileName = value;
                    break;
                case "Numero Bip":
                    CurrTestData[index_last_test].Bip_StrokesNumber = Convert.ToInt32(value);
                    break;
                case "BIP_MIN CORRENTE PILOTAGGIO":
                    CurrTestData[index_last_test].MinBip = Convert.ToInt32(value);
                    break;
                case "BIP_MAX CORRENTE PILOTAGGIO":
                    CurrTestData[index_last_test].MaxBip = Convert.ToInt32(value);
                    break;
                case "BIP_CORREZIONE":
                    CurrTestData[index_last_test].Bip_Correction = Convert.ToInt32(value);
                    break;
                case "Motor speed":
                    CurrTestData[index_last_test].MotorSpeed = Convert.ToInt32(value);
                    break;
                // The file value is shifted by the configured start-angle correction rounded to
                // two decimals. For example, "10;5" parses to 10.5, a correction of 0.127 rounds
                // to 0.13, and the stored start is 10.63.
                case "0* FN COIL 1":
                    CurrTestData[index_last_test].COIL1_Start = ParseFloat(value);
                    CurrTestData[index_last_test].COIL1_Start = CurrTestData[index_last_test].COIL1_Start + (float)Math.Round(AppConfig.ReadStartAngleCorrection(), 2);
                    break;
                case "0* FN COIL 2":
                    CurrTestData[index_last_test].COIL2_Start = ParseFloat(value);
                    CurrTestData[index_last_test].COIL2_Start = CurrTestData[index_last_test].COIL2_Start + (float)Math.Round(AppConfig.ReadStartAngleCorrection(), 2);
                    break;
                case "Opening time- TRGTout COIL1":
                    CurrTestData[index_last_test].COIL1_OpeningTime = Convert.ToInt32(value);
                    break;
                case "Opening time- TRGTout COIL2":
                    CurrTestData[index_last_test].COIL2_OpeningTime = Convert.ToInt32(value);
                    break;
                case "MAX OPENING TIME COIL 1":
                    CurrTestData[index_last_test].COIL1_MaxOpeningTime = Convert.ToInt32(value);
                    break;
                case "MAX OPENING TIME COIL 2":
                    CurrTestData[index_last_test].COIL2_MaxOpeningTime = Convert.ToInt32(value);
                    break;
                case "numero Colpi Taratura":
                    CurrTestData[index_last_test].AdjustingStrokes = Convert.ToInt32(value);
                    break;
                case "numero colpi test":
                    CurrTestData[index_last_test].MeasurementStrokes = Convert.ToInt32(value);
                    break;
                case "SCV_Press_Threshold":
                    CurrTestData[index_last_test].SCV_PressureThreshold = Convert.ToInt32(value);
                    break;
                case "NCV_Press_Threshold":
                    CurrTestData[index_last_test].NCV_PressureThreshold = Convert.ToInt32(value);
                    break;
                case "Tempo Min":
                    CurrTestData[index_last_test].MinTime = Convert.ToInt32(value);
                    break;
                case "Tempo Max":
                    CurrTestData[index_last_test].MaxTime = Convert.ToInt32(value);
                    break;
                case "FLUSSO MIN":
                    CurrTestData[index_last_test].MinFlow = ParseFloat(value);
                    break;
                case "FLUSSO MAX":
                    CurrTestData[index_last_test].MaxFlow = ParseFloat(value);
                    break;
                case "FLUSSO NOMINALE":
                    CurrTestData[index_last_test].NominalFlow = ParseFloat(value);
                    break;
                case "FLUSSO RANGE":
                    CurrTestData[index_last_test].FlowRange = ParseFloat(value);
                    break;
                case "MIN PRESSIONE":
                    CurrTestData[index_last_test].MinPressure = Convert.ToInt32(value);
                    break;
                case "MAX PRESSIONE":
                    CurrTestData[index_last_test].MaxPressure = Convert.ToInt32(value);
                    break;
                case "RESULTS MEASURE UNIT":
                    CurrTestData[index_last_test].ResultUnit = value;
                    break;
            }
            // Checked after the switch, so the mismatching CODICE DEVICE line itself is the last
            // one processed.
            if (mismatch)
            {
                ts = "Device code mismatch";
                break;
            }
        }
        return ts;
        }

    /// <summary>
    /// Reads one coil's piloting profile into CurrInjParam[bridgeIndex] and rebuilds
    /// bridge_param[bridgeIndex]. bridgeIndex must be 0 to 2. Each non-empty line is read as
    /// key,value and must contain a comma, since the second field is always read. Fields whose key
    /// is missing keep their earlier value for that bridge, because only the joined text is reset.
    /// </summary>
    public static void ParseInjectionParams(int bridgeIndex, string fileName)
    {
        // Cleared first because the cases below only append, and a second load would otherwise
        // extend the previous text.
        bridge_param[bridgeIndex] = "";
        FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        MemoryStream plainStream = new MemoryStream();
        my_crypt.DecryptPrimary(fileStream, plainStream);
        string line;
        StreamReader reader = new StreamReader(plainStream);
        char separator = ',';
        while (!reader.EndOfStream)
        {
            line = reader.ReadLine();
            string[] fields = line.Split(new char[] { separator });
            string key = null;
            string value = null;
            if (line.Length > 0)
            {
                key = fields[0];
                value = fields[1].Trim();
                // "ANALISI" and empty values become "NO". For a numeric key, Convert.ToInt32("NO")
                // then throws, and LoadInjectorFiles returns that message.
                if (value == ("ANALISI") || (value == null ) || (value == ""))
                    value = "NO";
            }
            switch (key)
            {
                case "CODICE DELLA VALVOLA":
                    CurrInjParam[bridgeIndex].Name = value.Trim();
                    break;
                case "ESTENSIONE DELLA VALVOLA":
                    CurrInjParam[bridgeIndex].Release = value.Trim();
                    break;
                case "PENDENZA SALITA":
                    CurrInjParam[bridgeIndex].rslopeup = Convert.ToInt32(value);
                    // Each numeric r, t and rcnf value is appended with a trailing comma in the
                    // order its line appears in the file, not in struct field order. For example,
                    // PENDENZA SALITA 5, TEMPO SALITA 20 and HighVoltage 48 in that file order
                    // give "5,20,48".
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "CORRENTE DI CADUTA 1 Imax":
                    CurrInjParam[bridgeIndex].rinrush1 = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "CORRENTE DI SALITA Iboost":
                    CurrInjParam[bridgeIndex].rboost = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "CORRENTE DI CADUTA 2":
                    CurrInjParam[bridgeIndex].rinrush2 = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "PENDENZA DISCESA":
                    CurrInjParam[bridgeIndex].rslopedw = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "CORRENTE DI APERTURA Ihold":
                    CurrInjParam[bridgeIndex].rhold = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "PENDENZA DI FINE CALO":
                    CurrInjParam[bridgeIndex].rslopeend = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "CORRENTE DI CHIUSURA Istop":
                    CurrInjParam[bridgeIndex].rstop = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "TEMPO PENDENZA SALITA":
                    CurrInjParam[bridgeIndex].tslopeup = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "TEMPO CADUTA 1":
                    CurrInjParam[bridgeIndex].tinrush1 = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "TEMPO SALITA":
                    CurrInjParam[bridgeIndex].tboost = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "TEMPO CADUTA 2":
                    CurrInjParam[bridgeIndex].tinrush2 = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "TEMPO DISCESA":
                    CurrInjParam[bridgeIndex].tslopedw = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "TEMPO DI APERTURA":
                    CurrInjParam[bridgeIndex].thold = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "TEMPO FINE PENDENZA CALO":
                    CurrInjParam[bridgeIndex].tslopeend = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "TEMPO CHIUSURA":
                    CurrInjParam[bridgeIndex].tstop = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "pendenza salita":
                    CurrInjParam[bridgeIndex].rcnfslopeup = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "tasso di caduta 1":
                    CurrInjParam[bridgeIndex].rcnfinrush1 = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "tasso di salita":
                    CurrInjParam[bridgeIndex].rcnfboost = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "tasso di caduta 2":
                    CurrInjParam[bridgeIndex].rcnfinrush2 = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "pendenza di discesa":
                    CurrInjParam[bridgeIndex].rcnfslopedw = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "tasso di apertura":
                    CurrInjParam[bridgeIndex].rcnfhold = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "pendenza di fine calo":
                    CurrInjParam[bridgeIndex].rcnfslopeend = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                case "tasso di chiusura":
                    CurrInjParam[bridgeIndex].rcnfstop = Convert.ToInt32(value);
                    bridge_param[bridgeIndex] += value.ToString() + ",";
                    break;
                // The Apertura, Chiusura and Densocal values are stored in the struct only and are
                // not added to the joined text.
                case "Apertura50":
                    CurrInjParam[bridgeIndex].cam1 = Convert.ToInt32(value);
                    break;
                case "Apertura25":
                    CurrInjParam[bridgeIndex].cam2 = Convert.ToInt32(value);
                    break;
                case "Apertura12":
                    CurrInjParam[bridgeIndex].cam3 = Convert.ToInt32(value);
                    break;
                case "Apertura75":
                    CurrInjParam[bridgeIndex].cam4 = Convert.ToInt32(value);
                    break;
                case "Chiusura25":
                    CurrInjParam[bridgeIndex].cam5 = Convert.ToInt32(value);
                    break;
                case "Chiusura12":
                    CurrInjParam[bridgeIndex].cam6 = Convert.ToInt32(value);
                    break;
                case "Densocal":
                    CurrInjParam[bridgeIndex].densoscv = Convert.ToInt32(value);
                    break;
                case "HighVoltage":
                    CurrInjParam[bridgeIndex].HighVoltage = Convert.ToInt32(value);
                    // HighVoltage is appended without a trailing comma, so when it is the last
                    // collected line the joined text has no trailing separator.
                    bridge_param[bridgeIndex] += value.ToString();
                    break;
            }
        }
    }

    /// <summary>
    /// Inizio funzione Private
    /// </summary>
    private static float ParseFloat(string text)
    {

        // A missing value parses as 0, which callers rely on when a key is present with no value.
        if (text == null)
        {
            text = "0.0";
        }
        // A fixed "." decimal separator makes parsing independent of the machine's culture
        // settings.
        System.Globalization.NumberFormatInfo format = new System.Globalization.NumberFormatInfo();
        format.NumberDecimalSeparator = ".";
        // A ';' in the file stands for the decimal point, because ',' already separates fields.
        // For example, "0;75" becomes "0.75" and parses to 0.75f. Text that is still not a number
        // throws FormatException.
        return Convert.ToSingle(text.Replace(char.Parse(";"), char.Parse(".")), format);
    }

    }
