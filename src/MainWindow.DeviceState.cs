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
                if (category.Contains(StringResources.GetString(6968)))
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
            labelAutoTestProgress.Content = "Velocità test automatico: " + motor_speed.ToString();
        }

        private void ShowFreeTestSpeed()
        {
            labelAutoTestProgress.Content = "Velocità test libero: " + motor_speed.ToString();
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

            internal static string AckUpdateSuccessful
            {
                get
                {
                    return ResourceManager.GetString("AckUpdateSuccessful", resourceCulture);
                }
            }

            internal static string And
            {
                get
                {
                    return ResourceManager.GetString("And", resourceCulture);
                }
            }

            internal static string ButtonStartFree
            {
                get
                {
                    return ResourceManager.GetString("ButtonStartFree", resourceCulture);
                }
            }

            internal static string ConfigurationHeader
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationHeader", resourceCulture);
                }
            }

            internal static string ErrorHighLowRange
            {
                get
                {
                    return ResourceManager.GetString("ErrorHighLowRange", resourceCulture);
                }
            }

            internal static string HelpFile
            {
                get
                {
                    return ResourceManager.GetString("HelpFile", resourceCulture);
                }
            }

            internal static string InformationLoadCell
            {
                get
                {
                    return ResourceManager.GetString("InformationLoadCell", resourceCulture);
                }
            }

            internal static string InformationLoadCellChecked
            {
                get
                {
                    return ResourceManager.GetString("InformationLoadCellChecked", resourceCulture);
                }
            }

            internal static string InformationLoadCellUnchecked
            {
                get
                {
                    return ResourceManager.GetString("InformationLoadCellUnchecked", resourceCulture);
                }
            }

            internal static string InvalidLicense
            {
                get
                {
                    return ResourceManager.GetString("InvalidLicense", resourceCulture);
                }
            }

            internal static string NonExistInstruction
            {
                get
                {
                    return ResourceManager.GetString("NonExistInstruction", resourceCulture);
                }
            }

            internal static string PressStart
            {
                get
                {
                    return ResourceManager.GetString("PressStart", resourceCulture);
                }
            }

            internal static string ReportApplicationInfo
            {
                get
                {
                    return ResourceManager.GetString("ReportApplicationInfo", resourceCulture);
                }
            }

            internal static string ReportCoefficientNumber
            {
                get
                {
                    return ResourceManager.GetString("ReportCoefficientNumber", resourceCulture);
                }
            }

            internal static string ReportDateTime
            {
                get
                {
                    return ResourceManager.GetString("ReportDateTime", resourceCulture);
                }
            }

            internal static string ReportGenerateError
            {
                get
                {
                    return ResourceManager.GetString("ReportGenerateError", resourceCulture);
                }
            }

            internal static string ReportKResultOK
            {
                get
                {
                    return ResourceManager.GetString("ReportKResultOK", resourceCulture);
                }
            }

            internal static string ReportMeas
            {
                get
                {
                    return ResourceManager.GetString("ReportMeas", resourceCulture);
                }
            }

            internal static string ReportNote
            {
                get
                {
                    return ResourceManager.GetString("ReportNote", resourceCulture);
                }
            }

            internal static string ReportProgramm
            {
                get
                {
                    return ResourceManager.GetString("ReportProgramm", resourceCulture);
                }
            }

            internal static string ReportProgrammAdress
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammAdress", resourceCulture);
                }
            }

            internal static string ReportProgrammDeviceCode
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammDeviceCode", resourceCulture);
                }
            }

            internal static string ReportProgrammManufacturer
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammManufacturer", resourceCulture);
                }
            }

            internal static string ReportProgrammMeasuredValue
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammMeasuredValue", resourceCulture);
                }
            }

            internal static string ReportProgrammNewCode
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammNewCode", resourceCulture);
                }
            }

            internal static string ReportProgrammOldModel
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammOldModel", resourceCulture);
                }
            }

            internal static string ReportProgrammOrcode
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammOrcode", resourceCulture);
                }
            }

            internal static string ReportProgrammParameter
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammParameter", resourceCulture);
                }
            }

            internal static string ReportProgrammSerialNumber
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammSerialNumber", resourceCulture);
                }
            }

            internal static string ReportProgrammTolerance
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammTolerance", resourceCulture);
                }
            }

            internal static string ReportReleaseInfo
            {
                get
                {
                    return ResourceManager.GetString("ReportReleaseInfo", resourceCulture);
                }
            }

            internal static string ReportResult
            {
                get
                {
                    return ResourceManager.GetString("ReportResult", resourceCulture);
                }
            }

            internal static string ReportTPLA
            {
                get
                {
                    return ResourceManager.GetString("ReportTPLA", resourceCulture);
                }
            }

            internal static string ReportTPLB
            {
                get
                {
                    return ResourceManager.GetString("ReportTPLB", resourceCulture);
                }
            }

            internal static string ValueShouldLiesBetween
            {
                get
                {
                    return ResourceManager.GetString("ValueShouldLiesBetween", resourceCulture);
                }
            }

            internal static string Warning
            {
                get
                {
                    return ResourceManager.GetString("Warning", resourceCulture);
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
