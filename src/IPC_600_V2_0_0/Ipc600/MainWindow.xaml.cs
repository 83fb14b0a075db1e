using MathNet.Filtering;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Configuration;

using Telerik.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.ChartView;
using System.Linq;
using Telerik.Charting;

using System.Windows.Markup;
using LiteDB;
using Point = System.Windows.Point;
using Color = System.Windows.Media.Color;
using ListViewItem = System.Windows.Controls.ListViewItem;
using System.Reflection;
using Xceed.Wpf.Toolkit;
using System.Globalization;
using Path = System.IO.Path;
using System.Collections.Concurrent;
using EventHandler = System.EventHandler;

namespace Ipc600
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IComponentConnector
    {
        public struct bench_data
        {
            public string IP_Address;
            public string PortNumber;
            public int KF;
        }

        public struct general_INFO
        {
            public string revFW;
            public string revFPGA;
            public string SN_device;
            public string str_cc_inj;
            public string stato_lan;

            public bool door_inj;
            public bool door_eui;
            public bool high_pression;
            public bool fault_rotation;

            public float curr_fluxinj;
            public float old_fluxinj;
            public float last_fluxinj;

            public int counter_stroke;
            public double counter_rpm;
            public int speed;
            public bool config_ok;
            public bool encoder_ready;

            public string curr_key_insert;
            public string curr_data_encoder;

            public float hightension;
            public float resistance1;
            public float resistance2;
            public int loadcellvalue;
            public int pressure_100;
            public int pressure_500;
            public int pressure_test;
            public double ncvt4;
            public double ncvt3;
            public double scvt4;
            public double scvt3;

            public float flux1;
            public float flux2;

            public string family;
            public int bip;

            public float flux_torque;
            public float flux_rated;

        }

        private enum TestState
        {
            NONE,
            FREE_TEST,
            AUTO_TEST,
            FINISHED_FREE,
            FINISHED_AUTO
        }

        private bool IsInjectorDoorReady()
        {
            bool ready = true;
            bool checkBothDoors = false;
            string category = InjectorConfigLoader.CurrInjDesc.Category;
            if (category != null)
            {
                if (category.Contains("UNREADABLE_CATEGORY_TEXT"))
                    checkBothDoors = true;
            }
            if (!checkBothDoors)
            {
                if (!curr_device_info.door_eui)
                    ready = false;
            }
            else if (!curr_device_info.door_eui && !curr_device_info.door_inj)
            {
                ready = false;
            }
            return ready;
        }

        private void CheckAllTests(object sender, RoutedEventArgs e)
        {
            foreach (TestResult res in lst_tres)
            {
                res.IsChecked = true;
            }
            listViewAuto.Items.Refresh();
        }

        private void UncheckAllTests(object sender, RoutedEventArgs e)
        {
            foreach (TestResult res in lst_tres)
            {
                res.IsChecked = false;
            }
            listViewAuto.Items.Refresh();
        }

        private void OnShowChartClick(object sender, RoutedEventArgs e)
        {

            if (!show_chart)
            {
                show_chart = true;
                Chart graph = new Chart();
                graph.Show();
            }

        }

        private void OnRefreshConfigClick(object sender, RoutedEventArgs e)
        {
            System.Configuration.ConfigurationManager.RefreshSection("appSettings");
        }

        static MainWindow()
        {
            lic_expired = false;
            pathDb = "";
            cnt_chart = 0;
            show_chart = false;
        }

        private void UpdateAutoTestMessage()
        {
            labelAutoTestProgress.Content = msg_text_box_auto;
        }

        private void SetStartAutoButtonText()
        {
            buttonStartAuto.Content = "Start";
        }

        private void SetAutoListHitTestVisible()
        {
            listViewAuto.IsHitTestVisible = true;
        }

        private void SetNewInjEnabled()
        {
            checkBoxNewInj.IsEnabled = true;
        }

        private void UpdateAutoTestProgress()
        {
            labelAutoTestProgress.Content = msg_text_box_auto;
        }

        private void ShowAutoTestSpeed()
        {
            labelAutoTestProgress.Content = "UNREADABLE_AUTO_SPEED_TEXT" + motor_speed.ToString();
        }

        private void ShowFreeTestSpeed()
        {
            labelAutoTestProgress.Content = "UNREADABLE_FREE_SPEED_TEXT" + motor_speed.ToString();
        }

        private void UpdateAutoTestLabel()
        {
            labelAutoTestProgress.Content = msg_text_box_auto;
        }

        private void UpdateAutoTestStatus()
        {
            labelAutoTestProgress.Content = msg_text_box_auto;
        }

        private void EnableAutoList()
        {
            listViewAuto.IsHitTestVisible = true;
        }

        private void EnableNewInjCheck()
        {
            checkBoxNewInj.IsEnabled = true;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }

            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/Ipc600;component/mainwindow.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.mainWindows = (MainWindow)target;
                    this.mainWindows.Closed += this.StopRemoteConnection;
                    this.mainWindows.KeyDown += this.OnInputKeyEvent;
                    return;
                case 2:
                    this.menu = (Telerik.Windows.Controls.RadMenu)target;
                    return;
                case 3:
                    this.menuOption = (Telerik.Windows.Controls.RadMenuItem)target;
                    return;
                case 4:
                    this.benchSet = (Telerik.Windows.Controls.RadMenuItem)target;
                    this.benchSet.Click += new Telerik.Windows.RadRoutedEventHandler(this.OnSettingsClick);
                    return;
                case 5:
                    this.customerSet = (Telerik.Windows.Controls.RadMenuItem)target;
                    this.customerSet.Click += new Telerik.Windows.RadRoutedEventHandler(this.OnLoadCustomClick);
                    return;
                case 6:
                    this.menuFile = (Telerik.Windows.Controls.RadMenuItem)target;
                    return;
                case 7:
                    this.print = (Telerik.Windows.Controls.RadMenuItem)target;
                    this.print.Click += new Telerik.Windows.RadRoutedEventHandler(this.OnPrintClick);
                    return;
                case 8:
                    this.info = (Telerik.Windows.Controls.RadMenuItem)target;
                    this.info.Click += new Telerik.Windows.RadRoutedEventHandler(this.OnHowToClick);
                    return;
                case 9:
                    ((Telerik.Windows.Controls.RadMenuItem)target).Click += new Telerik.Windows.RadRoutedEventHandler(this.OnExitClick);
                    return;
                case 10:
                    this.menuInfo = (Telerik.Windows.Controls.RadMenuItem)target;
                    this.menuInfo.Click += new Telerik.Windows.RadRoutedEventHandler(this.OnAboutClick);
                    return;
                case 11:
                    this.ledRemoteBD = (Telerik.Windows.Controls.RadHorizontalLinearGauge)target;
                    return;
                case 12:
                    this.ledHpression = (Telerik.Windows.Controls.RadHorizontalLinearGauge)target;
                    return;
                case 13:
                    this.ledRotation = (Telerik.Windows.Controls.RadHorizontalLinearGauge)target;
                    return;
                case 14:
                    this.ledDoorUEI = (Telerik.Windows.Controls.RadHorizontalLinearGauge)target;
                    return;
                case 15:
                    this.ledDoorInj = (Telerik.Windows.Controls.RadHorizontalLinearGauge)target;
                    return;
                case 16:
                    this.labelBD = (System.Windows.Controls.Label)target;
                    return;
                case 17:
                    this.labelAlarm1 = (System.Windows.Controls.Label)target;
                    return;
                case 18:
                    this.labelAlarm2 = (System.Windows.Controls.Label)target;
                    return;
                case 19:
                    this.labelAlarm3 = (System.Windows.Controls.Label)target;
                    return;
                case 20:
                    this.labelAlarm4 = (System.Windows.Controls.Label)target;
                    return;
                case 21:
                    this.labelInj = (System.Windows.Controls.Label)target;
                    return;
                case 22:
                    this.labelStatus = (System.Windows.Controls.Label)target;
                    return;
                case 23:
                    this.label4 = (System.Windows.Controls.Label)target;
                    return;
                case 24:
                    this.label5 = (System.Windows.Controls.Label)target;
                    return;
                case 25:
                    this.label8 = (System.Windows.Controls.Label)target;
                    return;
                case 26:
                    this.textBoxOrcode = (System.Windows.Controls.TextBox)target;
                    this.textBoxOrcode.KeyDown += new System.Windows.Input.KeyEventHandler(this.OnKeyPressed);
                    return;
                case 27:
                    this.textBoxNewcode = (System.Windows.Controls.TextBox)target;
                    return;
                case 28:
                    this.checkBoxNewInj = (System.Windows.Controls.CheckBox)target;
                    this.checkBoxNewInj.Checked += new System.Windows.RoutedEventHandler(this.ApplyStoreDataOptions);
                    this.checkBoxNewInj.Unchecked += new System.Windows.RoutedEventHandler(this.ApplyStoreDataOptions);
                    this.checkBoxNewInj.Click += new System.Windows.RoutedEventHandler(this.ValidateNewInjectorCheck);
                    return;
                case 29:
                    this.textBoxSerialNumber = (System.Windows.Controls.TextBox)target;
                    this.textBoxSerialNumber.KeyDown += new System.Windows.Input.KeyEventHandler(this.OnKeyPressed);
                    return;
                case 30:
                    this.buttonRefreshconfig = (System.Windows.Controls.Button)target;
                    this.buttonRefreshconfig.Click += new System.Windows.RoutedEventHandler(this.OnRefreshConfigClick);
                    return;
                case 31:
                    this.radTabControl1 = (System.Windows.Controls.TabControl)target;
                    return;
                case 32:
                    this.TabInj = (System.Windows.Controls.TabItem)target;
                    return;
                case 33:
                    this.RadioBosch = (Telerik.Windows.Controls.RadRadioButton)target;
                    this.RadioBosch.Click += new System.Windows.RoutedEventHandler(this.SelectModelOneClick);
                    return;
                case 34:
                    this.RadioCaterpillar = (Telerik.Windows.Controls.RadRadioButton)target;
                    this.RadioCaterpillar.Click += new System.Windows.RoutedEventHandler(this.SelectModelThreeClick);
                    return;
                case 35:
                    this.RadioDelphi = (Telerik.Windows.Controls.RadRadioButton)target;
                    this.RadioDelphi.Click += new System.Windows.RoutedEventHandler(this.SelectModelTwoClick);
                    return;                
                case 36:
                    this.RadioDetroit = (Telerik.Windows.Controls.RadRadioButton)target;
                    this.RadioDetroit.Click += new System.Windows.RoutedEventHandler(this.SelectModelFourClick);
                    return;
                case 37:
                    this.RadioSiemens = (Telerik.Windows.Controls.RadRadioButton)target;
                    this.RadioSiemens.Click += new System.Windows.RoutedEventHandler(this.SelectModelFiveClick);
                    return;
                case 38:
                    this.ButtonSelect = (Telerik.Windows.Controls.RadButton)target;
                    this.ButtonSelect.Click += new System.Windows.RoutedEventHandler(this.OnSelectInjectorClick);
                    return;
                case 39:
                    this.ButtonRemove = (Telerik.Windows.Controls.RadButton)target;
                    this.ButtonRemove.Click += new System.Windows.RoutedEventHandler(this.OnTestToggled);
                    return;
                case 40:
                    this.textBoxSelect = (System.Windows.Controls.TextBox)target;
                    this.textBoxSelect.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.OnSearchTextChanged);
                    return;
                case 41:
                    this.ListBoxInj = (System.Windows.Controls.ListBox)target;
                    return;
                case 42:
                    this.richTextBoxDesc = (System.Windows.Controls.RichTextBox)target;
                    return;
                case 43:
                    this.TabFreeTest = (System.Windows.Controls.TabItem)target;
                    return;
                case 44:
                    this.groupBoxFree1 = (System.Windows.Controls.GroupBox)target;
                    return;
                case 45:
                    this.labelFreeTest1 = (System.Windows.Controls.Label)target;
                    return;
                case 46:
                    this.labelFreeTest2 = (System.Windows.Controls.Label)target;
                    return;
                case 47:
                    this.t_opencoil1 = (Xceed.Wpf.Toolkit.IntegerUpDown)target;
                    return;
                case 48:
                    this.angle_opencoil1 = (Xceed.Wpf.Toolkit.DecimalUpDown)target;
                    return;
                case 49:
                    this.groupBoxFree2 = (System.Windows.Controls.GroupBox)target;
                    return;
                case 50:
                    this.labelFreeTest3 = (System.Windows.Controls.Label)target;
                    return;
                case 51:
                    this.labelFreeTest4 = (System.Windows.Controls.Label)target;
                    return;
                case 52:
                    this.t_opencoil2 = (Xceed.Wpf.Toolkit.IntegerUpDown)target;
                    return;
                case 53:
                    this.angle_opencoil2 = (Xceed.Wpf.Toolkit.DecimalUpDown)target;
                    return;
                case 54:
                    this.checkBoxLoadCell = (System.Windows.Controls.CheckBox)target;
                    return;
                case 55:
                    this.button_show_chart_man = (System.Windows.Controls.Button)target;
                    this.button_show_chart_man.Click += new System.Windows.RoutedEventHandler(this.OnShowChartClick);
                    return;
                case 56:
                    this.stroke_num = (Xceed.Wpf.Toolkit.IntegerUpDown)target;
                    return;
                case 57:
                    this.labelFreeTest5 = (System.Windows.Controls.Label)target;
                    return;
                case 58:
                    this.ButtonStartFree = (Telerik.Windows.Controls.RadButton)target;
                    this.ButtonStartFree.Click += new System.Windows.RoutedEventHandler(this.OnStartFreeClick);
                    return;
                case 59:
                    this.ButtonUpdateFree = (Telerik.Windows.Controls.RadButton)target;
                    this.ButtonUpdateFree.Click += new System.Windows.RoutedEventHandler(this.OnLoadCellChecked);
                    return;
                case 60:
                    this.labelTestProgress = (Telerik.Windows.Controls.Label)target;
                    return;
                case 61:
                    this.TabAutoTest = (System.Windows.Controls.TabItem)target;
                    return;
                case 62:
                    this.buttonStartAuto = (Telerik.Windows.Controls.RadButton)target;
                    this.buttonStartAuto.Click += new System.Windows.RoutedEventHandler(this.OnResetClick);
                    return;
                case 63:
                    this.listViewAuto = (System.Windows.Controls.ListView)target;
                    this.listViewAuto.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.OnAutoTestSelectionChanged);
                    return;
                case 64:
                    this.gridviewauto = (System.Windows.Controls.GridView)target;
                    return;
                case 65:
                    this.ColumnMeasure = (System.Windows.Controls.GridViewColumn)target;
                    return;
                case 66:
                    this.checkBox = (System.Windows.Controls.CheckBox)target;
                    return;
                case 67:
                    this.labelAutoTestProgress = (Telerik.Windows.Controls.Label)target;
                    return;
                case 68:
                    this.ChartButton = (Telerik.Windows.Controls.RadButton)target;
                    this.ChartButton.Click += new System.Windows.RoutedEventHandler(this.ToggleChart);
                    return;
                case 69:
                    this.buttonAllTest = (Telerik.Windows.Controls.RadButton)target;
                    this.buttonAllTest.Click += new System.Windows.RoutedEventHandler(this.CheckAllTests);
                    return;
                case 70:
                    this.buttonNoneTest = (Telerik.Windows.Controls.RadButton)target;
                    this.buttonNoneTest.Click += new System.Windows.RoutedEventHandler(this.UncheckAllTests);
                    return;
                case 71:
                    this.tb_UserMsg = (System.Windows.Controls.TextBlock)target;
                    return;
                case 72:
                    this.TabReport = (System.Windows.Controls.TabItem)target;
                    this.TabReport.GotFocus += new System.Windows.RoutedEventHandler(this.ShowReportPreview);
                    return;
                case 73:
                    this.fdsv = (System.Windows.Controls.FlowDocumentScrollViewer)target;
                    return;
                case 74:
                    this.fdpw = (System.Windows.Controls.FlowDocumentPageViewer)target;
                    return;
                case 75:
                    this.TabStatus = (System.Windows.Controls.TabItem)target;
                    return;
                case 76:
                    this.label2 = (System.Windows.Controls.Label)target;
                    return;
                case 77:
                    this.labelBoardConfig = (System.Windows.Controls.Label)target;
                    return;
                case 78:
                    this.labelhightension = (System.Windows.Controls.Label)target;
                    return;
                case 79:
                    this.labelloadcell = (System.Windows.Controls.Label)target;
                    return;
                case 80:
                    this.label3 = (System.Windows.Controls.Label)target;
                    return;
                case 81:
                    this.labelHardwareKey = (System.Windows.Controls.Label)target;
                    return;
                case 82:
                    this.groupBoxEncoder = (System.Windows.Controls.GroupBox)target;
                    return;
                case 83:
                    this.label = (System.Windows.Controls.Label)target;
                    return;
                case 84:
                    this.labelEcoderStatus = (System.Windows.Controls.Label)target;
                    return;
                case 85:
                    this.label1 = (System.Windows.Controls.Label)target;
                    return;
                case 86:
                    this.labelEcoderValue = (System.Windows.Controls.Label)target;
                    return;
                case 87:
                    this.textBoxEncoderVal = (System.Windows.Controls.TextBox)target;
                    this.textBoxEncoderVal.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.OnWindowKeyDown);
                    return;
                case 88:
                    this.buttonSendEncoder = (System.Windows.Controls.Button)target;
                    this.buttonSendEncoder.Click += new System.Windows.RoutedEventHandler(this.OnSendEncoderValue);
                    return;
                case 89:
                    this.label6 = (System.Windows.Controls.Label)target;
                    return;
                case 90:
                    this.label7 = (System.Windows.Controls.Label)target;
                    return;
                case 91:
                    this.checkBoxPreload = (System.Windows.Controls.CheckBox)target;
                    return;
                case 92:
                    this.buttonZero = (Telerik.Windows.Controls.RadButton)target;
                    this.buttonZero.Click += new System.Windows.RoutedEventHandler(this.ResetZeroCableRequest);
                    return;
                case 93:
                    this.TabChart = (System.Windows.Controls.TabItem)target;
                    return;
                case 94:
                    this.chart = (Telerik.Windows.Controls.RadCartesianChart)target;
                    return;
                case 95:
                    this.axix_Y = (Telerik.Windows.Controls.ChartView.LinearAxis)target;
                    return;
                case 96:
                    this.linebase = (Telerik.Windows.Controls.ChartView.LineSeries)target;
                    return;
                case 97:
                    this.linefiler = (Telerik.Windows.Controls.ChartView.LineSeries)target;
                    return;
                case 98:
                    this.linefiler1 = (Telerik.Windows.Controls.ChartView.LineSeries)target;
                    return;
                case 99:
                    this.linefiler2 = (Telerik.Windows.Controls.ChartView.LineSeries)target;
                    return;
                case 100:
                    this.buttonChart = (Telerik.Windows.Controls.RadButton)target;
                    this.buttonChart.Click += new System.Windows.RoutedEventHandler(this.OnBrowseClick);
                    return;
                case 101:
                    this.textBox1 = (System.Windows.Controls.TextBox)target;
                    return;
                case 102:
                    this.textBox2 = (System.Windows.Controls.TextBox)target;
                    return;
                case 103:
                    this.textBox3 = (System.Windows.Controls.TextBox)target;
                    return;
                case 104:
                    this.buttonClear = (Telerik.Windows.Controls.RadButton)target;
                    this.buttonClear.Click += new System.Windows.RoutedEventHandler(this.ResetChartSeries);
                    return;
                case 105:
                    this.checkBoxfilter = (System.Windows.Controls.CheckBox)target;
                    return;
                case 106:
                    this.checkBoxViewOnlyfilter = (System.Windows.Controls.CheckBox)target;
                    return;
                case 107:
                    this.checkBoxforcebuffer = (System.Windows.Controls.CheckBox)target;
                    return;
                case 108:
                    this.groupBox = (System.Windows.Controls.GroupBox)target;
                    return;
                case 109:
                    this.labelRpm = (System.Windows.Controls.Label)target;
                    return;
                case 110:
                    this.labelRes1 = (System.Windows.Controls.Label)target;
                    return;
                case 111:
                    this.labelValueRes1 = (System.Windows.Controls.Label)target;
                    return;
                case 112:
                    this.labelRes2 = (System.Windows.Controls.Label)target;
                    return;
                case 113:
                    this.labelValueRes2 = (System.Windows.Controls.Label)target;
                    return;
                case 114:
                    this.numericIndicatorRPM = (Telerik.Windows.Controls.Gauge.NumericIndicator)target;
                    return;
                case 115:
                    this.gaugeNumAngle = (Telerik.Windows.Controls.Gauge.NumericIndicator)target;
                    return;
                case 116:
                    this.scaleCC = (Telerik.Windows.Controls.Gauge.VerticalLinearScale)target;
                    return;
                case 117:
                    this.linearBarCC = (Telerik.Windows.Controls.Gauge.BarIndicator)target;
                    return;
                case 118:
                    this.gaugeNumCC = (Telerik.Windows.Controls.Gauge.NumericIndicator)target;
                    return;
                case 119:
                    this.numericIndicatorStroke = (Telerik.Windows.Controls.Gauge.NumericIndicator)target;
                    return;
                case 120:
                    this.labelStroke = (System.Windows.Controls.Label)target;
                    return;
                case 121:
                    this.gaugeScaleAngle = (Telerik.Windows.Controls.Gauge.QuadrantNEScale)target;
                    return;
                case 122:
                    this.gaugeAngle = (Telerik.Windows.Controls.Gauge.Needle)target;
                    return;
                case 123:
                    this.labelAngle = (System.Windows.Controls.Label)target;
                    return;
                case 124:
                    this.labelCC = (System.Windows.Controls.Label)target;
                    return;
                case 125:
                    this.ChildWinInfo = (Xceed.Wpf.Toolkit.ChildWindow)target;
                    return;
                case 126:
                    this.listBoxInfo = (System.Windows.Controls.ListBox)target;
                    return;
                case 127:
                    this.labelInfo = (System.Windows.Controls.Label)target;
                    return;
                case 128:
                    this.ChildWinOption = (Xceed.Wpf.Toolkit.ChildWindow)target;
                    return;
                case 129:
                    this.labelcus1 = (System.Windows.Controls.Label)target;
                    return;
                case 130:
                    this.labelcus2 = (System.Windows.Controls.Label)target;
                    return;
                case 131:
                    this.textBoxCustom = (System.Windows.Controls.TextBox)target;
                    return;
                case 132:
                    this.textBoxAddr = (System.Windows.Controls.TextBox)target;
                    return;
                case 133:
                    this.buttonCustom = (System.Windows.Controls.Button)target;
                    this.buttonCustom.Click += new System.Windows.RoutedEventHandler(this.OnSaveCustomClick);
                    return;
                case 134:
                    this.labelcus3 = (System.Windows.Controls.Label)target;
                    return;
                case 135:
                    this.textBoxNote = (System.Windows.Controls.TextBox)target;
                    return;
                case 136:
                    this.ChildWinSetting = (Xceed.Wpf.Toolkit.ChildWindow)target;
                    return;
                case 137:
                    this.passwordBox = (System.Windows.Controls.PasswordBox)target;
                    this.passwordBox.KeyDown += new System.Windows.Input.KeyEventHandler(this.OnPasswordKeyDown);
                    return;
                case 138:
                    this.ButtonPassw = (System.Windows.Controls.Button)target;
                    this.ButtonPassw.Click += new System.Windows.RoutedEventHandler(this.VerifyPasswordAndClose);
                    return;
            }
            this._contentLoaded = true;
        }

        public struct DataChart
        {
            public string Category { get; set; }
            public double Value { get; set; }
        }

        private void UpdateAutoTestNote()
        {
            labelAutoTestProgress.Content = msg_text_box_auto;
        }

        private void SetStopAutoButtonText()
        {
            buttonStartAuto.Content = "Ripeti";
        }
    }

    namespace Properties
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal class Resources
        {
            private static global::System.Resources.ResourceManager resourceMan;
            private static global::System.Globalization.CultureInfo resourceCulture;

            internal Resources()
            {
            }
            /// <summary>
            ///   Returns the cached ResourceManager instance used by this class.
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Resources.ResourceManager ResourceManager
            {
                get
                {
                    if (object.ReferenceEquals(resourceMan, null))
                    {
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ipc600.Resources", typeof(Resources).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
            }
            /// <summary>
            ///   Overrides the current thread's CurrentUICulture property for all
            ///   resource lookups using this strongly typed resource class.
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Globalization.CultureInfo ResourceCulture
            {
                get
                {
                    return resourceCulture;
                }
                set
                {
                    resourceCulture = value;
                }
            }
        }
    }

    namespace Properties
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
        internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
        {

            private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

            public static Settings DefaultInstance
            {
                get
                {
                    return defaultInstance;
                }
            }
        }
    }
}
