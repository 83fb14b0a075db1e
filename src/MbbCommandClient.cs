/*
 * Builds text commands for a board reached over Ethernet and queues them on one shared
 * Communication connection. Replies and link status go to the form thread as ThMessage items. Each
 * command is a name taken from sintaxCmd by CommandCode index, with its parameters appended with
 * no separator. Connect must run before anything else that uses the connection, and it registers
 * READ_SERIAL and RL_STATUS as cyclic commands. The user command methods send at once, while the
 * Send, Update and Set methods only fill the static local_sequence list, which SendSequence then
 * transmits one command at a time.
 */
using Connections;
using Ipc600;
using System;
using System.Collections.Generic;
using System.Windows;

class MbbCommandClient : CommunicationMember
{
    /// <summary>
    /// Enum values double as indices into sintaxCmd; START_ANGLE = 9 skips indices 6 to 8, so it
    /// and every later member match array positions 9 to 33.
    /// </summary>
    private enum CommandCode
    {
        INJ_DRIVE,
        REL_LS2,
        FUNC_MODE,
        PARAM_BR1,
        PARAM_BR2,
        WRITE_REG,
        START_ANGLE = 9,
        POWER_OUT,
        SELECT_ACQ_CH,
        ENABLE_ACQ_BUF,
        GET_FW_REV,
        READ_SERIAL,
        ZERO_ENCODER,
        RL_STATUS,
        HI_VOLT_OFF,
        GET_FPGA_REV,
        RESTORE,
        SET_REF_HIPRESSURE,
        ACQ_LOADCELL,
        START_BUF_ACQ,
        STOP_BUF_ACQ,
        RES_SERIE_BIP,
        ACQ_BIP,
        START_READ_KEY,
        STOP_READ_KEY,
        SET_ENC_VALUE,
        STORE_END_VALUE,
        RESET_HIGH_PRESS,
        SEND_E3_DATA,
        REQ_E3_CODE,
        REQ_MEAS_RES
    }

    /// <summary>
    /// Command names looked up by CommandCode value; indices 6 to 8 have no CommandCode member.
    /// Parameters are concatenated straight onto these names, so the strings here must keep their
    /// positions.
    /// </summary>
    private string[] sintaxCmd =
    {
        "INJ_DRIVE",            //0
        "REL_LS2",              //1
        "FUNCTION_MODE",        //2
        "PARAMETERS BANK 1",    //3
        "PARAMETERS BANK 2",    //4
        "ABS_MOVE",             //5
        "",                     //6
        "ENCODER WRITE",        //7
        "",                     //8
        "START_ANGLE",          //9
        "POWER_OUT",            //10
        "SELECT_ACQ_CH",        //11
        "ENABLE_ACQ_BUF",       //12
        "GET_FW_REV",           //13
        "READ_SERIAL",          //14
        "ZERO_ENCODER",         //15
        "RL_STATUS",            //16
        "HI_VOLT_OFF",          //17
        "GET_FPGA_REV",         //18
        "RESTORE",              //19
        "SET_REF_HIPRESSURE",   //20
        "ACQ_LOADCELL",         //21
        "START_BUF_ACQ",        //22
        "STOP_BUF_ACQ",         //23
        "RES_SERIE_BIP",        //24
        "ACQ_BIP ",             //25
        "START_READ_KEY",       //26
        "STOP_READ_KEY",        //27
        "SET_ENC_VALUE",        //28
        "STORE_END_VALUE",   //29
        "RESET_HIGH_PRESS",     //30
        "SEND_E3_DATA",         //31
        "REQ_E3_CODE",          //32
        "REQ_MEAS_RES"          //33
    };

    /// <summary>
    /// Parameter codes appended after a command name; being strings, they put their digits directly
    /// into the command text, e.g. FUNC_MODE + MODE_IPC + DUMMY_PARAM gives "FUNCTION_MODE20".
    /// </summary>
    private string MODE_TEC = "1";
    private string MODE_IPC = "2";
    private string MODE_BIP = "3";

    private string NUMSTK = "14";
    private string TIMEINJ = "16";

