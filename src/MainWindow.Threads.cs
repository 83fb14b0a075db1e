/*
 * Bench window logic that ties the UI timer to two background threads: the message thread, the TCP
 * thread and the timer handler. The message thread takes queued messages for THREAD_FORM1, updates
 * curr_device_info, the test lists and popupmessage, and then raises update_UI, update_AUTO,
 * update_POPUP or update_GRID through locked setters. On each tick, OnUiTimerTick reads those
 * flags, repaints the matching controls and clears the flags again. The TCP thread takes one
 * payload per client connection and writes it to one of two files, used in turn. It copies that
 * file into a per-test folder and feeds it to the InrushAnalyzer held in meas_time. The reset
 * methods build new result lists and hand them to a new analyzer, so they must run before new
 * measurements are added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using static InjectorConfigLoader;
using static InrushAnalyzer;

namespace Ipc600
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Runs on every timer tick. Each worker flag is handled only once: its controls are
        /// repainted and the flag is then cleared, so a later tick redraws nothing until a worker
        /// sets the flag again. count_tick grows by one per tick and drives the blinking further
        /// down.
        /// </summary>
        private void OnUiTimerTick(object e, EventArgs s)
        {
            // per poter eseguire un comando in automatico senza dover premere nulla
            count_tick += 1;
            if (store_data_request)
            {
                // The request is cleared before the dialog opens, so it is asked once per request
                // even if the upload below throws.
                store_data_request = false;

                try
                {
                    // Results are sent only when the user answers Yes. A failure from GetInjector
                    // or ProcessMeasurements is logged and not rethrown, so the tick goes on with
                    // the rest of the repaint.
                    if (Xceed.Wpf.Toolkit.MessageBox.Show("Aggiornare i risultati su cloud?", "Database", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        InjectorDescription calibes_res = InjectorConfigLoader.GetInjector();
                        ProcessMeasurements(calibes_res.Model);
                    }

                }
                catch (Exception ex)
                {
                    PrintLogError("Err: DB = > " + ex.Message);
                }
            }
            // Copied on every tick, whatever state the flags are in.
            textBoxNewcode.Text = result_code;

            TabItem tabSel = radTabControl1.SelectedItem as TabItem;
            // The status labels are refreshed only while the TabStatus tab is selected.
            if (tabSel.Name == "TabStatus")
            {
                RefreshStatusLabels();
            }

            if (update_UI)
            {
                // update_UI is set after each device response is parsed, so a response since the
                // last tick resets the count of silent ticks.
                response_board_timeout = 0;
                // Every LED follows the same rule: green when its flag is false and red when it is
                // true.
                if (curr_device_info.high_pression == false)
                {
                    ledHpression.Background = new SolidColorBrush(Colors.Green);
                }
                else
                {
                    ledHpression.Background = new SolidColorBrush(Colors.Red);
                }
                // Without an encoder the rotation LED is not touched and keeps whatever colour it
                // had before.
                if (encoder_present)
                {

                    if (curr_device_info.fault_rotation == true)
                    {
                        ledRotation.Background = new SolidColorBrush(Colors.Red);
                    }
                    else
                    {
                        ledRotation.Background = new SolidColorBrush(Colors.Green);
                    }

                }

                if (curr_device_info.door_eui == true)
                {
                    ledDoorUEI.Background = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    ledDoorUEI.Background = new SolidColorBrush(Colors.Green);
                }

                if (curr_device_info.door_inj == true)
                {
                    ledDoorInj.Background = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    ledDoorInj.Background = new SolidColorBrush(Colors.Green);
                }
                numericIndicatorRPM.Value = curr_device_info.speed;
                numericIndicatorStroke.Value = curr_device_info.counter_stroke;
                linearBarCC.Value = curr_device_info.last_fluxinj;
                gaugeNumCC.Value = curr_device_info.last_fluxinj;
                gaugeNumAngle.Value = Injectors.GetCurrentInjectionAngle();
                gaugeAngle.Value = Injectors.GetCurrentInjectionAngle();

                // The setter clears the flag under its lock, so the next repaint waits for the
                // next parsed device response.
                SetUpdateUi(false);

                // The label goes back to Connected here only when it reads Disconnected and the
                // LAN state is CONNECTION_OK.
                if ((string)labelStatus.Content == "Disconnected" && curr_device_info.stato_lan == "CONNECTION_OK")
                {
                    labelStatus.Content = "Connected";
                    labelStatus.Foreground = new SolidColorBrush(Colors.Black);
                }
                // A negative resistance is not shown, so the label keeps the last value that was
                // not negative.
                if (curr_device_info.resistance1 >= 0)
                {
                    labelValueRes1.Content = curr_device_info.resistance1;

                }
                if (curr_device_info.resistance2 >= 0)
                {
                    labelValueRes2.Content = curr_device_info.resistance2;
                }


            }
            else
            {
                // Counts ticks without a device response. Because the test uses ==, the label
                // turns red once, on the fifth silent tick (for example, ticks 1 to 4 change
                // nothing and tick 5 shows Disconnected). Later ticks keep counting without
                // setting it again, and a CONNECTION_OK LAN state overrides this every tick.
                response_board_timeout++;

                if (curr_device_info.stato_lan == "CONNECTION_OK")
                {
                    labelStatus.Content = "Connected";
                    labelStatus.Foreground = new SolidColorBrush(Colors.Black);
                }
                else if (response_board_timeout == 5)
                {
                    labelStatus.Content = "Disconnected";
                    labelStatus.Foreground = new SolidColorBrush(Colors.Red);
                }
            }


            if (curr_test == TestState.FREE_TEST)
            {
                // During a free test the progress label toggles each tick: it is visible on even
                // values of count_tick and hidden on odd ones.
                if ((count_tick % 2) == 0)
                {
                    labelTestProgress.Visibility = Visibility.Visible;
                }
                else
                {
                    labelTestProgress.Visibility = Visibility.Hidden;
                }
            }
            else if (curr_test == TestState.AUTO_TEST || curr_test == TestState.FINISHED_AUTO)
            {

                // update_AUTO is raised by the message thread after an autotest step. Every
                // lst_auto entry is then copied into its matching lst_tres row and the list view
                // is refreshed.
                if (update_AUTO)
                {
                    for (byte i = 0; i < lst_auto.Count; i++)
                    {
                        UpdateTestResult(lst_auto[i].name, lst_auto[i].measured, lst_auto[i].str_result);
                    }
                    SetUpdateAuto(false);
                }
                // Only the flag is cleared here; the rows are coloured below on every tick,
                // whether or not the flag was set.
                if (update_GRID)
                {
                    SetUpdateGrid(false);
                }
                // Row i of listViewAuto is taken to match lst_tres[i]. Checks run in order,
                // Passed, Failed, Skipped, then the running test's name, and the first match sets
                // the colour. Skipped is painted the same light green as Passed, and rows that
                // match nothing keep their previous background. In WPF, ContainerFromIndex returns
                // null for rows with no generated container, and those rows are skipped.
                for (int i = 0; i < listViewAuto.Items.Count; i++)
                {
                    var container = listViewAuto.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                    try
                    {
                        if (lst_tres[i].str_result.Contains("Passed") && container != null)
                        {
                            container.Background = Brushes.LightGreen;

                        }

                        else if (lst_tres[i].str_result.Contains("Failed") && container != null)
                        {
                            container.Background = Brushes.Red;

                        }
                        else if (lst_tres[i].str_result.Contains("Skipped") && container != null)
                        {
                            container.Background = Brushes.LightGreen;

                        }

                        else if (lst_tres[i].name == GetNameById(current_test) && container != null)
                        {
                            container.Background = Brushes.Yellow;

                        }

                    }
                    catch (Exception) { }
                }
                // The finished state gets exactly one final repaint above and is then reset to
                // NONE, so later ticks leave this branch alone.
                if (curr_test == TestState.FINISHED_AUTO)
                {
                    SetCurrentTest(TestState.NONE);
                }
            }
            else if (curr_test == TestState.FINISHED_FREE)
            {
                // The free tab is updated once when the message thread reports the free test as
                // finished, and the state then goes back to NONE.
                UpdateFreeTabState();
                SetCurrentTest(TestState.NONE);
            }
            if (update_POPUP)
            {
                // popupmessage is written by the message thread before it raises update_POPUP.
                tb_UserMsg.Text = popupmessage;
                SetUpdatePopup(false);
            }
            if (update_T3T4_result)
            {
                // The flag is cleared first. The T3/T4 measurements are then recomputed and every
                // auto entry is pushed into the list view.
                update_T3T4_result = false;
                UpdateAutoTestMeasurements();
                for (byte i = 0; i < lst_auto.Count; i++)
                {
                    UpdateTestResult(lst_auto[i].name, lst_auto[i].measured, lst_auto[i].str_result);
                }
                PrintLog("T3T4 result update");
            }
        }

        /// <summary>
        /// Updates every row whose name matches, so duplicate names all receive the value, and
        /// refreshes the view after each match. A name that matches nothing changes nothing.
        /// </summary>
        private void UpdateTestResult(string name, float value_t, string res)
        {

            for (int i = 0; i < lst_tres.Count; i++)
            {
                if (lst_tres[i].name == name)
                {
                    lst_tres[i].measured = value_t;
                    lst_tres[i].str_result = res;

                    listViewAuto.Items.Refresh();
                }
            }

        }

        /// <summary>
        /// Does the same copy as UpdateTestResult but leaves listViewAuto alone. It is called from
        /// the message thread, and the view is refreshed later when the timer sees update_AUTO.
        /// </summary>
        private void SyncResultsFromAuto()
        {
            for (byte i = 0; i < lst_auto.Count; i++)
            {
                for (int j = 0; j < lst_tres.Count; j++)
                {
                    if (lst_tres[j].name == lst_auto[i].name)
                    {
                        lst_tres[j].measured = lst_auto[i].measured;
                        lst_tres[j].str_result = lst_auto[i].str_result;

                    }
                }
            }
        }

        /// <summary>
        /// Each flag has its own lock object. The message thread and the timer handler both write
        /// the flags through these setters.
        /// </summary>
        private void SetUpdateUi(bool value)
        {
            lock (lockUIset)
            {
                update_UI = value;
            }
        }

        private void SetUpdateAuto(bool value)
        {
            lock (lockAUTOset)
            {
                update_AUTO = value;
            }
        }

        private void SetUpdatePopup(bool value)
        {
            lock (lockPOPUPset)
            {
                update_POPUP = value;
            }
        }

        private void SetUpdateGrid(bool value)
        {
            lock (lockGRIDset)
            {
                update_GRID = value;
            }
        }

        /// <summary>
        /// curr_test and last_status are set under the same lock, so a reader holding lockTest sees
        /// both with the same value.
        /// </summary>
        private void SetCurrentTest(TestState state)
        {
            lock (lockTest)
            {
                curr_test = state;
                last_status = state;
            }
        }


        private void LoadBenchSettings()
        {
            bench_setting.KF = AppConfig.ReadFlowmeterKFactor();
            bench_setting.IP_Address = AppConfig.ReadBoardAddress();
            // The port number is stored as text in the bench settings.
            bench_setting.PortNumber = AppConfig.ReadBoardPort().ToString();

        }



        /**
* \brief      il thread che gestisce la comunicazione con la scheda .
*   viene invocata con un evento
* \param[] none
* \retval none
*/
        private void StartIuThread()
        {
            // The flag must be true before Start; otherwise ProcessThreadMessages would skip its
            // loop and the thread would end at once.
            run_IU_th = true;
            readerStart = new ThreadStart(ProcessThreadMessages);
            thread = new Thread(readerStart);
            // The message thread runs in a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }



        private void StartTcpThread()
        {

            // The flag is set before Start so the receive loop runs. Clearing it ends the loop
            // once the current connection is shut down.
            run_th_tcp = true;
            ts_tcp = new ThreadStart(RunTcpReceiveLoop);
            thread_tpc = new Thread(ts_tcp);
            thread_tpc.Start();
        }


        /**
       * \brief      thread che server per gestire la comunicazione tcp per l'ottenimento delle specifiche delle iniezioni.
       *  Come da specifiche non devo connettermi sempre, ma come server aspetto la connessione del client
       * \param[] none
       * \retval none
       */
        private void RunTcpReceiveLoop()
        {
            // Listens as a server on the acquisition port. If listening fails, the error is logged
            // and the thread returns with no retry.
            tcp_Sock = new NetworkConnection(AppConfig.ReadAcquisitionPort(), 1, 0, "");
            if (!tcp_Sock.StartListening())
            {
                PrintLogError("Tcp listen failed on port " + AppConfig.ReadAcquisitionPort().ToString());
                return;
            }
            bool first_file = true;
            // The socket is passed by reference to AcceptClient on each pass and shut down at the
            // end of that pass.
            curr_tcpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // A single ReceiveFromClient call fills this buffer, so each saved file holds at most
            // one buffer length of bytes from one receive.
            var buffer = new byte[ResourceAccessor.GetInt(170)];

            int bytes_read = 0;
            Thread.Sleep(ResourceAccessor.GetInt(265));
            // Each pass handles one connection: accept, one receive, save the payload, then shut
            // the socket down.
            while (run_th_tcp)
            {
                tcp_Sock.AcceptClient(ref curr_tcpSocket);
                if (tcp_Sock.IsSocketConnected(ref curr_tcpSocket))
                {
                    PrintLog(StringResources.GetString(6333));
                    curr_tcpSocket.ReceiveTimeout = ResourceAccessor.GetInt(290);
                    tcp_Sock.ReceiveFromClient(ref curr_tcpSocket, ref buffer, ref bytes_read);
                    if (bytes_read != 0)
                    {
                        // A payload no larger than the size threshold is logged and dropped; a
                        // zero count is reported as a disconnect.
                        if (bytes_read > ResourceAccessor.GetInt(291))
                        {
                            string salvapath = "";
                            // The save path alternates for each payload that is kept: the first
                            // goes to the first path, the second to the other, the third to the
                            // first again. Dropped payloads do not flip the toggle.
                            if (first_file)
                            {
                                first_file = false;
                                salvapath = StringResources.GetString(6282);
                            }
                            else
                            {
                                first_file = true;
                                salvapath = StringResources.GetString(6297);
                            }
                            // FileMode.Create truncates any file already at that path.
                            // BinaryWriter writes the raw bytes, and the encoding only matters for
                            // string writes.
                            using (var stream = new FileStream(salvapath, FileMode.Create))
                            {
                                using (BinaryWriter writer = new BinaryWriter(stream, System.Text.Encoding.UTF8))
                                {
                                    writer.Write(buffer, 0, bytes_read);
                                }

                            }
                            // The folder name is relative to the working directory: a timestamp,
                            // then the current serial or, when the serial is empty,
                            // serial_counter. With serial "A1" the name ends in "_A1_".
                            string folder = "TestComplete_" + DateTime.Now.ToString(StringResources.GetString(6381));
                            if (current_serial != "")
                            {
                                folder += "_" + current_serial + "_";
                            }
                            else
                            {
                                folder += "_" + serial_counter.ToString() + "_";
                            }
                            if (!Directory.Exists(folder))
                            {
                                Directory.CreateDirectory(folder);
                            }
                            folder += Path.DirectorySeparatorChar;

                            InjectorDescription injector_desc = InjectorConfigLoader.GetInjector();
                            // Three models from the resources get a label from
                            // BuildMeasurementLabel. Any other model is passed to the inrush time
                            // analysis instead.
                            string indexes = injector_desc.Model + "_" + injector + "_";
                            bool label_model = injector_desc.Model == StringResources.GetString(6392) ||
                                injector_desc.Model == StringResources.GetString(6387) ||
                                injector_desc.Model == StringResources.GetString(6346);
                            // AwaitingReply only decides whether the fixed resource fragment is
                            // added before the timestamp in the copy's name. With overwrite set to
                            // true, a copy whose name repeats within the timestamp's resolution
                            // replaces the earlier one.
                            if (MbbCommandClient.AwaitingReply)
                            {
                                if (label_model)
                                {
                                    string method = BuildMeasurementLabel(salvapath);
                                    File.Copy(salvapath, folder + indexes + method + DateTime.Now.ToString(StringResources.GetString(6340)), true);
                                }
                                else
                                {
                                    LogMeasurementBip(injector_desc.Model, salvapath);
                                    File.Copy(salvapath, folder + indexes + DateTime.Now.ToString(StringResources.GetString(6340)), true);
                                }
                            }
                            else if (label_model)
                            {
                                string method = BuildMeasurementLabel(salvapath);
                                File.Copy(salvapath, folder + indexes + method + StringResources.GetString(6357) + DateTime.Now.ToString(StringResources.GetString(6340)), true);
                            }
                            else
                            {
                                LogMeasurementBip(injector_desc.Model, salvapath);
                                File.Copy(salvapath, folder + indexes + StringResources.GetString(6357) + DateTime.Now.ToString(StringResources.GetString(6340)), true);
                            }
                        }
                        else
                        {
                            PrintLog("Wrong size of buffer" + bytes_read.ToString());
                        }
                    }
                    else
                    {
                        PrintLog("Disconnected Tcp sock");
                    }
                }
                tcp_Sock.ShutdownSocket(ref curr_tcpSocket);
                PrintLog("Tcp connection closed");
            }

        }

        /**
      * \brief      funzione per aprire una finestra di dialogo e caricare un messaggio da file.
      * \param[] none
      * \retval none
      */
        private void BrowseFile()
        {
            // The label that is returned is thrown away. Only the results BuildMeasurementLabel
            // adds to meas_time remain.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            bool? result = openFileDialog.ShowDialog();

            if (result == true)
            {
                BuildMeasurementLabel(openFileDialog.FileName);
            }
        }




        /**
      * \brief      funzione per memorizzare le misure lette da file.
      * \param[] none
      * \retval none
      */
        private string BuildMeasurementLabel(string path)
        {
            string method = "";
            TestRecord resu = InjectorConfigLoader.GetTestRecord(current_test);
            if (resu.Name.Contains("Low Flow"))
            {
                TimingResult report = meas_time.BuildPointResult(path, resu);
                // The same local is reused: name and time are overwritten before each
                // AddTimeResult.
                NamedTime t3t4 = default(NamedTime);
                t3t4.name = "";
                // Removing "SC_T3" first means the special-current token cannot trigger the normal
                // T3 check. For example, the description "T3 SC_T4" gives "_NCV_t3_SCV_t4", while
                // "SC_T4" alone gives only "_SCV_t4".
                if (resu.Description.Replace("SC_T3", "").Contains("T3"))
                {
                    t3t4.name = "NormalCurrent_T3";
                    t3t4.time = report.NcvTime3;
                    meas_time.AddTimeResult(t3t4);
                    method += "_NCV_t3";
                }

                if (resu.Description.Replace("SC_T4", "").Contains("T4"))
                {
                    t3t4.name = "NormalCurrent_T4";
                    t3t4.time = report.NcvTime4;
                    meas_time.AddTimeResult(t3t4);
                    method += "_NCV_t4";
                }
                if (resu.Description.Contains("SC_T3"))
                {
                    t3t4.name = "SpecialCurrent_T3";
                    t3t4.time = report.ScvTime3;
                    meas_time.AddTimeResult(t3t4);
                    method += "_SCV_t3";
                }

                if (resu.Description.Contains("SC_T4"))
                {
                    t3t4.name = "SpecialCurrent_T4";
                    t3t4.time = report.ScvTime4;
                    meas_time.AddTimeResult(t3t4);
                    method += "_SCV_t4";
                }
            }
            else if (resu.Name.Contains(StringResources.GetString(6560)))
            {
                try
                {
                    NamedValue speed = default(NamedValue);

                    int value_motor = meas_time.CalculateFlowRate(path, resu.MotorSpeed);

                    // Zero and the value equal to resource 170 both mean there is no usable speed,
                    // so nothing is added and the method stays empty.
                    if ((value_motor != 0) && (value_motor != ResourceAccessor.GetInt(170)))
                    {

                        speed.name = resu.MotorSpeed.ToString();
                        method = "Rpm_" + speed.name;
                        speed.value = value_motor;
                        meas_time.AddValueResult(speed);

                        PrintLogDebug(method + " ##succ to write:" + speed.value.ToString());
                    }
                }
                catch (Exception ex)
                {
                    PrintLogError(StringResources.GetString(6580) + ex.Message);
                    // On an exception the label still returns with the "Rpm_" prefix and no speed
                    // value.
                    method = "Rpm_";
                }
            }

            return method;
        }

        private void LogMeasurementBip(string model, string path)
        {
            // A new analyzer is used for each call, with the correction from the current injector
            // data.
            InrushAnalyzer bip = new InrushAnalyzer();

            try
            {
                int time_ms = bip.ComputeInrushTime(model, path, current_inj_data.Bip_Correction);

                // Zero and the two resource sentinel values are logged as errors. Only other times
                // are added to meas_bip.
                if (time_ms == 0 || time_ms == ResourceAccessor.GetInt(170) || time_ms == ResourceAccessor.GetInt(292))
                {
                    PrintLogError(StringResources.GetString(6624) + time_ms.ToString());
                }
                else
                {
                    meas_bip.Add(time_ms);
                    PrintLogDebug("##### BIP@:" + time_ms.ToString());
                }
            }
            catch (Exception e)
            {
                PrintLogError("Error processing data" + e.Message);
            }
        }

        /// <summary>
        /// Builds new result lists and a new analyzer, and hands the lists to that analyzer. It
        /// then adds a speed result for each file from path+1 up to path+(count−1), where count
        /// comes from resource 24; with a count of 4 it reads files 1, 2 and 3.
        /// </summary>
        private void ResetMeasurementData()
        {
            lstresT3T4 = new List<NamedTime>();
            lstresValveTest = new List<NamedValue>();
            meas_time = new InrushAnalyzer();
            meas_bip = new List<int>();
            meas_time.SetResultLists(lstresT3T4, lstresValveTest);
            last_T3T4 = default(TimingResult);
            result_T3T4 = new T3T4();
            string filepath = StringResources.GetString(6595);
            for (byte j = 1; j < ResourceAccessor.GetInt(24); j++)
            {
                NamedValue speed = default(NamedValue);
                int value_motor = meas_time.CalculateFlowRate(filepath + j.ToString(), ResourceAccessor.GetInt(61));
                if ((value_motor != 0) && (value_motor != ResourceAccessor.GetInt(170)))
                {
                    speed.name = StringResources.GetString(6442);
                    speed.value = value_motor;
                    meas_time.AddValueResult(speed);
                    PrintLogDebug(StringResources.GetString(6436) + speed.value.ToString());
                }
            }
        }

        /// <summary>
        /// Like ResetMeasurementData, but meas_bip is left as it is. It reads RPM1 to RPMn from a
        /// fixed relative path, using test record 4, and adds all four T3/T4 times from each file
        /// whatever the description says. The averages and corrected results are then computed from
        /// those times.
        /// </summary>
        private void InitializeMeasurementData()
        {
            byte j = 1;
            lstresT3T4 = new List<NamedTime>();
            lstresValveTest = new List<NamedValue>();
            meas_time = new InrushAnalyzer();
            meas_time.SetResultLists(lstresT3T4, lstresValveTest);
            last_T3T4 = default(TimingResult);
            TestRecord resu = InjectorConfigLoader.GetTestRecord(4);
            for (byte i = 0; i < ResourceAccessor.GetInt(7); i++)
            {
                var filepath = "..\\..\\..\\BancoIPC600_Programma_BB\\Debug\\Res\\RPM" + j.ToString();
                TimingResult report = meas_time.BuildPointResult(filepath, resu);
                NamedTime t3t4 = default(NamedTime);

                t3t4.name = "NormalCurrent_T3";
                t3t4.time = report.NcvTime3;
                meas_time.AddTimeResult(t3t4);

                t3t4.name = "NormalCurrent_T4";
                t3t4.time = report.NcvTime4;
                meas_time.AddTimeResult(t3t4);

                t3t4.name = "SpecialCurrent_T3";
                t3t4.time = report.ScvTime3;
                meas_time.AddTimeResult(t3t4);

                t3t4.name = "SpecialCurrent_T4";
                t3t4.time = report.ScvTime4;
                meas_time.AddTimeResult(t3t4);

                j++;
            }
            ComputeT3T4Averages();
            CalculateCorrectedResults();

        }

        /// <summary>
        /// With two coils, both resistances must lie inside their inclusive ranges; with any other
        /// coil count only coil 1 is checked. For example, min 10 and max 12 accept 12. The skip
        /// setting forces a pass.
        /// </summary>
        private bool IsCoilResistanceValid()
        {
            bool retval = false;
            MeasRes setting = InjectorConfigLoader.BuildMeasResult();

            if (setting.number_of_coil == 2)
            {
                if (curr_device_info.resistance1 >= setting.min_coil1 &&
                    curr_device_info.resistance1 <= setting.max_coil1 &&
                    curr_device_info.resistance2 >= setting.min_coil2 &&
                    curr_device_info.resistance2 <= setting.max_coil2)
                {
                    retval = true;
                }
            }
            else if (curr_device_info.resistance1 >= setting.min_coil1 &&
                curr_device_info.resistance1 <= setting.max_coil1)
            {
                retval = true;
            }

            if (AppConfig.ReadSkipResistanceCheck())
            {
                retval = true;
            }

            return retval;
        }

        /// <summary>
        /// Registers this thread's queue as THREAD_FORM1 before the injector thread is started,
        /// then handles one dequeued message per pass. Ids are compared against resource values in
        /// order, so the first match wins. run_IU_th is checked once per handled message.
        /// </summary>
        private void ProcessThreadMessages()
        {
            MessageQueues queues = new MessageQueues();
            int thread_id = Thread.CurrentThread.ManagedThreadId;
            queues.AssignThreadQueue(thread_id, (int)ThName.THREAD_FORM1);
            new Injectors().StartTheadInjectors();

            while (run_IU_th)
            {
                ThMessage message = (ThMessage)queues.DequeueMessage((int)ThName.THREAD_FORM1);
                int id_message = message.id_message;

                if (id_message == ResourceAccessor.GetInt(169))
                {
                    // Stores the LAN state string that the timer reads to set the connection
                    // label.
                    curr_device_info.stato_lan = (string)message.message;
                }
                else if (id_message == ResourceAccessor.GetInt(275))
                {
                    try
                    {
                        if (logcomplete)
                        {
                            PrintLog((string)message.message);
                        }
                        // update_UI is raised even when parsing throws, so the timer still counts
                        // this as a response from the board.
                        ParseDeviceResponse((string)message.message);
                    }
                    catch (Exception ex)
                    {
                        PrintLog(StringResources.GetString(6497) + ex.Message);
                    }
                    SetUpdateUi(true);
                }
                else if (id_message == ResourceAccessor.GetInt(270))
                {
                    msg_text_box_auto = (string)message.message;
                    // Dispatcher.Invoke is synchronous, so this thread waits until the UI thread
                    // has shown the message.
                    this.Dispatcher.Invoke(new Action(UpdateAutoTestMessage));
                }
                else if (id_message == ResourceAccessor.GetInt(270) + 1)
                {
                    // Runs the current step and copies its results into lst_tres. RunAutoTest
                    // returns popup text or null; null means the measurements are recomputed. The
                    // state then stays AUTO_TEST while the autotest runs, or becomes
                    // FINISHED_AUTO, which the timer repaints once and then resets.
                    string step_result = RunAutoTestStep(current_test);
                    bool step_matched = false;
                    if (step_result.Contains(StringResources.GetString(6893)))
                    {
                        step_matched = true;
                    }
                    SyncResultsFromAuto();
                    popupmessage = RunAutoTest(step_matched);
                    if (popupmessage != null)
                    {
                        SetUpdatePopup(true);
                        if (remoteBDenabled)
                        {
                            MotorCommands.SetSpeed(motor_speed);
                        }
                    }
                    else
                    {
                        try
                        {
                            UpdateAutoTestMeasurements();
                        }
                        catch (Exception ex)
                        {
                            PrintLogError(StringResources.GetString(6881) + ex.Message);
                        }
                    }
                    SetUpdateAuto(true);
                    SetCurrentTest(autotest_running ? TestState.AUTO_TEST : TestState.FINISHED_AUTO);
                }
                else if (id_message == ResourceAccessor.GetInt(270) + 2)
                {
                    // Start request. In an auto test, when the coil resistance is valid, the
                    // checked valve's data is queued to the injector test thread. With remote
                    // control the motor speed is set and the motor started first, and the grid and
                    // speed display are then flagged.
                    if (curr_test == TestState.AUTO_TEST)
                    {
                        if (IsCoilResistanceValid())
                        {
                            ThMessage request = default(ThMessage);
                            request.id_message = ResourceAccessor.GetInt(293);
                            current_test = GetCheckedValveId();
                            current_inj_data = ToInjectorData(current_test);
                            request.message = current_inj_data;
                            new MessageQueues().EnqueueMessage(request, (int)ThName.THREAD_TEST_INJ);
                            if (remoteBDenabled)
                            {
                                MotorCommands.SetSpeed(motor_speed);
                                MotorCommands.StartMotor();
                                popupmessage = StringResources.GetString(6527) + motor_speed.ToString();
                                SetUpdatePopup(true);
                            }
                            else
                            {
                                popupmessage = StringResources.GetString(6491) + motor_speed.ToString();
                                SetUpdatePopup(true);
                            }
                            SetUpdateGrid(true);
                            this.Dispatcher.Invoke(new Action(ShowAutoTestSpeed));
                        }
                        else
                        {
                            popupmessage = StringResources.GetString(6843);
                            ShowAutoTestError(popupmessage);
                            SetUpdatePopup(true);
                        }
                    }
                    else if (curr_test == TestState.FREE_TEST)
                    {
                        if (IsCoilResistanceValid())
                        {
                            // A free test queues the injector data under a different message id
                            // from the auto test.
                            ThMessage request = default(ThMessage);
                            request.id_message = ResourceAccessor.GetInt(265);
                            request.message = FetchInjectorData();
                            new MessageQueues().EnqueueMessage(request, (int)ThName.THREAD_TEST_INJ);
                        }
                        else
                        {
                            popupmessage = StringResources.GetString(6843);
                            ShowAutoTestError(popupmessage);
                            SetUpdatePopup(true);
                        }
                    }
                    else if (curr_test == TestState.NONE && req_store_zeroc && zero_cable_exec)
                    {
                        // Both flags are cleared before saving, so each request stores the
                        // zero-cable value once.
                        req_store_zeroc = false;
                        zero_cable_exec = false;
                        SaveZeroCable(last_zero);
                        popupmessage = StringResources.GetString(6809);
                        SetUpdatePopup(true);
                    }
                }
                else if (id_message == ResourceAccessor.GetInt(280))
                {
                    msg_text_box_auto = (string)message.message;
                    // The abort text is stored in msg_text_box_auto and then passed on.
                    AbortAutoTest(msg_text_box_auto);
                }
                else if (id_message == ResourceAccessor.GetInt(269))
                {
                    // Only marks the state; the timer handles the free tab and the reset to NONE.
                    SetCurrentTest(TestState.FINISHED_FREE);
                }
                else if (id_message == ResourceAccessor.GetInt(267))
                {
                    new LicenseReader().CheckActivation();
                    // The loop ends after this message, once the activation check has returned.
                    run_IU_th = false;
                }
            }
        }

        /// <summary>
        /// Clears every lst_auto entry and marks every lst_tres row Skipped, which the timer paints
        /// light green. It then rebuilds the result lists and the analyzer as ResetMeasurementData
        /// does, without the RPM file loop. It refreshes listViewAuto directly, so it belongs on
        /// the UI thread.
        /// </summary>
        private void ResetAutotests()
        {
            for (byte i = 0; i < lst_auto.Count; i++)
            {
                lst_auto[i].execute = false;
                lst_auto[i].measured = 0;
                lst_auto[i].str_result = "";
            }
            for (int j = 0; j < lst_tres.Count; j++)
            {
                lst_tres[j].measured = 0;
                lst_tres[j].str_result = "Skipped";
                listViewAuto.Items.Refresh();
            }
            lstresT3T4 = new List<NamedTime>();
            lstresValveTest = new List<NamedValue>();
            meas_time = new InrushAnalyzer();
            meas_bip = new List<int>();
            meas_time.SetResultLists(lstresT3T4, lstresValveTest);
            last_T3T4 = default(TimingResult);
            result_T3T4 = new T3T4();

        }
    }


}
