/*
 * Runs an injector test bench. StartTheadInjectors starts a worker thread that takes ThMessage
 * items from a per-thread MessageQueues queue. For each message id the worker builds injection
 * commands through MbbCommandClient, sends them, and updates its phase flags: listen,
 * stop_enabled, rpm_phase and both_coils. tx_data_injector chooses a command set from the
 * configured injector category, uses CalcCommandCoilInj to split coil opening time into inrush and
 * hold parts, and refreshes the static angle returned by GetCurrentInjectionAngle. RPM and
 * pressure messages then decide when a test setup is requested and when relays switch and a
 * follow-up message is posted. A DispatcherTimer counts ticks on the application dispatcher and
 * can run timer_Completed after a countdown, and the static flag manage_data_fromMBB is written
 * from both threads.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using static InjectorConfigLoader;

namespace Ipc600
{
    /// <summary>
    /// Thread, timer and countdown fields belong to one instance, while the run flag, data flag,
    /// angle, current coil and last test settings are static and shared by every instance.
    /// </summary>
    public class Injectors
    {
        const string TEST_BIP = "BIP";
        ThreadStart ts;
        Thread thread;
        /// <summary>
        /// Loop condition for CycleThread; it is set before the thread starts and cleared only by
        /// the message whose id equals resource integer 267.
        /// </summary>
        static bool run_th = false;
        /// <summary>
        /// Written from the worker thread and from timer_Completed on the dispatcher thread; RPM
        /// counting and pressure handling in CycleThread act only while it is true.
        /// </summary>
        static bool manage_data_fromMBB = false; //abilita ad inviare dati dalla MBB al PC 

        private enum BipCommand : int
        {
            SEND_STOP_BIP = 1
        }
        /// <summary>
        /// Static so GetCurrentInjectionAngle can return it without an instance.
        /// </summary>
        static float injection_angle;

        /// <summary>
        /// Set by message offsets 6 and 7 in CycleThread and compared there to decide whether a
        /// second resistance measurement follows.
        /// </summary>
        public static byte current_coil { get; set; }

        /// <summary>
        /// Result of CalcCommandCoilInj: how the opening time left after the fixed phases is split
        /// between inrush2 and hold.
        /// </summary>
        public struct CMD_COIL_INJ
        {
            public int t_inrush2;
            public int t_hold;
        }

        /// <summary>
        /// Test settings carried as the payload of setup messages and passed by value into
        /// tx_data_injector; this class reads only stroke, meas_stroke, motor_speed, both open
        /// times, both angles, direct, backflow, meas_enable, testname and Bip_PulseFileName.
        /// </summary>
        public struct INJ_PIL_DATA
        {
            public string testname;
            public int stroke;
            public int meas_stroke;
            public int motor_speed;
            public int open_time_coil1;
            public Decimal angle;
            public int open_time_coil2;
            public Decimal angle2;
            public bool direct;
            public bool backflow;
            public bool meas_enable;
            public float minFlow;
            public float maxFlow;
            public float nominalFlow;
            public string Bip_PulseFileName;
            public int Bip_StrokesNumber;
            public int COIL1_MaxOpeningTime;
            public float COIL1_MaxResistance;
            public float COIL1_MinResistance;
            public int COIL2_MaxOpeningTime;
            public float COIL2_MaxResistance;
            public float COIL2_MinResistance;
            public int MaxBip;
            public int MinBip;
            public int Bip_Correction;
            public int NCV_MaxT3;
            public int NCV_MaxT4;
            public int NCV_MinT3;
            public int NCV_MinT4;
            public int NCV_PressureThreshold;
            public int SCV_MaxT3;
            public int SCV_MaxT4;
            public int SCV_MinT3;
            public int SCV_MinT4;
            public int SCV_PressureThreshold;
            public int MinPressure;
            public int MaxPressure;
            public string Description;
            public bool show_graph;
        }
        /// <summary>
        /// Copy of the settings from the last message at offset 5, stored whatever tx_data_injector
        /// returns.
        /// </summary>
        public static INJ_PIL_DATA current_inj_pil_data;

        /// <summary>
        /// Opening time last passed to UpdateInjectionAngle; RPM messages reuse it so the angle
        /// follows the measured speed.
        /// </summary>
        int current_open_time = 0;
        DispatcherTimer dispatcherTimer;
        int timer_inj_count;
        /// <summary>
        /// Remaining countdown; startTimerDispatcher arms it only while it is zero.
        /// </summary>
        int timer_match;
        /// <summary>
        /// Action code stored with the countdown; timer_Completed runs only if it equals resource
        /// integer 1 when the countdown reaches zero.
        /// </summary>
        int exec_action;
        /// <summary>
        /// Counts RPM readings inside the speed window since the last reset by a setup message at
        /// offset 4 or 5.
        /// </summary>
        int count_match_rpm;
        const int NUMBER_OF_MATCH = 10;
        public Injectors()
        {
        }
        /// <summary>
        /// Avvia il timer dei iniettori e il thread dei stessi
        /// </summary>
        public void StartTheadInjectors()
        {
            // Set before Start so the loop in CycleThread sees true on its first check.
            run_th = true;
            ts = new ThreadStart(CycleThread);
            thread = new Thread(ts);
            thread.Start();
            // Bound to Application.Current.Dispatcher, so ticks and timer_Completed run on the UI
            // thread and not on CycleThread; Application.Current must exist when this is called.
            dispatcherTimer = new DispatcherTimer(DispatcherPriority.Background, Application.Current.Dispatcher);
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // DispatcherTimer at Background priority does not guarantee a tick every millisecond,
            // so timer_inj_count counts ticks rather than exact time.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);
            timer_inj_count = 0;
            dispatcherTimer.Start();
        }

        public static bool SendDataEnabled()
        {
            return manage_data_fromMBB;
        }

        /// <summary>
        /// Advances the tick counter and, while a countdown is armed, steps it down; the action
        /// fires only on the tick that leaves timer_match exactly at zero.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            timer_inj_count += ResourceAccessor.GetInt(1);
            if (timer_match > ResourceAccessor.GetInt(0))
            {
                timer_match -= ResourceAccessor.GetInt(1);
                if (timer_match == 0 && exec_action == ResourceAccessor.GetInt(1))
                {
                    timer_Completed();
                }
            }
        }
        /// <summary>
        /// Runs on the dispatcher thread when a countdown ends, so it can overlap with whatever
        /// CycleThread is doing.
        /// </summary>
        private void timer_Completed()
        {
            MbbCommandClient fsm_mbb = new MbbCommandClient();
            fsm_mbb.SetRelayState(ResourceAccessor.GetInt(0) != 0, ResourceAccessor.GetInt(1) != 0);
            fsm_mbb.SendSequence();
            ThMessage th;
            th = new ThMessage();
            th.id_message = ResourceAccessor.GetInt(263);
            MessageQueues send_op = new MessageQueues();
            // The follow-up message with id 263 goes to queue index 1, the same id CycleThread
            // posts when a pressure stop ends the RPM phase.
            send_op.EnqueueMessage(th, ResourceAccessor.GetInt(1));
            // Cleared last, so RPM and pressure messages are ignored until a new setup message
            // raises the flag again.
            manage_data_fromMBB = ResourceAccessor.GetInt(0) != 0;
        }

        /// <summary>
        /// somma al tempo corrente del DispatcherTimer
        /// per eseguire azioni in tempi successivi
        /// </summary>
        /// <param name="msectot"></param>
        /// <param name="action">azione da eseguire alla scadenza</param>
        private void startTimerDispatcher(int msectot, int action)
        {
            // A running countdown is never replaced; a request made while timer_match is nonzero
            // is dropped.
            if (timer_match == 0)
            {
                // Example: with timer_inj_count at 500 and msectot 200, timer_match becomes 700,
                // which the tick handler then counts down.
                timer_match = timer_inj_count + msectot;
                exec_action = action;
            }
        }
        /// <summary>
        /// elabora i messaggi ricevuti finché il thread è attivo
        /// </summary>
        private void CycleThread()
        {
            MessageQueues send_op = new MessageQueues();
            int current_thread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            // The queue is registered under this thread's managed id before the loop, so messages
            // addressed to this thread can be dequeued below.
            send_op.AssignThreadQueue(current_thread, ResourceAccessor.GetInt(4));
            INJ_PIL_DATA inj_pil_data = new INJ_PIL_DATA();
            MbbCommandClient fsm_mbb = new MbbCommandClient();
            // Phase flags are locals, so they start from these values only when the thread starts
            // and afterwards change only through the messages handled below.
            bool listen = ResourceAccessor.GetInt(0) != 0;
            bool currentMeas_enable = ResourceAccessor.GetInt(0) != 0;
            bool stop_enabled = ResourceAccessor.GetInt(0) != 0;
            int currentMotorSpeed = ResourceAccessor.GetInt(0);
            int currentStroke = ResourceAccessor.GetInt(0);
            manage_data_fromMBB = ResourceAccessor.GetInt(0) != 0;
            bool rpm_phase = ResourceAccessor.GetInt(0) != 0;
            bool both_coils = ResourceAccessor.GetInt(0) != 0;
            // Read once at thread start; a later change to the speed window is not seen until the
            // thread is restarted.
            int speed_match = AppConfig.ReadSpeedMatch();
            while (run_th)
            {
                ThMessage th;
                // The payload in th.message is cast separately in each case, so every id must
                // carry the type its case expects (INJ_PIL_DATA or int).
                th = (ThMessage)send_op.DequeueMessage(ResourceAccessor.GetInt(4));
                int id_message = th.id_message;
                // Ids up to resource 264 are handled as offsets from resource 265; larger ids are
                // compared only with 266 (full reset plus motor stop) and 267 (end of loop).
                if (id_message <= ResourceAccessor.GetInt(264))
                {
                    switch (id_message - ResourceAccessor.GetInt(265))
                    {
                        // Offsets 0 and 1 differ only in the direct argument to tx_data_injector,
                        // which chooses between a full send and an update of the parameters. Both
                        // arm stop handling with measurement off and rpm_phase cleared.
                        case 0:
                            inj_pil_data = (INJ_PIL_DATA)th.message;
                            tx_data_injector(inj_pil_data, ResourceAccessor.GetInt(1) != 0, ResourceAccessor.GetInt(1) != 0);
                            fsm_mbb.SendSequence();
                            listen = ResourceAccessor.GetInt(0) != 0;
                            stop_enabled = ResourceAccessor.GetInt(1) != 0;
                            currentMeas_enable = ResourceAccessor.GetInt(0) != 0;
                            // The data flag is raised only after this pause; the worker handles no
                            // other message until the pause ends.
                            Thread.Sleep(ResourceAccessor.GetInt(169));
                            manage_data_fromMBB = ResourceAccessor.GetInt(1) != 0;
                            rpm_phase = ResourceAccessor.GetInt(0) != 0;
                            break;
                        case 1:
                            inj_pil_data = (INJ_PIL_DATA)th.message;
                            tx_data_injector(inj_pil_data, ResourceAccessor.GetInt(0) != 0, ResourceAccessor.GetInt(1) != 0);
                            fsm_mbb.SendSequence();
                            listen = ResourceAccessor.GetInt(0) != 0;
                            stop_enabled = ResourceAccessor.GetInt(1) != 0;
                            currentMeas_enable = ResourceAccessor.GetInt(0) != 0;
                            Thread.Sleep(ResourceAccessor.GetInt(169));
                            manage_data_fromMBB = ResourceAccessor.GetInt(1) != 0;
                            rpm_phase = ResourceAccessor.GetInt(0) != 0;
                            break;
                        // Clears and sends the sequence without touching any phase flag.
                        case 2:
                            fsm_mbb.ResetSequence();
                            fsm_mbb.SendSequence();
                            break;
                        // Offset 4 starts the RPM phase: listen is set and the match counter is
                        // reset so offset 8 can count readings near motor_speed. stop_enabled is
                        // false at the end of this case.
                        case 4:
                            inj_pil_data = (INJ_PIL_DATA)th.message;
                            if (tx_data_injector(inj_pil_data, ResourceAccessor.GetInt(1) != 0, ResourceAccessor.GetInt(0) != 0) == StringResources.GetString(9183))
                            {
                                stop_enabled = ResourceAccessor.GetInt(1) != 0;
                            }
                            currentMotorSpeed = inj_pil_data.motor_speed;
                            listen = ResourceAccessor.GetInt(1) != 0;
                            count_match_rpm = ResourceAccessor.GetInt(0);
                            currentStroke = inj_pil_data.meas_stroke;
                            stop_enabled = ResourceAccessor.GetInt(0) != 0;
                            currentMeas_enable = inj_pil_data.meas_enable;
                            fsm_mbb.SendSequence();
                            Thread.Sleep(ResourceAccessor.GetInt(169));
                            manage_data_fromMBB = ResourceAccessor.GetInt(1) != 0;
                            rpm_phase = ResourceAccessor.GetInt(1) != 0;
                            break;
                        // Offset 5 calls tx_data_injector with direct and enable both taken from
                        // index 0. If it returns string 9183, listen is cleared and no RPM
                        // matching happens; otherwise matching restarts with the counter reset.
                        case 5:
                            inj_pil_data = (INJ_PIL_DATA)th.message;
                            string s = tx_data_injector(inj_pil_data, ResourceAccessor.GetInt(0) != 0, ResourceAccessor.GetInt(0) != 0);
                            current_inj_pil_data = inj_pil_data;
                            if (s == StringResources.GetString(9183))
                            {
                                currentMotorSpeed = inj_pil_data.motor_speed;
                                listen = ResourceAccessor.GetInt(0) != 0;
                            }
                            else
                            {
                                currentMotorSpeed = inj_pil_data.motor_speed;
                                listen = ResourceAccessor.GetInt(1) != 0;
                                count_match_rpm = ResourceAccessor.GetInt(0);
                            }
                            currentStroke = inj_pil_data.meas_stroke;
                            stop_enabled = ResourceAccessor.GetInt(0) != 0;
                            currentMeas_enable = inj_pil_data.meas_enable;
                            fsm_mbb.SendSequence();
                            Thread.Sleep(ResourceAccessor.GetInt(169));
                            manage_data_fromMBB = ResourceAccessor.GetInt(1) != 0;
                            rpm_phase = ResourceAccessor.GetInt(1) != 0;
                            break;
                        // Requests a resistance measurement with the value at index 0 and records
                        // the value at index 1 in current_coil for offset 7 to check.
                        case 6:
                            current_coil = (byte)ResourceAccessor.GetInt(1);
                            fsm_mbb.RequestResistanceMeasure((byte)ResourceAccessor.GetInt(0));
                            fsm_mbb.SendSequence();
                            break;
                        // For injector category 9163 with current_coil still at the index-1 value,
                        // a second measurement follows and current_coil moves on. Otherwise
                        // message 268 is posted to queue index 1, so the chain ends after one or
                        // two measurements.
                        case 7:
                            if (InjectorConfigLoader.GetInjector().Category == StringResources.GetString(9163) && current_coil == ResourceAccessor.GetInt(1))
                            {
                                current_coil = (byte)ResourceAccessor.GetInt(4);
                                fsm_mbb.RequestResistanceMeasure((byte)ResourceAccessor.GetInt(1));
                                fsm_mbb.SendSequence();
                            }
                            else
                            {
                                ThMessage th_coil = new ThMessage();
                                th_coil.id_message = ResourceAccessor.GetInt(268);
                                MessageQueues snd_coil = new MessageQueues();
                                snd_coil.EnqueueMessage(th_coil, ResourceAccessor.GetInt(1));
                            }
                            break;
                        case 8:
                            int match_rpm = (int)th.message;
                            // A reading counts only while listening with data handling on and
                            // inside currentMotorSpeed ± speed_match, bounds included; example:
                            // speed 1000 with a window of 50 accepts 950 to 1050.
                            if (listen && manage_data_fromMBB && match_rpm >= currentMotorSpeed - speed_match && match_rpm <= currentMotorSpeed + speed_match)
                            {
                                count_match_rpm += ResourceAccessor.GetInt(1);
                                // Once the count reaches the index-20 value, listen is cleared, so
                                // the test setup and status message are sent once per listen
                                // phase.
                                if (count_match_rpm >= ResourceAccessor.GetInt(20))
                                {
                                    listen = ResourceAccessor.GetInt(0) != 0;
                                    stop_enabled = ResourceAccessor.GetInt(1) != 0;
                                    fsm_mbb.RequestTestSetup();
                                    SendInfoMessageStatus(StringResources.GetString(9171));
                                    fsm_mbb.SendSequence();
                                }
                            }
                            // The angle is refreshed from every RPM reading, matched or not, using
                            // the last opening time.
                            UpdateInjectionAngle(current_open_time, match_rpm);
                            break;
                        case 9:
                            MainWindow.PrintLogDetail(StringResources.GetString(8997) + manage_data_fromMBB.ToString() +
                                StringResources.GetString(9013) + stop_enabled.ToString());
                            // The pressure message is always logged but acts only when data
                            // handling and stop handling are both on.
                            if (!(manage_data_fromMBB && stop_enabled))
                                break;
                            int pressure = (int)th.message;
                            // While measurement is enabled the pressure is only watched: in the
                            // RPM phase a value at or below currentStroke ends measurement, and no
                            // stop happens on this message.
                            if (currentMeas_enable)
                            {
                                if (pressure <= currentStroke && rpm_phase)
                                    currentMeas_enable = ResourceAccessor.GetInt(0) != 0;
                                break;
                            }
                            // Outside measurement, only a pressure of exactly zero starts the stop
                            // sequence.
                            if (pressure != 0)
                                break;
                            fsm_mbb.SetRelayState(ResourceAccessor.GetInt(0) != 0, both_coils);
                            // both_coils is cleared after use, so it covers one relay switch only
                            // until offset 13 sets it again.
                            both_coils = ResourceAccessor.GetInt(0) != 0;
                            fsm_mbb.SendSequence();
                            ThMessage th_mex = new ThMessage();
                            // The follow-up id depends on the phase that ended: 263 after the RPM
                            // phase, 269 otherwise.
                            if (rpm_phase)
                                th_mex.id_message = ResourceAccessor.GetInt(263);
                            else
                                th_mex.id_message = ResourceAccessor.GetInt(269);
                            MessageQueues snd_stop = new MessageQueues();
                            snd_stop.EnqueueMessage(th_mex, ResourceAccessor.GetInt(1));
                            // Both flags are cleared so later pressure messages do nothing until a
                            // new setup message enables them.
                            manage_data_fromMBB = ResourceAccessor.GetInt(0) != 0;
                            stop_enabled = ResourceAccessor.GetInt(0) != 0;
                            break;
                        // Offset 13 prepares a two-coil run. Parameters are updated with direct
                        // from index 0, a low- or high-pressure setup is chosen by comparing the
                        // injector Manufacturer with string 9177, and both_coils is set for the
                        // next relay switch.
                        case 13:
                            inj_pil_data = (INJ_PIL_DATA)th.message;
                            tx_data_injector(inj_pil_data, ResourceAccessor.GetInt(0) != 0, ResourceAccessor.GetInt(1) != 0);
                            if (InjectorConfigLoader.GetInjector().Manufacturer == StringResources.GetString(9177))
                                fsm_mbb.AddLowPressureSetup();
                            else
                                fsm_mbb.AddHighPressureSetup();
                            fsm_mbb.SendSequence();
                            both_coils = ResourceAccessor.GetInt(1) != 0;
                            listen = ResourceAccessor.GetInt(0) != 0;
                            stop_enabled = ResourceAccessor.GetInt(1) != 0;
                            currentMeas_enable = ResourceAccessor.GetInt(0) != 0;
                            Thread.Sleep(ResourceAccessor.GetInt(169));
                            manage_data_fromMBB = ResourceAccessor.GetInt(1) != 0;
                            rpm_phase = ResourceAccessor.GetInt(0) != 0;
                            break;
                        // Any offset not listed above lands here; only the id equal to 264 acts,
                        // resetting relays and clearing every phase flag and target.
                        default:
                            if (id_message == ResourceAccessor.GetInt(264))
                            {
                                fsm_mbb.SetRelayState(ResourceAccessor.GetInt(1) != 0, both_coils);
                                both_coils = ResourceAccessor.GetInt(0) != 0;
                                fsm_mbb.SendSequence();
                                listen = ResourceAccessor.GetInt(0) != 0;
                                currentMeas_enable = ResourceAccessor.GetInt(0) != 0;
                                stop_enabled = ResourceAccessor.GetInt(0) != 0;
                                manage_data_fromMBB = ResourceAccessor.GetInt(0) != 0;
                                currentMotorSpeed = ResourceAccessor.GetInt(0);
                                currentStroke = ResourceAccessor.GetInt(0);
                            }
                            break;
                    }
                }
                else if (id_message == ResourceAccessor.GetInt(266))
                {
                    // Same reset as id 264, plus a motor stop when MainWindow.remoteBDenabled is
                    // set.
                    fsm_mbb.SetRelayState(ResourceAccessor.GetInt(1) != 0, both_coils);
                    both_coils = ResourceAccessor.GetInt(0) != 0;
                    fsm_mbb.SendSequence();
                    listen = ResourceAccessor.GetInt(0) != 0;
                    currentMeas_enable = ResourceAccessor.GetInt(0) != 0;
                    stop_enabled = ResourceAccessor.GetInt(0) != 0;
                    manage_data_fromMBB = ResourceAccessor.GetInt(0) != 0;
                    currentMotorSpeed = ResourceAccessor.GetInt(0);
                    currentStroke = ResourceAccessor.GetInt(0);
                    if (MainWindow.remoteBDenabled)
                        MotorCommands.StopMotor();
                }
                else if (id_message == ResourceAccessor.GetInt(267))
                {
                    // Ends the loop after this message; this thread dequeues nothing further.
                    run_th = ResourceAccessor.GetInt(0) != 0;
                }
            }
        }

        /// <summary>
        /// Posts status text to queue index 1 as a message with id 270, with the text in the
        /// message field.
        /// </summary>
        private void SendInfoMessageStatus(string mex)
        {
            ThMessage th;
            th = new ThMessage();
            th.id_message = ResourceAccessor.GetInt(270);
            th.message = mex;
            MessageQueues snd = new MessageQueues();
            snd.EnqueueMessage(th, ResourceAccessor.GetInt(1));
        }
        /// <summary>
        /// prepara i comandi di iniezione in base alla categoria del dispositivo
        /// </summary>
        private string tx_data_injector(INJ_PIL_DATA inj_pil_data, bool direct, bool enable)
        {
            // Returns string 8971 when testname contains string 9015, otherwise the empty string;
            // CycleThread compares the result with string 9183. Slot 0 of parameters is always
            // loaded, while slot 1 is loaded only by the branches that read it.
            string ret = "";
            InjectorDescription injector = InjectorConfigLoader.GetInjector();
            MbbCommandClient mbb = new MbbCommandClient();
            InjectionParameters[] parameters = new InjectionParameters[ResourceAccessor.GetInt(4)];
            parameters[ResourceAccessor.GetInt(0)] = InjectorConfigLoader.GetInjectionParameters(ResourceAccessor.GetInt(0));
            bool biptest;

            // The coil-1 command is computed from slot 0 before the category is checked, even on
            // branches that send piezo or bip parameters instead.
            CMD_COIL_INJ c_con_max1 = CalcCommandCoilInj(inj_pil_data.open_time_coil1,
                parameters[ResourceAccessor.GetInt(0)].tinrush2,
                parameters[ResourceAccessor.GetInt(0)].tslopeup,
                parameters[ResourceAccessor.GetInt(0)].tboost,
                parameters[ResourceAccessor.GetInt(0)].tinrush1,
                parameters[ResourceAccessor.GetInt(0)].tslopedw);
            biptest = ResourceAccessor.GetInt(0) != 0;
            if (inj_pil_data.testname != null && inj_pil_data.testname.Contains(StringResources.GetString(9015)))
            {
                biptest = ResourceAccessor.GetInt(1) != 0;
                ret = StringResources.GetString(8971);
            }
            // Category 8975 sends bip parameters when biptest is set, otherwise a full send when
            // direct and an update when not, and then returns early.
            if (injector.Category == StringResources.GetString(8975))
            {
                if (biptest)
                {
                    // The pulse file path joins the working directory, string 8963 and
                    // Bip_PulseFileName, so it depends on the process's current directory at call
                    // time.
                    string ss = System.Environment.CurrentDirectory + StringResources.GetString(8963) + inj_pil_data.Bip_PulseFileName;
                    // The pulse file is parsed into slot index 4, and the tertiary bridge
                    // parameters it yields are then sent with the stroke and angle.
                    InjectorConfigLoader.ParseInjectionParams(ResourceAccessor.GetInt(4), ss);
                    mbb.SendBipParams(InjectorConfigLoader.GetTertiaryBridgeParam(), (ushort)inj_pil_data.stroke, (float)inj_pil_data.angle, ResourceAccessor.GetInt(1) != 0);
                }
                else if (direct)
                    mbb.SendInjectionParams(inj_pil_data.direct, inj_pil_data.backflow, InjectorConfigLoader.GetPrimaryBridgeParam(), (ushort)inj_pil_data.stroke, (float)inj_pil_data.angle, c_con_max1.t_inrush2, c_con_max1.t_hold, enable);
                else
                {
                    mbb.UpdateInjectionParams((ushort)inj_pil_data.stroke, (float)inj_pil_data.angle, c_con_max1.t_inrush2, c_con_max1.t_hold);
                }
                UpdateInjectionAngle(inj_pil_data.open_time_coil1, inj_pil_data.motor_speed);
                return ret;
            }
            // In category 8988, DeviceType 9068 takes the piezo path with slot 1's thold and the
            // secondary bridge; any other device type behaves as category 8975 does.
            if (injector.Category == StringResources.GetString(8988))
            {
                if (injector.DeviceType == StringResources.GetString(9068))
                {
                    parameters[ResourceAccessor.GetInt(1)] = InjectorConfigLoader.GetInjectionParameters(ResourceAccessor.GetInt(1));
                    if (direct)
                        mbb.SendPiezoParams(inj_pil_data.direct, inj_pil_data.backflow, InjectorConfigLoader.GetSecondaryBridgeParam(), (ushort)inj_pil_data.stroke, (float)inj_pil_data.angle, parameters[ResourceAccessor.GetInt(1)].thold, enable);
                    else
                        mbb.UpdatePiezoParams(InjectorConfigLoader.GetSecondaryBridgeParam(), (ushort)inj_pil_data.stroke, (float)inj_pil_data.angle, parameters[ResourceAccessor.GetInt(1)].thold);
                }
                else if (biptest)
                {
                    string s = System.Environment.CurrentDirectory + StringResources.GetString(8963) + inj_pil_data.Bip_PulseFileName;

                    InjectorConfigLoader.ParseInjectionParams(ResourceAccessor.GetInt(4), s);
                    mbb.SendBipParams(InjectorConfigLoader.GetTertiaryBridgeParam(), (ushort)inj_pil_data.stroke, (float)inj_pil_data.angle, ResourceAccessor.GetInt(1) != 0);
                }
                else if (direct)
                    mbb.SendInjectionParams(inj_pil_data.direct, inj_pil_data.backflow, InjectorConfigLoader.GetPrimaryBridgeParam(), (ushort)inj_pil_data.stroke, (float)inj_pil_data.angle, c_con_max1.t_inrush2, c_con_max1.t_hold, enable);
                else
                    mbb.UpdateInjectionParams((ushort)inj_pil_data.stroke, (float)inj_pil_data.angle, c_con_max1.t_inrush2, c_con_max1.t_hold);
                UpdateInjectionAngle(inj_pil_data.open_time_coil1, inj_pil_data.motor_speed);
                return ret;
            }
            // Category 9058 drives two coils: a second command comes from open_time_coil2 and slot
            // 1, both bridges and both angles are sent, and the angle is computed from coil 2's
            // opening time. Unlike the other categories it reaches the final return.
            if (injector.Category == StringResources.GetString(9058))
            {
                parameters[ResourceAccessor.GetInt(1)] = InjectorConfigLoader.GetInjectionParameters(ResourceAccessor.GetInt(1));
                Injectors.CMD_COIL_INJ c_con_max2 = CalcCommandCoilInj(
                       inj_pil_data.open_time_coil2,
                       parameters[ResourceAccessor.GetInt(1)].tinrush2,
                       parameters[ResourceAccessor.GetInt(1)].tslopeup,
                       parameters[ResourceAccessor.GetInt(1)].tboost,
                       parameters[ResourceAccessor.GetInt(1)].tinrush1,
                       parameters[ResourceAccessor.GetInt(1)].tslopedw);
                if (direct)
                    mbb.SendFullInjectionParams(inj_pil_data.direct, inj_pil_data.backflow, InjectorConfigLoader.GetPrimaryBridgeParam(), InjectorConfigLoader.GetSecondaryBridgeParam(), (ushort)inj_pil_data.stroke, (float)inj_pil_data.angle, (float)inj_pil_data.angle2, c_con_max1.t_inrush2, c_con_max1.t_hold, c_con_max2.t_inrush2, c_con_max2.t_hold, enable);
                else
                    mbb.UpdateFullInjectionParams(InjectorConfigLoader.GetPrimaryBridgeParam(), InjectorConfigLoader.GetSecondaryBridgeParam(), (ushort)inj_pil_data.stroke, (float)inj_pil_data.angle, (float)inj_pil_data.angle2, c_con_max1.t_inrush2, c_con_max1.t_hold, c_con_max2.t_inrush2, c_con_max2.t_hold);
                UpdateInjectionAngle(inj_pil_data.open_time_coil2, inj_pil_data.motor_speed);
            }

            // An unmatched category sends nothing and still returns ret.
            return ret;

        }
        /// <summary>
        /// Costruttore comando apertura iniettore
        /// </summary>
        /// <param name="timer_usec">µsec</param>
        /// <returns></returns>
        public CMD_COIL_INJ CalcCommandCoilInj(int timer_usec, int T_insrush2, int T_slopeup, int T_Boots, int T_Inrush1, int T_slopedw)
        {
            CMD_COIL_INJ cmd = new CMD_COIL_INJ();
            // The four fixed phases are taken out of the total opening time. Example: 1000 µs with
            // slopeup 50, boost 100, inrush1 150 and slopedw 50 leaves 650; with an inrush2 of 200
            // the result is inrush2 200 and hold 450.
            int t = timer_usec - (T_slopeup + T_Boots + T_Inrush1 + T_slopedw);
            int a = T_insrush2;
            if (t >= a)
            {
                cmd.t_inrush2 = a;
                cmd.t_hold = t - a;
                return (cmd);
            }
            else
            {
                // If the remainder is below the index-0 value, inrush2 becomes slopeup plus
                // slopedw. Example: 300 µs with the phases above leaves -50, which, when below
                // that value, gives an inrush2 of 100.
                if (t < ResourceAccessor.GetInt(0))
                    t = T_slopeup + T_slopedw;
                // Between that bound and T_insrush2, the whole remainder goes to inrush2 and hold
                // takes the index-0 value.
                cmd.t_inrush2 = t;
                cmd.t_hold = ResourceAccessor.GetInt(0);
                return (cmd);
            }

        }
        /// <summary>
        /// Calcola il comando apertura iniettori piezo
        /// </summary>
        public int CalcCmdPiezoInj(int timer_usec, int T_on)
        {
            // Example: 800 µs with T_on 300 gives 500; no lower bound is applied, so a T_on above
            // timer_usec gives a negative result.
            int t = timer_usec - T_on;
            return (t);
        }

        
        /// <summary>
        /// calcola l'angolo di iniezione dal tempo di apertura e dalla velocità del motore
        /// </summary>
        private void UpdateInjectionAngle(int open_time, int obs_value_motor_speed)
        {
           // The angle is open_time times motor speed times the double at index 27; example: 1000
           // and 1500 give 1,500,000 times that factor.
           injection_angle = (float)(open_time * obs_value_motor_speed * ResourceAccessor.GetDouble(27));
            current_open_time = open_time;
        }

        /// <summary>
        /// Returns the last angle written by UpdateInjectionAngle, which runs on the worker thread.
        /// </summary>
        public static float GetCurrentInjectionAngle()
        {
            return injection_angle;
        }
      
    }
   
}