    /// <summary>
    /// Register codes are joined to their values with no delimiter, e.g. THOLD_BR1 with a tHold of
    /// 250 appends "1250" to the WRITE_REG name.
    /// </summary>
    private string CFG_BR = "17";
    private string TINRUSH2_BR1 = "18";
    private string TINRUSH2_BR2 = "0";
    private string THOLD_BR1 = "1";
    private string THOLD_BR2 = "29";

    private string INJ1_MAGN = "2";
    private string INJ1_INJ4_MAGN = "26";
    private string INJ4_PIEZO = "9";

    private string OSCILLOSCOPE_MODE = "15";
    private string ANALOG_INP1 = "9";

    private string ACTIVE = "2";
    private string DEACTIVE = "1";
    private string STANDARD_RATE = "0";

    private string POS1_BIP = "2";
    private string DUMMY_PARAM = "0";

    private string INSERT = "1";
    private string REMOVED = "2";

    #region TCP_VARIABLE_IPC600

    /// <summary>
    /// Static, so every instance shares it, and constructing any instance replaces it with a new
    /// empty list; the builder methods fill it and SendSequence transmits it.
    /// </summary>
    private static List<String> local_sequence;
    private static String MBB2008_ipaddr;
    private static String MBB2008_port;
    /// <summary>
    /// Created by Connect and null until then, so Disconnect, ONE_SHOT_CMD and the storing branch
    /// of AnswerReady throw NullReferenceException if called earlier.
    /// </summary>
    private static Communication MBB2008Conn;

    /// <summary>
    /// Raised by SendBipParams and by RequestTestSetup for SCV or NCV tests, lowered by
    /// SetRelayState; static like the connection.
    /// </summary>
    public static bool AwaitingReply
    {
        get; set;
    }

    #endregion TCP_VARIABLE_IPC600

    public MbbCommandClient() : base()
    {
        local_sequence = new List<string>();
    }

    /// <summary>
    /// Address and port go into static fields, so the last constructed instance decides where
    /// Connect goes; the port is parsed only when Connect runs.
    /// </summary>
    public MbbCommandClient(String ip, String port) : this()
    {
        MBB2008_ipaddr = ip;
        MBB2008_port = port;
    }

    public void Connect()
    {
        // int.Parse throws if the stored port is null or not a whole number, before any connection
        // object is created.
        MBB2008Conn = new Connections.Ethernet_Communication(MBB2008_ipaddr, int.Parse(MBB2008_port));

        // Subscribed before Connect so status changes raised while connecting reach
        // Conn_StatusChanged.
        MBB2008Conn.StatusChanged += Conn_StatusChanged;

        MBB2008Conn.Connect();

        START_SEQUENZE_ITALY_COMM();
    }

    public void Disconnect()
    {
        MBB2008Conn.Disconnect();
    }

    private void START_SEQUENZE_ITALY_COMM()
    {
        MBB2008Conn.ClearCyclicalBuffer();
        // Cyclic commands are registered as bare names with no parameters, unlike the one-shot
        // READ_SERIAL in InitializeBoard, which appends DUMMY_PARAM.
        MBB2008Conn.SetCyclicalCommand("READ_SERIAL", this);
        MBB2008Conn.SetCyclicalCommand("RL_STATUS", this);
    }

    /// <summary>
    /// Last known link status text; a status not listed in the switch leaves it unchanged, so the
    /// message repeats the previous text, or null if no listed status has arrived yet.
    /// </summary>
    private static string lan_status;
    private void Conn_StatusChanged(object sender, StatusChandedEventArgs e)
    {
        ConnectionStatus status = e.NewStatus;
        switch (status)
        {
            case ConnectionStatus.IDLE:
                lan_status = "IDLE";
                break;
            case ConnectionStatus.CONNECTION_OK:
                lan_status = "CONNECTION_OK";
                break;
            case ConnectionStatus.TRANSMISSION_ERROR:
                lan_status = "TRANSMISSION_ERROR";
                break;
            case ConnectionStatus.RECEIVE_ERROR:
                lan_status = "RECEIVE_ERROR";
                break;
            case ConnectionStatus.CHECKSUM_ERROR:
                lan_status = "CHECKSUM_ERROR";
                break;
            default:
                break;
        }

        // A message is queued for THREAD_FORM1 on every status event, including unlisted ones.
        ThMessage tm = new ThMessage();
        tm.id_message = (int)IdThMessage.STATUS_LAN_CHANGED;
        tm.message = lan_status;
        new MessageQueues().EnqueueMessage(tm, (int)ThName.THREAD_FORM1);
    }

