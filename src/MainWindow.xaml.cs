/*
 * Runs the main window of a test bench application. The constructor reads configuration flags and
 * checks the license, then either shuts the application down or does the following: resets the
 * gauges, calls StartIuThread and StartTcpThread, starts a one-second UI timer, connects to a
 * command board and optionally a motor controller, and stores license data in a local database.
 * The lock objects and update flags hold state shared between those threads and the timer. Helper
 * methods load a decrypted key list that HasKey searches, refresh the status labels from the
 * shared curr_device_info object, and fold test records into the static result_T3T4 before it is
 * saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.ComponentModel.Design;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Xceed.Wpf.Toolkit;
using log4net;
using System.Windows.Threading;
using MathNet.Filtering;
using MathNet.Filtering.FIR;
using MathNet.Numerics.LinearAlgebra.Double;

using System.Windows.Media.Effects;
using System.Windows.Media.Animation;



namespace Ipc600
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        #region Inj and bd Variable
        public string injector;
        string builder;


        private string ns_parameters;

        // thread for Inject and HW board
        private ThreadStart readerStart;
        private Thread thread;
        // flag to force stop thread
        private static bool run_IU_th;
        /// <summary>
        /// Filled in the constructor with five values and passed to
        /// MessageQueues.LoadThreadEntries; being static, it is shared by every MainWindow
        /// instance.
        /// </summary>
        private static List<int> th_val;


        private NetworkConnection tcp_Sock;
        private Socket curr_tcpSocket = null;

        // for tcp thread
        private ThreadStart ts_tcp;
        private Thread thread_tpc;

        private static bool run_th_tcp;
        private List<Autotest> lst_auto;

        private List<TestResult> lst_tres;
        private List<InrushAnalyzer.NamedTime> lstresT3T4;
        private List<InrushAnalyzer.NamedValue> lstresValveTest;



        #endregion

        private InrushAnalyzer meas_time;
        private List<int> meas_bip;
        private static InrushAnalyzer.TimingResult last_T3T4;

        private string result_code;

        private T3T4 ref_T3T4;
        private T3T4 res;

        /// <summary>
        /// Static record that ProcessMeasurements fills field by field from test records and
        /// current device readings before passing it to SaveT3T4Result.
        /// </summary>
        private static T3T4 result_T3T4;
        private static bool req_store_zeroc;
        private static bool zero_cable_exec;
        private static ZeroCable last_zero;

        public object Screen { get; private set; }

        #region Inj and bd Variable

        #region valori valvole
        private int response_board_timeout;

        // buffer for flux acquire from hardware
        public float[] buf_fluxinj;

        // structs for general info and bench settings
        public static general_INFO curr_device_info;
        private static bench_data bench_setting;

        #endregion

        private DispatcherTimer dispatcherTimer;


        private MbbCommandClient mbbClient;

        /// <summary>
        /// These lock objects are created at the very start of the constructor, before
        /// StartIuThread and StartTcpThread are called, so code running on those threads never
        /// finds them null.
        /// </summary>
        private object lockUIset;
        private bool update_UI;
        private object lockAUTOset;
        private bool update_AUTO;
        private object lockPOPUPset;
        private bool update_POPUP;
        private object lockGRIDset;
        private bool update_GRID;
        private object lockTest;
        private TestState curr_test;
        private string popupmessage;
        private static bool update_T3T4_result;
        /// <summary>
        /// Inclusive bounds read from AppConfig: with 100 and 200, a load cell value of 200 shows
        /// green and 201 shows red in RefreshStatusLabels.
        /// </summary>
        private int min_preload_val;
        private int max_preload_val;
        private int count_tick;

        private int motor_speed;

        // flag for free test
        public static byte current_test;
        private Injectors.INJ_PIL_DATA current_inj_data;

        private string msg_text_box_auto;



        // for change colour registration
        private static int lastcol1val;
        private static int lastcol2val;
        private static int lasttrig1;
        private static int lasttrig2;

        /// <summary>
        /// local key root
        /// </summary>
        private List<keyObjet> curr_keys_lst;

        #endregion

        #region Store measure
        private bool store_data_inj = false;
        private bool store_data_request = false;
        #endregion

        #region license variable
        private bool encoder_present;
        private static bool lic_expired;
        public bool logcomplete;

        private string current_man;

        // current license
        public static DataLicense cur_license;

        #region for license
        // for license
        public static System.DateTime date_param;
        public static System.DateTime date_expired_lic;
        #endregion
        #endregion

        #region DEFINE
        /// <summary>
        /// buf_fluxinj is sized NUM_SHOT_FOR_AVE + 1, which gives 21 elements for the value 20.
        /// </summary>
        private const int NUM_SHOT_FOR_AVE = 20;

        #endregion


        #region remote db torlalor
        public static bool remoteBDenabled;
        private MotorController remoteBD;
        #endregion

        #region for database
        public static string connstr;
        public static string pathDb;
        /// <summary>
        /// Appended to the application base directory to form pathDb; connstr is then "Filename="
        /// followed by pathDb and the database file name.
        /// </summary>
        private const string dirFileDb = "Data\\";
        // db object data
        public string current_serial = "";
        public string current_oldcode;
        #endregion

        private static TestState last_status;

        private static byte cnt_chart = 0;
        private int serial_counter = 0;


        private static bool show_man_cart;
        private static bool log_complete;
        private static bool show_chart;

        #region initialization method
        public MainWindow()
        {
            // The locks and the key list are created before InitializeComponent and before any
            // thread starts, so the later steps can use them right away.
            ref_T3T4 = new T3T4();
            lockUIset = new object();
            lockAUTOset = new object();
            lockPOPUPset = new object();
            lockGRIDset = new object();
            lockTest = new object();
            curr_keys_lst = new List<keyObjet>();
            current_serial = "";
            InitializeComponent();
            InitializeLogging();

            // These flags are read before the license check, so they are set even when startup
            // later stops because of the license.
            logcomplete = AppConfig.ReadCompleteLog();
            remoteBDenabled = AppConfig.ReadMotorDriveEnabled();

            // The encoder group and the encoder_present flag are kept in step from the same
            // configuration value.
            if (AppConfig.ReadEncoderPresent())
            {
                groupBoxEncoder.Visibility = Visibility.Visible;
                encoder_present = true;
            }
            else
            {
                groupBoxEncoder.Visibility = Visibility.Hidden;
                encoder_present = false;
            }

            #region hide maintenance options
            // These maintenance controls are hidden on every start, whatever the configuration
            // says.
            buttonRefreshconfig.Visibility = Visibility.Hidden;
            checkBoxLoadCell.Visibility = Visibility.Hidden;
            button_show_chart_man.Visibility = Visibility.Hidden;
            textBox1.Visibility = Visibility.Hidden;
            textBox2.Visibility = Visibility.Hidden;
            textBox3.Visibility = Visibility.Hidden;
            checkBoxfilter.Visibility = Visibility.Hidden;
            checkBoxViewOnlyfilter.Visibility = Visibility.Hidden;
            checkBoxforcebuffer.Visibility = Visibility.Hidden;
            ChartButton.Visibility = Visibility.Hidden;
            groupBoxFree2.Visibility = Visibility.Hidden;
            #endregion

            LicenseReader lcobj = new LicenseReader();
            // The value of ReadLicense decides startup: -1 shuts down, 0 means expired, and any
            // other value is shown as the number of days left when it is below 7. For example, 3
            // gives a warning of 3 days, while 30 shows nothing.
            int retres = lcobj.ReadLicense();
            if (retres == -1)
            {
                // Shutdown only asks the application to end, so the explicit return is needed to
                // stop the rest of the constructor from running.
                Application.Current.Shutdown();
                return;
            }

            // The assignment and the null test happen together; a null license goes to the else
            // branch, which shows an error and shuts down.
            if ((cur_license = lcobj.ReadLicense2()) != null)
            {
                date_expired_lic = cur_license.ExipedDateLic;
                // date_param takes the coder expiry date only when the coder serial contains
                // "411"; otherwise it gets a fixed date.
                if (cur_license.RFUcoderSN.Contains("411"))
                    date_param = cur_license.ExiredDateRFUCoder;
                else
                    date_param = Convert.ToDateTime("01/01/2018");

                // An expired license does not stop startup: lic_expired is set and a warning is
                // shown, with a different text when the year of date_param is 300.
                if (retres == 0)
                {
                    lic_expired = true;
                    if (date_param.Year == 300)
                        Xceed.Wpf.Toolkit.MessageBox.Show("ATTENTION!!! LICENSE BENCH EXPIRED PLEASE REACTIVATE WITH A NEW KEY!!!!!", "Bench License", MessageBoxButton.OK, MessageBoxImage.Warning);
                    else
                        Xceed.Wpf.Toolkit.MessageBox.Show("ATTENTION!!! LICENSE BENCH EXPIRED PLEASE RENEW!!!!!", "Bench License", MessageBoxButton.OK, MessageBoxImage.Warning);

                }
                else if (retres < 7)
                    Xceed.Wpf.Toolkit.MessageBox.Show("ATTENTION!!! LICENSE BENCH EXPIRED IN " + retres + " DAYS!!!!!", "Bench License", MessageBoxButton.OK, MessageBoxImage.Warning);

                // Every gauge starts at zero and every LED at gray until data arrives.
                numericIndicatorRPM.Value = 0;
                numericIndicatorStroke.Value = 0;
                linearBarCC.Value = 0;
                gaugeNumCC.Value = 0;
                gaugeAngle.Value = 0;
                gaugeNumAngle.Value = 0;
                ledHpression.Background = new SolidColorBrush(Colors.Gray);
                ledRotation.Background = new SolidColorBrush(Colors.Gray);
                ledDoorUEI.Background = new SolidColorBrush(Colors.Gray);
                ledDoorInj.Background = new SolidColorBrush(Colors.Gray);
                labelStatus.Content = "IDLE";
                ButtonUpdateFree.IsEnabled = false;
                // The free and automatic test tabs start disabled, together with the free update
                // button.
                TabFreeTest.IsEnabled = false;
                TabAutoTest.IsEnabled = false;

                #region VALVE STR.
                ns_parameters = "0x05";

                th_val = new List<int>();
                th_val.Add(1);
                th_val.Add(4);
                th_val.Add(9);
                th_val.Add(10);
                th_val.Add(15);

                MessageQueues dc_reader = new MessageQueues();
                dc_reader.LoadThreadEntries(th_val);
                #endregion

                // curr_device_info and bench_setting are assigned only after these two calls, so
                // the threads start before those objects are replaced.
                StartIuThread();
                StartTcpThread();

                // The timer raises OnUiTimerTick on the UI thread once per second.
                dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(OnUiTimerTick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();

                min_preload_val = AppConfig.ReadPreloadMin();
                max_preload_val = AppConfig.ReadPreloadMax();

                curr_device_info = new general_INFO();
                bench_setting = new bench_data();
                // Sized from NUM_SHOT_FOR_AVE.
                buf_fluxinj = new float[NUM_SHOT_FOR_AVE + 1];
                ResetResistances();
                // LoadBenchSettings must come before the MbbCommandClient is created, because the
                // client takes its address and port from bench_setting.
                LoadBenchSettings();
                SetCurrentTest(default(TestState));
                // A failed connect or board initialization is only logged, and startup goes on to
                // the key file and the remote controller.
                try
                {
                    mbbClient = new MbbCommandClient(bench_setting.IP_Address, bench_setting.PortNumber);
                    mbbClient.Connect();
                    mbbClient.InitializeBoard();
                }
                catch (Exception ex)
                {
                    PrintLogError("Board connection error: " + ex.Message);
                }
                // The stored key list is loaded before key reading starts on the board.
                LoadKeysFromFile();
                mbbClient.StartReadKey();
                // The remote motor controller is created only when enabled in configuration; its
                // LED turns green on a successful Connect and red otherwise.
                if (remoteBDenabled)
                {
                    remoteBD = new MotorController(true);
                    if (remoteBD.Connect())
                        ledRemoteBD.Background = new SolidColorBrush(Colors.Green);
                    else
                        ledRemoteBD.Background = new SolidColorBrush(Colors.Red);
                }
                // The database file lives in the Data folder under the application base directory.
                pathDb = AppDomain.CurrentDomain.BaseDirectory.ToString() + dirFileDb;
                connstr = "Filename=" + pathDb + "TorlalorDb.db4o";

                // On each start the license code is written through SaveIdentity, and then
                // SaveDataExpLicense is called.
                LiteDbStore man_db = new LiteDbStore(connstr);

                man_db.SaveIdentity(MainWindow.cur_license.Code);
                man_db.SaveDataExpLicense();
            }
            else
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("OUT OF LICENSE VERIFICATION PROCEDURE. Please contact the manufacturer", "Service status", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
            }
        }

		/// <summary>
		/// Writes two T3T4 records with fixed values. Each is saved as a pressure/torque record and
		/// added to history, and then the first is looked up again by its family.
		/// </summary>
		private void SaveT3t4Records()
		{
			T3T4 man_t3t4 = new T3T4();
			man_t3t4.family = StringResources.GetString(7892);
			man_t3t4.p1 = 10;
			man_t3t4.p2 = 11;
			man_t3t4.p_torque = 12;
			man_t3t4.p_rated = 13;
			man_t3t4.SCV_t3 = 14;
			man_t3t4.maxSCV_t3 = 21;
			man_t3t4.SCV_t4 = 15;
			man_t3t4.maxSCV_t4 = 22;
			man_t3t4.NCV_t3 = 16;
			man_t3t4.maxNCV_t3 = 23;
			man_t3t4.NCV_t4 = 17;
			man_t3t4.maxNCV_t4 = 24;
			man_t3t4.range_p1 = 18;
			man_t3t4.range_p2 = 19;
			man_t3t4.peak_pressure = 25;
			man_t3t4.min_peak_pressure = 26;
			man_t3t4.max_peak_pressure = 27;
            man_t3t4.currdatetime = DateTime.Now.ToString();
            man_t3t4.serial = "1234";
            man_t3t4.old_code = "5678";


            // Save object to cart history
            LiteDbStore cmd_db = new LiteDbStore(connstr);
            cmd_db.SavePressureTorqueRecord(man_t3t4);

            // One HistoryData instance serves both saves; its t3t4 is replaced with the second
            // record before the second AddHistoryData call.
            HistoryData hdata = new HistoryData();
            hdata.t3t4 = man_t3t4;
            cmd_db.AddHistoryData(hdata);

            T3T4 man_t3t4_1 = new T3T4();
            man_t3t4_1.family = StringResources.GetString(7742);
            man_t3t4_1.p1 = 110;
            man_t3t4_1.p2 = 111;
            man_t3t4_1.p_torque = 112;
            man_t3t4_1.p_rated = 113;
            man_t3t4_1.SCV_t3 = 114;
            man_t3t4_1.maxSCV_t3 = 121;
            man_t3t4_1.SCV_t4 = 115;
            man_t3t4_1.maxSCV_t4 = 121;
            man_t3t4_1.NCV_t3 = 116;
            man_t3t4_1.maxNCV_t3 = 121;
            man_t3t4_1.NCV_t4 = 117;
            man_t3t4_1.maxNCV_t4 = 124;
            man_t3t4_1.range_p1 = 18;
            man_t3t4_1.range_p2 = 19;
            man_t3t4_1.peak_pressure = 121;
            man_t3t4_1.min_peak_pressure = 23;
            man_t3t4_1.max_peak_pressure = 127;
            man_t3t4_1.currdatetime = DateTime.Now.ToString();
            man_t3t4_1.serial = "11234";
            man_t3t4_1.old_code = "15678";


            // Save object to cart history
            cmd_db.SavePressureTorqueRecord(man_t3t4_1);

            hdata.t3t4 = man_t3t4_1;

            cmd_db.AddHistoryData(hdata);


            man_t3t4 = cmd_db.FindPressureTorqueRecordByFamily(StringResources.GetString(7892));
		}

        /// <summary>
        /// Runs the default analysis and then the regular analysis on a new InrushAnalyzer, loads
        /// three reference T3T4 entries by family, and reloads the key list.
        /// </summary>
        private void RunSequence()
        {
            InrushAnalyzer analyzer = new InrushAnalyzer();
            analyzer.RunDefaultAnalysis();
            analyzer.RunAnalysis();
            LoadReferenceT3T4(StringResources.GetString(7707));
            LoadReferenceT3T4(StringResources.GetString(7709));
            LoadReferenceT3T4(StringResources.GetString(7710));
            LoadKeysFromFile();
        }


        #region Common Utility with general logic
        /// <summary>
        /// method for loading the key list from file
        /// </summary>
        private void LoadKeysFromFile()
        {
            // The key file sits in the application base directory; its whole text is decrypted and
            // then deserialized from XML into the key list.
            string path = AppDomain.CurrentDomain.BaseDirectory + StringResources.GetString(7699);
            if (File.Exists(path))
            {
                // When the file is absent, curr_keys_lst keeps its current contents, which is the
                // empty list from the constructor on the first load.
                string p_text = File.ReadAllText(path);
                p_text = encryption.Decrypt(p_text);
                curr_keys_lst = (List<keyObjet>)UtilityHelpers.TryDeserializeXml<List<keyObjet>>(p_text);
            }
        }

        /// <summary>
        /// Scans the list in order and returns true at the first key whose serial and type both
        /// match exactly, using case-sensitive string equality; an empty list gives false.
        /// </summary>
        private bool HasKey(string sn, string typ)
        {
            bool res_ret = false;
            foreach (keyObjet ceck_k in curr_keys_lst)
            {
                if (ceck_k.key_sn == sn && ceck_k.key_type == typ)
                {
                    res_ret = true;
                    break;
                }
            }
            return res_ret;
        }
        /// <summary>
		/// monitoring method for machine
		/// </summary>
		private void RefreshStatusLabels()
        {
            // Each label pair shows one fixed text per flag state, taken from curr_device_info.
            if (curr_device_info.encoder_ready)
            {
                labelEcoderStatus.Content = "ENCODER READY";
            }
            else
            {
                labelEcoderStatus.Content = "ENCODER NOT READY";
            }

            if (curr_device_info.config_ok)
            {
                labelBoardConfig.Content = "CONFIGURATION READY";
            }
            else
            {
                labelBoardConfig.Content = "CONFIGURATION NOT READY";
            }

            labelEcoderValue.Content = curr_device_info.curr_data_encoder;
            labelHardwareKey.Content = curr_device_info.curr_key_insert;
            
            labelhightension.Content = curr_device_info.hightension.ToString();

            // IsChecked is a nullable bool, so the indeterminate state (null) is treated as
            // unchecked and gives black on white.
            if (checkBoxPreload.IsChecked == true)
            {
                // Both bounds are inclusive: the label is green only when min_preload_val <=
                // loadcellvalue <= max_preload_val.
                if (curr_device_info.loadcellvalue >= min_preload_val && curr_device_info.loadcellvalue <= max_preload_val)
                {
                    labelloadcell.Foreground = Brushes.White;
                    labelloadcell.Background = Brushes.Green;
                }
                else
                {
                    labelloadcell.Foreground = Brushes.White;
                    labelloadcell.Background = Brushes.Red;
                }
            }
            else
            {
                labelloadcell.Foreground = Brushes.Black;
                labelloadcell.Background = Brushes.White;
            }

            // The numeric value is always shown, whatever the preload colouring.
            labelloadcell.Content = curr_device_info.loadcellvalue.ToString();
        }
		/*
		 * method to collect the autotest results and store them if complete
		 */
		private void ProcessMeasurements(string type)
		{
            // Only the type that matches this resource string is handled; for any other type the
            // method does nothing.
            if (type == StringResources.GetString(7806))
            {
                foreach (InjectorConfigLoader.TestRecord ram_res in InjectorConfigLoader.GetTestRecords())
                {
                    // Records with a null description are skipped. Because the checks form an
                    // else-if chain, a description that matches several keys fills only the first
                    // of them; for example, one containing both "T4 NCV" and "T3 NCV" sets only
                    // maxNCV_t4.
                    if (ram_res.Description != null)
                    {
                        // The four T3/T4 keys take MaxTime, while the flow keys take FlowRange.
                        if (ram_res.Description.Contains("T4 NCV"))
                            result_T3T4.maxNCV_t4 = ram_res.MaxTime;
                        else if (ram_res.Description.Contains("T3 NCV"))
                            result_T3T4.maxNCV_t3 = ram_res.MaxTime;
                        else if (ram_res.Description.Contains("T4 SCV"))
                            result_T3T4.maxSCV_t4 = ram_res.MaxTime;
                        else if (ram_res.Description.Contains("T3 SCV"))
                            result_T3T4.maxSCV_t3 = ram_res.MaxTime;
                        else if (ram_res.Description.Contains("Flow 1"))
                            result_T3T4.range_p1 = ram_res.FlowRange;
                        else if (ram_res.Description.Contains("Falso Giri 1"))
                            result_T3T4.range_p2 = ram_res.FlowRange;
                        else if (ram_res.Description.Contains("Falso Giri 2"))
                            result_T3T4.range_p2 = ram_res.FlowRange;
                        else if (ram_res.Description.Contains("Flow Coppia nominale"))
                            result_T3T4.p_torque = ram_res.FlowRange;
                        else if (ram_res.Description.Contains("Flow Nominale"))
                            result_T3T4.p_rated = ram_res.FlowRange;
                    }
                }

                // The result is saved only when NCV_t3, NCV_t4, SCV_t3, SCV_t4 and both flux
                // readings are all nonzero. The loop above fills only the max and range fields, so
                // these six values must already be set.
                if ((result_T3T4.NCV_t3 != 0) && (result_T3T4.NCV_t4 != 0) && (result_T3T4.SCV_t3 != 0) && (result_T3T4.SCV_t4 != 0) && (curr_device_info.flux1 != 0) && (curr_device_info.flux2 != 0)) {
				    // p1 and p2 take the two flux readings of the device; family and peak pressure
				    // also come from curr_device_info.
				    result_T3T4.p1 = curr_device_info.flux1;
				    result_T3T4.p2 = curr_device_info.flux2;
				    result_T3T4.family = curr_device_info.family;
			        result_T3T4.peak_pressure = curr_device_info.pressure_test;
				    SaveT3T4Result(result_T3T4);
                
                    Xceed.Wpf.Toolkit.MessageBox.Show("Test effettuato correttamente!", "Info Test", MessageBoxButton.OK, MessageBoxImage.Information);
			    } else {
				    // When any required value is zero, nothing is saved and the user is asked to
				    // repeat the test.
				    Xceed.Wpf.Toolkit.MessageBox.Show("A Causa di un errore interno alcune misure non sono state effettuate, si prega di ripetere il test!", "Alert", MessageBoxButton.OK, MessageBoxImage.Error);
			    }
            }
		}
        #endregion
        #endregion
    }
}
