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
}