    #region COMMUNICATION_COMMAND_TCP

    /// <summary>
    /// Only CONNECTION_OK replies are stored and forwarded; for any other status nothing happens.
    /// </summary>
    public void AnswerReady(ConnectionStatus st, byte Num, string s)
    {
        switch (st)
        {
            case ConnectionStatus.IDLE:
                break;
            case ConnectionStatus.CONNECTION_OK:

                // Replies longer than three characters that do not start with "*" go to cyclic
                // slot Num. Anything else, such as "*ABCD" or the two-character "OK", goes to
                // one-shot slot Num modulo MAX_ONESHOT_BUFFER, so a Num beyond the buffer size
                // wraps around. A null s throws here.
                if (s.Length > 3 && s.Substring(0, 1) != "*")
                {
                    // The cyclic slot is indexed by Num without wrapping, so Num must lie within
                    // dati_comando_ciclico.
                    MBB2008Conn.dati_comando_ciclico[Num].rx = s;
                    MBB2008Conn.dati_comando_ciclico[Num].evaso = (true);
                }
                else
                {
                    MBB2008Conn.dati_comando_oneshot[Num % Communication.MAX_ONESHOT_BUFFER].rx = s;
                    MBB2008Conn.dati_comando_oneshot[Num % Communication.MAX_ONESHOT_BUFFER].evaso = (true);
                }

                // Every accepted reply is forwarded to THREAD_FORM1, whichever slot stored it.
                ThMessage tm = new ThMessage();
                tm.id_message = (int)IdThMessage.MSG_FROM_MBB;
                tm.message = s;
                new MessageQueues().EnqueueMessage(tm, (int)ThName.THREAD_FORM1);

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Comando da inviare una sola volta.
    /// </summary>
    /// <param name="CMD"></param>
    private void ONE_SHOT_CMD(string CMD)
    {
        // Removes the literal text "%0D%0A", not real CR/LF characters, before queuing the command
        // and logging it.
        string cmd = CMD.Replace("%0D%0A", "");
        MBB2008Conn.SetOnRequestCommand(cmd, this);
        DEBUG(cmd);
    }

    private void DEBUG(string function)
    {
        log4net.ILog log = log4net.LogManager.GetLogger("IPC600_LOG");
        log.Info("[IPC600_CMD : " + function);
    }

    #endregion COMMUNICATION_COMMAND_TCP

    #region USER_COMMAND_TCP

    public void SendMeasurement(double fp1, double fp2, double st3, double st4, double mt3, double mt4)
    {
        string cmd = "";

        // Values go out as fp1;0;fp2;15;mt3;0;mt4;st3;0;st4, so mt3 and mt4 come before st3 and
        // st4 despite the parameter order. double.ToString follows the current culture, so 1.5
        // becomes "1,5" where the comma is the decimal separator.
        cmd = fp1.ToString() + ";0;" + fp2.ToString() + ";15;" +
            mt3.ToString() + ";0;" + mt4.ToString() + ";" + st3.ToString() + ";0;" + st4.ToString();

        ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.SEND_E3_DATA] + cmd);
        // REQ_E3_CODE is queued right after the data, so it follows the data in the one-shot
        // queue.
        ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.REQ_E3_CODE]);
    }

    public void ResetHighPressure() { ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.RESET_HIGH_PRESS]); }

    public void StartReadKey() { ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.START_READ_KEY]); }

    public void StopReadKey() { ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.STOP_READ_KEY]); }

    /// <summary>
    /// Sends at once rather than through local_sequence, so any sequence already built stays
    /// untouched.
    /// </summary>
    public void InitializeBoard()
    {
        ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.GET_FW_REV] + DUMMY_PARAM);
        ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.GET_FPGA_REV] + DUMMY_PARAM);
        ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.READ_SERIAL] + DUMMY_PARAM);
        ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.SET_REF_HIPRESSURE]);
        ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.START_ANGLE] + "0;0;15;0;0");
    }

    public void ZeroEncoder() { ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.ZERO_ENCODER] + DUMMY_PARAM); }

    /// <summary>
    /// valore is appended as given, and STORE_END_VALUE is always queued right after it.
    /// </summary>
    public void SetEncoderValue(string valore) { ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.SET_ENC_VALUE] + valore); ONE_SHOT_CMD(sintaxCmd[(int)CommandCode.STORE_END_VALUE]); }

    #endregion USER_COMMAND_TCP

    #region SET_PROG_TCP

    /// <summary>
    /// Builds the single-bank sequence without sending it; SendSequence transmits it. The previous
    /// sequence is discarded first.
    /// </summary>
    public void SendInjectionParams(bool normalMode, bool doubleMode, String srcMode, UInt16 numInj, float IpcOutputVoltage, int tInRush, int tHold, bool EE)
    {
        local_sequence.Clear();
        local_sequence.Add(sintaxCmd[(int)CommandCode.FUNC_MODE] + MODE_IPC + DUMMY_PARAM); //priorità 0

        local_sequence.Add(sintaxCmd[(int)CommandCode.PARAM_BR1] + srcMode);
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + NUMSTK + numInj.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + CFG_BR + INJ1_MAGN);
        // A voltage of 12.5 gives START_ANGLE12.5;0;15;0;0; where the point is the decimal
        // separator.
        local_sequence.Add(sintaxCmd[(int)CommandCode.START_ANGLE] + IpcOutputVoltage.ToString() + ";0;15;0;0;");
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + TINRUSH2_BR1 + tInRush.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + THOLD_BR1 + tHold.ToString());

        // Drive activation is added last, so it follows every parameter write in the sent order.
        if (EE)
            local_sequence.Add(sintaxCmd[(int)CommandCode.INJ_DRIVE] + ACTIVE + DUMMY_PARAM);
    }

    /// <summary>
    /// Replaces the sequence with only the per-injection values, leaving out function mode, bank
    /// source and bank configuration; its START_ANGLE has 1 in the second field where
    /// SendInjectionParams has 0.
    /// </summary>
    public void UpdateInjectionParams(UInt16 numInj, float IpcOutputVoltage, int tInRush, int tHold)
    {
        local_sequence.Clear();
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + NUMSTK + numInj.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.START_ANGLE] + IpcOutputVoltage.ToString() + ";1;15;0;0;");
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + TINRUSH2_BR1 + tInRush.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + THOLD_BR1 + tHold.ToString());
    }

    /// <summary>
    /// Two-bank variant: both bank sources and both inrush and hold pairs are written, and
    /// START_ANGLE carries both voltages, e.g. 12 and 30 give START_ANGLE12;1;15;30.
    /// </summary>
    public void SendFullInjectionParams(bool normalMode, bool doubleMode, String srcMode, String secondMode, UInt16 numInj, float IpcOutputVoltage_1,
        float IpcOutputVoltage_2, int tInRush_1, int tHold_1, int tInRush_2, int tHold_2, bool EE)
    {
        local_sequence.Clear();

        local_sequence.Add(sintaxCmd[(int)CommandCode.FUNC_MODE] + MODE_IPC + DUMMY_PARAM); //priorità 0
        local_sequence.Add(sintaxCmd[(int)CommandCode.PARAM_BR1] + srcMode);
        local_sequence.Add(sintaxCmd[(int)CommandCode.PARAM_BR2] + secondMode);
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + NUMSTK + numInj.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + CFG_BR + INJ1_INJ4_MAGN);
        local_sequence.Add(sintaxCmd[(int)CommandCode.START_ANGLE] + IpcOutputVoltage_1.ToString() + ";1;15;" + IpcOutputVoltage_2.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + TINRUSH2_BR1 + tInRush_1.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + THOLD_BR1 + tHold_1.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + TINRUSH2_BR2 + tInRush_2.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + THOLD_BR2 + tHold_2.ToString());

        if (EE)
            local_sequence.Add(sintaxCmd[(int)CommandCode.INJ_DRIVE] + ACTIVE + DUMMY_PARAM);
    }

    /// <summary>
    /// Same value writes as SendFullInjectionParams, without function mode, bank sources, bank
    /// configuration or drive activation.
    /// </summary>
    public void UpdateFullInjectionParams(String srcMode, String secondMode, UInt16 numInj, float IpcOutputVoltage_1, float IpcOutputVoltage_2,
        int tInRush_1, int tHold_1, int tInRush_2, int tHold_2)
    {
        local_sequence.Clear();

        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + NUMSTK + numInj.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.START_ANGLE] + IpcOutputVoltage_1.ToString() + ";1;15;" + IpcOutputVoltage_2.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + TINRUSH2_BR1 + tInRush_1.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + THOLD_BR1 + tHold_1.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + TINRUSH2_BR2 + tInRush_2.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + THOLD_BR2 + tHold_2.ToString());
    }

    /// <summary>
    /// Piezo variant: RL_STATUS with INSERT follows function mode, the source goes to bank 2, only
    /// a bank 2 hold time is written, and START_ANGLE puts "1;" before the voltage.
    /// </summary>
    public void SendPiezoParams(bool normalMode, bool doubleMode, String srcMode, UInt16 numInj, float IpcOutputVoltage,
        int tHold, bool EE)
    {
        local_sequence.Clear();

        local_sequence.Add(sintaxCmd[(int)CommandCode.FUNC_MODE] + MODE_IPC + DUMMY_PARAM); //priorità 0
        local_sequence.Add(sintaxCmd[(int)CommandCode.RL_STATUS] + INSERT);
        local_sequence.Add(sintaxCmd[(int)CommandCode.PARAM_BR2] + srcMode);
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + NUMSTK + numInj.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + CFG_BR + INJ4_PIEZO);
        local_sequence.Add(sintaxCmd[(int)CommandCode.START_ANGLE] + "1;" + IpcOutputVoltage.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + THOLD_BR2 + tHold.ToString());

        if (EE)
            local_sequence.Add(sintaxCmd[(int)CommandCode.INJ_DRIVE] + ACTIVE + DUMMY_PARAM);
    }

    /// <summary>
    /// Rebuilds only count, voltage and bank 2 hold; the START_ANGLE layout here, "0;;;0;1;15;"
    /// then the voltage, differs from SendPiezoParams.
    /// </summary>
    public void UpdatePiezoParams(String srcMode, UInt16 numInj, float IpcOutputVoltage, int tHold)
    {
        local_sequence.Clear();

        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + NUMSTK + numInj.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.START_ANGLE] + "0;;;0;1;15;" + IpcOutputVoltage.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + THOLD_BR2 + tHold.ToString());
    }

    /// <summary>
    /// Acquisition is selected and buffering started before the parameters are written. Unlike the
    /// injection builders, it logs and raises AwaitingReply while building, before anything is
    /// sent.
    /// </summary>
    public void SendBipParams(string srcMode, UInt16 numInj, float bip_Vout, bool EE)
    {
        local_sequence.Clear();

        local_sequence.Add(sintaxCmd[(int)CommandCode.FUNC_MODE] + MODE_BIP + DUMMY_PARAM);
        local_sequence.Add(sintaxCmd[(int)CommandCode.ACQ_BIP]);
        local_sequence.Add(sintaxCmd[(int)CommandCode.START_BUF_ACQ]);
        local_sequence.Add(sintaxCmd[(int)CommandCode.PARAM_BR1] + srcMode);
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + NUMSTK + numInj.ToString());
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + TIMEINJ + STANDARD_RATE);
        local_sequence.Add(sintaxCmd[(int)CommandCode.WRITE_REG] + CFG_BR + POS1_BIP);
        if (EE)
            local_sequence.Add(sintaxCmd[(int)CommandCode.INJ_DRIVE] + ACTIVE + DUMMY_PARAM);

        DEBUG("PROG_INJ_BIP");
        AwaitingReply = true;
    }

    /// <summary>
    /// Starts a fresh sequence with drive activation, then looks up the test named by
    /// MainWindow.current_test. Only names containing the SCV or NCV command text get the load-cell
    /// steps and raise AwaitingReply; other tests leave AwaitingReply as it was.
    /// </summary>
    public void RequestTestSetup()
    {
        local_sequence.Clear();
        local_sequence.Add(sintaxCmd[(int)CommandCode.INJ_DRIVE] + ACTIVE + DUMMY_PARAM);

        InjectorConfigLoader.TestRecord seq_name = InjectorConfigLoader.GetTestRecord(MainWindow.current_test);

        if (seq_name.Name.Contains(Logic.SCV_st.SCV_COMAND) || seq_name.Name.Contains(Logic.NCV_st.NCV_COMAND))
        {
            AddHighPressureSetup();
            DEBUG("SET_RAMP_SCOPE");
            AwaitingReply = true;
        }
    }

    /// <summary>
    /// Appends without clearing, so it extends whatever sequence is already built.
    /// </summary>
    public void AddHighPressureSetup()
    {
        local_sequence.Add(sintaxCmd[(int)CommandCode.ACQ_LOADCELL]);
        local_sequence.Add(sintaxCmd[(int)CommandCode.START_BUF_ACQ]);
    }

    /// <summary>
    /// Like AddHighPressureSetup but selects ACQ_BIP; it also appends without clearing.
    /// </summary>
    public void AddLowPressureSetup()
    {
        local_sequence.Add(sintaxCmd[(int)CommandCode.ACQ_BIP]);
        local_sequence.Add(sintaxCmd[(int)CommandCode.START_BUF_ACQ]);
    }

    /// <summary>
    /// Drive deactivation comes first, HI_VOLT_OFF only when START is true, then the buffer stop,
    /// and RL_STATUS with REMOVED last. AwaitingReply is cleared while building, not when the
    /// sequence is sent.
    /// </summary>
    public void SetRelayState(bool START, bool zeroEnc)
    {
        local_sequence.Clear();

        local_sequence.Add(sintaxCmd[(int)CommandCode.INJ_DRIVE] + DEACTIVE + DUMMY_PARAM);

        if (START)
            local_sequence.Add(sintaxCmd[(int)CommandCode.HI_VOLT_OFF] + DUMMY_PARAM);

        local_sequence.Add(sintaxCmd[(int)CommandCode.STOP_BUF_ACQ]);

        DEBUG("START_STOP_BIP_ACQ");

        AwaitingReply = false;

        local_sequence.Add(sintaxCmd[(int)CommandCode.RL_STATUS] + REMOVED);
    }

    /// <summary>
    /// Leaves a sequence holding only drive deactivation.
    /// </summary>
    public void ResetSequence()
    {
        local_sequence.Clear();
        local_sequence.Add(sintaxCmd[(int)CommandCode.INJ_DRIVE] + DEACTIVE + DUMMY_PARAM);
    }

    /// <summary>
    /// The byte is appended in decimal, e.g. 3 gives REQ_MEAS_RES3.
    /// </summary>
    public void RequestResistanceMeasure(byte a)
    {
        local_sequence.Clear();
        local_sequence.Add(sintaxCmd[(int)CommandCode.REQ_MEAS_RES] + a.ToString());
    }

    /// <summary>
    /// Returns the shared list itself, not a copy, so changes made by the caller alter what
    /// SendSequence transmits.
    /// </summary>
    public List<string> GetSequence()
    {
        return local_sequence;
    }

    /// <summary>
    /// Queues each entry in list order. The list is kept, so a second call sends it again, and an
    /// empty list sends nothing.
    /// </summary>
    public void SendSequence()
    {
        foreach (string item in local_sequence)
        {
            ONE_SHOT_CMD(item);
        }
    }

    #endregion SET_PROG_TCP
}
