using System.Collections.Generic;

/// <summary>
/// The program's table of string constants: the code reads each one by its id (GetString).
/// An id that is not in the table throws KeyNotFoundException.
/// </summary>
internal static class StringResources
{
    private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
    {
        { 517, "BD TX: " },
        { 536, " data: " },
        { 538, "BD connection error: " },
        { 547, "E1 EUI" }, // model
        { 582, "RRIW" }, // drive status answer = MotorController.MSG_BD_INFO
        { 587, "BD RX: " },
        { 605, "Motor drive disconnected" }, // BD_DISCONNECTION
        { 610, "BD disconnection error: " },
        { 704, "C15" }, // model
        { 715, "C10-C12" }, // model (no '/': the model goes into the acquisition file names)
        { 732, "N3" }, // model
        { 766, "PDE" }, // model
        { 771, "ItemReport.db4o" },
        { 777, "HeaderReport.db4o" },
        { 789, "-" }, // BitConverter separator
        { 791, "2000-01-01" },
        { 797, "{0:X2}" },
        { 818, "RSPE" }, // = MotorController.MSG_SETSPEED
        { 824, "RSTA" }, // = MotorController.MSG_START_MOTOR
        { 831, "RSTO" }, // = MotorController.MSG_STOP_MOTOR
        { 841, "date" }, // HTTP header
        { 844, "ddd, dd MMM yyyy HH:mm:ss 'GMT'" }, // RFC 1123
        { 878, "http://www.google.com" },
        { 903, "Motor drive: alarms to clear" }, // BD_ALARMS_TO_CLEAR
        { 905, "Motor drive: alarm stop" }, // BD_ALARM_STOP
        { 933, "Motor drive stopped" }, // BD_STOP
        { 962, "Motor drive: invalid speed" }, // BD_INVALID_SPEED
        { 999, "Motor drive: start not allowed" }, // BD_CONSENT_DENIED
        { 1088, "Identity" }, // collection
        { 1109, "SaveDataExpLicense error: " },
        { 1113, "SaveIdentity error: " },
        { 1290, "FindPressureTorqueRecordByFamily error: " },
        { 1299, "AddHistoryData error: " },
        { 1312, "SavePressureTorqueRecord error: " },
        { 1331, "NOT_FOUND" }, // family when no T3/T4 record
        { 1356, "SavePumpItems error: " },
        { 1380, "SaveInjectorItems error: " },
        { 1420, "Company name" }, // custom report defaults
        { 1434, "Address" },
        { 1447, "SaveCustomReport error: " },
        { 1499, "LoadZeroCable error: " },
        { 1515, "Notes" },
        { 1518, "LoadCustomReport error: " },
        { 1527, "SaveZeroCable error: " },
        { 4704, "Ошибка" },
        { 5137, "SI" }, // NECESSITA' ADATTAMENTO: yes
        { 5141, "Chiave non trovata per: " },
        { 5164, "Valori di riferimento T3/T4 non trovati" },
        { 5196, "Parametri successivi alla scadenza della licenza" },
        { 5253, "Errore" },
        { 5277, "TabFreeTest" }, // TabItem name
        { 5293, "Parameters\\" }, // BaseDirectory + Parameters\<maker>
        { 5305, "*.*" },
        { 5309, "Impossibile leggere la cartella dei parametri" },
        { 5318, "Selezione iniettore" },
        { 5333, "E3 EUI" }, // model with T3/T4 reference values
        { 5342, "Taratura" }, // test name fragment of the last calibration
        { 5349, "\\" }, // <maker>\<file>
        { 5351, "Ok" }, // = InjectorConfigLoader.LoadInjectorFiles
        { 5353, "TabAutoTest" }, // TabItem name
        { 5362, "Codice dispositivo non corrispondente" },
        { 5368, "Device code mismatch" }, // = InjectorConfigLoader.LoadInjectorFiles
        { 6282, ".ipc_mer/passquality/1_size.txt" }, // read by Chart
        { 6297, ".ipc_mer/passquality/3_size.txt" }, // read by Chart
        { 6333, "TCP client connected" },
        { 6340, "HH_mm_ss_fff" },
        { 6346, "DBM_3.1-DBH_3.1" }, // model (no '/': the model goes into the acquisition file names)
        { 6357, "_NOACK" },
        { 6381, "yyyyMMdd" },
        { 6387, "E3 EUP" }, // model
        { 6392, "E3 EUI" }, // model
        { 6436, "RPM value: " },
        { 6442, "Rpm" },
        { 6491, "Impostare la velocità del motore: " },
        { 6497, "Board message error: " },
        { 6527, "Motore avviato, velocità: " },
        { 6560, "ЭФ 2" }, // speed test (as MainWindow.IsMeasurementTest)
        { 6580, "CalculateFlowRate error: " },
        { 6595, "..\\..\\..\\BancoIPC600_Programma_BB\\Debug\\Res\\RPM" },
        { 6624, "BIP time not valid: " },
        { 6658, "Failed" }, // coloured red by the result list
        { 6671, "Passed" }, // coloured green by the result list
        { 6675, "ЭФ 3" }, // BIP test
        { 6679, "BIP result: " },
        { 6681, "Pressure result: " },
        { 6691, "Done" },
        { 6700, "PreInjection" }, // record 0 is PreInjectionCoil1
        { 6708, "ЭФ 7" }, // pressure test
        { 6714, "PreInjection executed" },
        { 6724, " Failed" },
        { 6728, "DELPHI" },
        { 6734, " Passed" },
        { 6739, " : no measurement" },
        { 6746, "Flow result: " },
        { 6752, "Falso Giri 2" }, // test descriptions, as MainWindow.ProcessMeasurements
        { 6759, "Flow 1" },
        { 6762, "Falso Giri 1" },
        { 6768, "Flow Nominale" },
        { 6774, ": " },
        { 6779, "Flow Coppia nominale" },
        { 6809, "Zero cavo salvato" },
        { 6843, "Resistenza bobina fuori tolleranza" },
        { 6848, "T4 NCV" },
        { 6871, "T3 SCV" },
        { 6873, "T3 NCV" },
        { 6878, "T4 SCV" },
        { 6881, "UpdateAutoTestMeasurements error: " },
        { 6893, "ЭФ 2" }, // speed test
        { 6926, "High pressure alarm" },
        { 6935, "Strokes: " },
        { 6960, "SOLENOID 500V" }, // two-coil category
        { 6968, "500V" }, // categories that need the injector door
        { 6972, "Resistance received" },
        { 6977, "Caterpillar" },
        { 6984, "Delphi" },
        { 6997, "Siemens" },
        { 7005, "Detroit" },
        { 7011, "Unknown board answer: " },
        { 7026, "Bosch" },
        { 7041, "AutoTest aborted: " },
        { 7052, "Test automatico interrotto" },
        { 7085, "AutoTest error: " },
        { 7102, "Errore nel test automatico" },
        { 7114, "UEI door open" },
        { 7123, "Injector door open" },
        // board answers: 3 letters of the command without its verb (GET_/READ_/RL_/REQ_), a space, the fields
        { 7137, "FWR" }, // answer to GET_FW_REV
        { 7141, "FPG" }, // answer to GET_FPGA_REV
        { 7147, "." },
        { 7149, "E3C" }, // answer to REQ_E3_CODE
        { 7153, "SER" }, // answer to READ_SERIAL (cyclic)
        { 7157, "New code: " },
        { 7161, "SNR" }, // no command yields it (READ_SERIAL feeds 7153)
        { 7165, "STA" }, // answer to RL_STATUS (cyclic)
        { 7176, "LoadSmoothedData: file not found" },
        { 7187, "LoadSmoothedDataWithWindow: file not found" },
        { 7215, "ProcessorId" },
        { 7226, " " },
        { 7228, "{0}(.*?){1}" },
        { 7235, "Gain2" },
        { 7238, "http://www.example.com/ipc600/version.xml" },
        { 7244, "Gain1" }, // as InrushAnalyzer passes it
        { 7287, "Scan" },
        { 7290, "Datain" }, // as InrushAnalyzer passes it
        { 7294, "SyncDataIn" },
        { 7305, "time-a-g.nist.gov" },
        { 7323, "time-b-g.nist.gov" },
        { 7335, "time.nist.gov" },
        { 7340, "2000-01-01" },
        { 7361, "SELECT ProcessorId FROM Win32_Processor" },
        { 7375, "0" }, // NIST health: healthy
        { 7407, "time-c-g.nist.gov" },
        { 7409, "time-d-g.nist.gov" },
        { 7554, "value" },
        { 7562, "version" },
        { 7569, "http://www.google.com" },
        { 7577, "Нет подключения к Интернету" },
        { 7605, "application" },
        { 7610, "update" },
        { 7699, "keys.dat" }, // beside the program
        { 7707, "FAMILY_A" },
        { 7709, "FAMILY_B" },
        { 7710, "FAMILY_C" },
        { 7742, "TEST_FAMILY_2" },
        { 7806, "E3 EUI" }, // model with T3/T4 reference values
        { 7892, "TEST_FAMILY_1" },
        { 8963, "\\Piloting\\" }, // CurrentDirectory + \Piloting\<file>
        { 8971, "BIP" }, // = Injectors.TEST_BIP
        { 8975, "SOLENOID 80V" }, // single-coil category
        { 8988, "SOLENOID 48V" }, // category with piezo devices
        { 8997, "UPDATE_STROKE manage_data_fromMBB=" },
        { 9013, " stop_enabled=" },
        { 9015, "ЭФ 3" }, // BIP test
        { 9058, "SOLENOID 500V" }, // two-coil category
        { 9068, "PIEZO" }, // TIPO PRODUTTORE
        { 9163, "SOLENOID 500V" }, // two-coil category
        { 9171, "Velocità raggiunta, misura in corso" },
        { 9177, "DELPHI" }, // DENOMINAZIONE VENDITORE
        { 9183, "BIP" }, // = Injectors.TEST_BIP
        { 9387, "Linearity 3: {0}" },
        { 10247, "Point 5 linearity: {0}" },
        { 10278, "Point 5 repeatability: {0}" },
        { 10321, "Point 5 reference volume: {0}" },
        { 10365, "Point 5 pulses: {0}" },
        { 10370, "Point 4 reference volume: {0}" },
        { 10401, "Point 4 pulses: {0}" },
        { 10432, "Point 5 accuracy: {0}" },
        { 10466, "Point 4 deviation: {0}" },
        { 10497, "Speed (rpm): {0}" },
        { 10539, "Regulator: {0}" },
        { 10556, "Rotation: {0}" },
        { 10568, "Temperature (C): {0}" },
        { 10591, "Feed pressure (bar): {0}" },
        { 10601, "Angle (deg): {0}" },
        { 10641, " " },
        { 10643, "Batch: {0}" },
        { 10672, "Point 5 deviation: {0}" },
        { 10692, "Pressure control: {0}" },
        { 10725, "Work order: {0}" },
        { 10739, "Equipment: {0}" },
        { 10768, "Delivery 1 tolerance: {0}" },
        { 10809, "Delivery 1 nominal: {0}" },
        { 10831, "Delivery 1 dispersion (%): {0}" },
        { 10901, "Transfer pressure (bar): {0}" },
        { 10929, "Return flow: {0}" },
        { 10957, "Delivery 1: {0}" },
        { 11056, "Delivery 2 dispersion (%): {0}" },
        { 11087, "Linearity 2: {0}" },
        { 11107, "Linearity 1: {0}" },
        { 11198, "Delivery 2: {0}" },
        { 11205, "Delivery 2 tolerance: {0}" },
        { 11242, "Delivery 2 nominal: {0}" },
        { 11273, "Opening pressure: n/a" },
        { 11289, "Opening pressure (bar): {0}" },
        { 11303, "Injector type: {0}" },
        { 11340, "Leakage: n/a" },
        { 11345, "Leakage: {0}" },
        { 11368, "Needle lift: n/a" },
        { 11387, "Needle lift (mm): {0}" },
        { 11457, " " },
        { 11459, "Batch: {0}" },
        { 11477, "Work order: {0}" },
        { 11529, "Point 1 linearity: {0}" },
        { 11564, "Point 1 repeatability: {0}" },
        { 11595, "Point 1 reference volume: {0}" },
        { 11606, "Point 1 deviation: {0}" },
        { 11627, "Point 1 pulses: {0}" },
        { 11655, "Response time: {0}" },
        { 11685, "Spray angle: n/a" },
        { 11701, "Spray angle (deg): {0}" },
        { 11722, "Point 1 accuracy: {0}" },
        { 11755, "Backward position: {0}" },
        { 11771, "Forward position: {0}" },
        { 11776, "Point 2 reference volume: {0}" },
        { 11820, "Point 2 pulses: {0}" },
        { 11840, "Point 3 accuracy: {0}" },
        { 11875, "Point 2 deviation: {0}" },
        { 11955, "Point 2 accuracy: {0}" },
        { 12009, "Point 2 repeatability: {0}" },
        { 12022, "Point 2 linearity: {0}" },
        { 12041, "Point 4 accuracy: {0}" },
        { 12076, "Point 3 deviation: {0}" },
        { 12106, "Point 4 linearity: {0}" },
        { 12140, "Point 4 repeatability: {0}" },
        { 12175, "Point 3 linearity: {0}" },
        { 12194, "Point 3 repeatability: {0}" },
        { 12225, "Point 3 reference volume: {0}" },
        { 12257, "Point 3 pulses: {0}" },
        { 12298, "prv_key.xml" }, // beside the program
        { 12424, "SerialNumber" },
        { 12458, "SELECT SerialNumber FROM Win32_BaseBoard" },
    };

    public static string GetString(int id)
    {
        return Strings[id];
    }
}
