/*
 * Parses text responses from the test bench, keeps the auto-test list in step with the measured
 * values, and drives the injector-selection screen. A response string goes into
 * ParseDeviceResponse, which uses SplitResponseFields to cut it into fields. It then writes flow,
 * door, resistance and counter values into curr_device_info and queues ThMessage notifications.
 * RunAutoTestStep and UpdateAutoTestMeasurements later copy those values into lst_auto entries. A
 * model button sets builder and lists that folder's files, and OnSelectInjectorClick loads the
 * chosen file, checks licence and key, then enables the tabs and loads the auto tests.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Ipc600
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        #region thread_gui

        /// <summary>
        /// For every lst_auto entry flagged execute, copies one curr_device_info value into
        /// measured, picked by which resource string the entry name contains. The checks run in
        /// order, so a name matching several strings takes the first match. Entries with no match
        /// keep their previous measured value.
        /// </summary>
        void UpdateAutoTestMeasurements()
        {
            for (byte cnt = 0; cnt < lst_auto.Count; cnt++)
            {
                if (lst_auto[cnt].execute)
                {
                    if (lst_auto[cnt].name.Contains(StringResources.GetString(6848)))
                    {
                        lst_auto[cnt].measured = (float)curr_device_info.ncvt4;
                    }
                    else if (lst_auto[cnt].name.Contains(StringResources.GetString(6873)))
                    {
                        lst_auto[cnt].measured = (float)curr_device_info.ncvt3;
                    }
                    else if (lst_auto[cnt].name.Contains(StringResources.GetString(6878)))
                    {
                        lst_auto[cnt].measured = (float)curr_device_info.scvt4;
                    }
                    else if (lst_auto[cnt].name.Contains(StringResources.GetString(6871)))
                    {
                        lst_auto[cnt].measured = (float)curr_device_info.scvt3;
                    }
                }
            }
        }

        /// <summary>
        /// Handles only the first lst_auto entry whose id equals x, because of the break below. It
        /// returns current_inj_data.testname, or an empty string when no entry has that id. The
        /// branches are tried in order: test-name matches first, then meas_enable, then an
        /// informational fallback.
        /// </summary>
        string RunAutoTestStep(byte x)
        {
            string result_str = "";

            for (byte cnt = 0; cnt < lst_auto.Count; cnt++)
            {
                if (lst_auto[cnt].id == x)
                {
                    lst_auto[cnt].execute = true;

                    #region Print test information

                    result_str = current_inj_data.testname;

                    if (current_inj_data.testname.Contains(StringResources.GetString(6700)))
                    {
                        lst_auto[cnt].str_result = StringResources.GetString(6691);
                        PrintLog(StringResources.GetString(6714));
                    }
                    else if (current_inj_data.testname.Contains(StringResources.GetString(6708)))
                    {
                        // The average is computed before pressure_test is read, so the entry
                        // stores whatever value this call leaves there.
                        ComputePressureAverage();
                        lst_auto[cnt].measured = curr_device_info.pressure_test;

                        // When store_data_inj is set, the range check is skipped and the entry
                        // gets the same text as the informational branch. Otherwise the bounds are
                        // inclusive: with MinPressure 10 and MaxPressure 20, a reading of exactly
                        // 20 gets the 6671 text.
                        if (store_data_inj)
                            lst_auto[cnt].str_result = StringResources.GetString(6691);
                        else if (curr_device_info.pressure_test >= current_inj_data.MinPressure && curr_device_info.pressure_test <= current_inj_data.MaxPressure)
                            lst_auto[cnt].str_result = StringResources.GetString(6671);
                        else
                            lst_auto[cnt].str_result = StringResources.GetString(6658);

                        PrintLog(StringResources.GetString(6681) + lst_auto[cnt].str_result);

                    }
                    else if (current_inj_data.testname.Contains(StringResources.GetString(6675)))
                    {
                        // Same inclusive range check as pressure, using MinBip and MaxBip, but
                        // without the store_data_inj bypass.
                        ComputeBipAverage();
                        lst_auto[cnt].measured = curr_device_info.bip;
                        if (curr_device_info.bip >= current_inj_data.MinBip && curr_device_info.bip <= current_inj_data.MaxBip)
                            lst_auto[cnt].str_result = StringResources.GetString(6671);
                        else
                            lst_auto[cnt].str_result = StringResources.GetString(6658);

                        PrintLog(StringResources.GetString(6679) + lst_auto[cnt].str_result);
                    }
                    else if (current_inj_data.meas_enable)
                    {
                        // The entry name chooses which flux field receives last_fluxinj, and two
                        // different names both feed flux2. measured is zeroed here, but both
                        // branches below overwrite it.
                        if (lst_auto[cnt].name.Contains(StringResources.GetString(6762)))
                        {
                            lst_auto[cnt].measured = 0;
                            curr_device_info.flux2 = curr_device_info.last_fluxinj;
                        }
                        else if (lst_auto[cnt].name.Contains(StringResources.GetString(6752)))
                        {
                            lst_auto[cnt].measured = 0;
                            curr_device_info.flux2 = curr_device_info.last_fluxinj;
                        }
                        else if (lst_auto[cnt].name.Contains(StringResources.GetString(6759)))
                        {
                            lst_auto[cnt].measured = 0;
                            curr_device_info.flux1 = curr_device_info.last_fluxinj;

                        }
                        else if (lst_auto[cnt].name.Contains(StringResources.GetString(6779)))
                        {
                            lst_auto[cnt].measured = 0;
                            curr_device_info.flux_torque = curr_device_info.last_fluxinj;
                        }
                        else if (lst_auto[cnt].name.Contains(StringResources.GetString(6768)))
                        {
                            lst_auto[cnt].measured = 0;
                            curr_device_info.flux_rated = curr_device_info.last_fluxinj;
                        }

                        PrintLog(lst_auto[cnt].name + StringResources.GetString(6774) + curr_device_info.last_fluxinj.ToString());
                        // Deviation from nominal flow, rounded to ResourceAccessor.GetInt(4)
                        // decimals. For example, last_fluxinj 12.5 and nominalFlow 12.0 give 0.5.
                        var diferenza = (float)System.Math.Round((double)curr_device_info.last_fluxinj - current_inj_data.nominalFlow, ResourceAccessor.GetInt(4));
                        // Both branches judge pass or fail on the absolute last_fluxinj against
                        // the inclusive minFlow..maxFlow range, not on the deviation. They differ
                        // only in what they store. This branch keeps the absolute flow in measured
                        // and puts the deviation into the text. The else branch keeps the
                        // deviation in measured and writes only the pass/fail text.
                        if (current_man == StringResources.GetString(6728))
                        {
                            lst_auto[cnt].measured = curr_device_info.last_fluxinj;

                            if (curr_device_info.last_fluxinj >= current_inj_data.minFlow && curr_device_info.last_fluxinj <= current_inj_data.maxFlow)
                                lst_auto[cnt].str_result = diferenza.ToString() + StringResources.GetString(6734);
                            else
                                lst_auto[cnt].str_result = diferenza.ToString() + StringResources.GetString(6724);

                            PrintLog(StringResources.GetString(6746) + lst_auto[cnt].str_result);
                        }
                        else
                        {
                            lst_auto[cnt].measured = diferenza;

                            if (curr_device_info.last_fluxinj >= current_inj_data.minFlow && curr_device_info.last_fluxinj <= current_inj_data.maxFlow)
                                lst_auto[cnt].str_result = StringResources.GetString(6734);
                            else
                                lst_auto[cnt].str_result = StringResources.GetString(6724);

                            PrintLog(current_man + StringResources.GetString(6774) + lst_auto[cnt].str_result);
                        }

                    }
                    else
                    {
                        // Tests that match no known name and have meas_enable off are only marked
                        // with the informational text and logged.
                        lst_auto[cnt].str_result = StringResources.GetString(6691);
                        PrintLog(current_inj_data.testname + StringResources.GetString(6739));
                    }

                    #endregion Print test information

                    break;
                }
            }

            return result_str;
        }

        /// <returns>Restituisce un ArrayList contenente i dati, trasferiti da serial, parsati</returns>
        static System.Collections.ArrayList SplitResponseFields(string strData)
        {
            // Splits a trimmed response into fields at the separator characters. Each field is
            // trimmed at its start but not at its end. Text after the last separator is not added.
            // Call the separator sep: "a sep b sep c" yields a and b, and a string with no
            // separator yields an empty list.
            System.Collections.ArrayList retStr = new System.Collections.ArrayList();

            strData = strData.Trim(); // elimino gli spazi

            // Only slot 0 is set explicitly, and the remaining slots keep the default char value.
            // IndexOfAny matches those slots as well.
            char[] separators = new char[ResourceAccessor.GetInt(4)];
            separators[0] = (char)ResourceAccessor.GetInt(51);
            int index = strData.IndexOfAny(separators);

            while (index != -1) // fino a quando ci sono divisori
            {
                retStr.Add(strData.Substring(0, index)); // aggiungo la stringa fino al divisore
                strData = strData.Substring(index + 1).Trim();
                index = strData.IndexOfAny(separators);
            }

            return retStr;
        }

        /// <summary>
        /// Logs the error and winds down the test according to curr_test. From the GetInt(4) state
        /// it disables results, moves to the GetInt(10) state and refreshes the controls. From the
        /// GetInt(1) state it only moves to the GetInt(9) state. In every case it ends by queuing a
        /// ThMessage with id GetInt(266).
        /// </summary>
        void ShowAutoTestError(string s)
        {
            PrintLogError(StringResources.GetString(7085) + s);

            if (curr_test == (TestState)ResourceAccessor.GetInt(4))
            {
                SetResultsEnabled(false);
                SetCurrentTest((TestState)ResourceAccessor.GetInt(10));
                msg_text_box_auto = StringResources.GetString(7102);
                // Invoke is synchronous, so UpdateAutoTestStatus runs before msg_text_box_auto is
                // replaced two lines below. The later BeginInvoke progress update reads the second
                // text.
                this.Dispatcher.Invoke(new Action(UpdateAutoTestStatus));
                buttonStartAuto.Dispatcher.BeginInvoke((DispatcherPriority)ResourceAccessor.GetInt(19), new Action(SetStartAutoButtonText));
                listViewAuto.Dispatcher.BeginInvoke((DispatcherPriority)ResourceAccessor.GetInt(19), new Action(SetAutoListHitTestVisible));
                checkBoxNewInj.Dispatcher.BeginInvoke((DispatcherPriority)ResourceAccessor.GetInt(19), new Action(SetNewInjEnabled));
                msg_text_box_auto = StringResources.GetString(7052);
                labelAutoTestProgress.Dispatcher.BeginInvoke((DispatcherPriority)ResourceAccessor.GetInt(19), new Action(UpdateAutoTestProgress));
            }
            else if (curr_test == (TestState)ResourceAccessor.GetInt(1))
            {
                SetCurrentTest((TestState)ResourceAccessor.GetInt(9));
            }

            ThMessage tht = new ThMessage { id_message = ResourceAccessor.GetInt(266) };
            MessageQueues m = new MessageQueues();
            m.EnqueueMessage(tht, ResourceAccessor.GetInt(4));
        }

        /// <summary>
        /// Mirrors ShowAutoTestError, but carries the message in an AutoTestContext whose methods
        /// serve as the dispatcher callbacks. It also disables TabFreeTest and queues no ThMessage.
        /// </summary>
        void AbortAutoTest(string s)
        {
            AutoTestContext context = new AutoTestContext();
            context.Owner = this;
            context.message = s;

            PrintLogError(StringResources.GetString(7041) + context.message);

            if (curr_test == (TestState)ResourceAccessor.GetInt(4))
            {
                SetResultsEnabled(false);
                // The closure message is shown synchronously before the state changes and before
                // the queued control updates run.
                this.Dispatcher.Invoke(new Action(context.ShowClosureMessage));
                SetCurrentTest((TestState)ResourceAccessor.GetInt(10));
                buttonStartAuto.Dispatcher.BeginInvoke((DispatcherPriority)ResourceAccessor.GetInt(19), new Action(context.SetClosureStartButtonText));
                listViewAuto.Dispatcher.BeginInvoke((DispatcherPriority)ResourceAccessor.GetInt(19), new Action(context.SetClosureAutoListEnabled));
                checkBoxNewInj.Dispatcher.BeginInvoke((DispatcherPriority)ResourceAccessor.GetInt(19), new Action(context.SetClosureNewInjEnabled));
                TabFreeTest.Dispatcher.BeginInvoke((DispatcherPriority)ResourceAccessor.GetInt(19), new Action(context.SetClosureFreeTabEnabled));
            }
            else if (curr_test == (TestState)ResourceAccessor.GetInt(1))
            {
                SetCurrentTest((TestState)ResourceAccessor.GetInt(9));
            }
        }


        /// <summary>
        /// dopo aver ricevuto il messaggio di zero_cable eseguiti, se resistenze valide, aggiorno
        /// </summary>
        void ParseDeviceResponse(string strData)
        {
            // The first GetInt(9) characters form the command and the fields start at offset
            // GetInt(10). A string shorter than those offsets makes Substring throw
            // ArgumentOutOfRangeException.
            string command = strData.Substring(0, ResourceAccessor.GetInt(9));

            System.Collections.ArrayList strVals = SplitResponseFields(strData.Substring(ResourceAccessor.GetInt(10)));

            // A fixed decimal separator makes the numeric parsing below independent of the
            // machine's regional settings.
            System.Globalization.NumberFormatInfo mynumberformat = new System.Globalization.NumberFormatInfo();
            mynumberformat.NumberDecimalSeparator = StringResources.GetString(7147);

            if (command == StringResources.GetString(7149))
            {
                result_code = strVals[0].ToString();
                PrintLog(StringResources.GetString(7157) + result_code);
            }
            else if (command == StringResources.GetString(7137))
            {
                // The firmware revision is the first two fields joined, so this command needs at
                // least two fields.
                curr_device_info.revFW = strVals[0].ToString() + strVals[1].ToString();
            }
            else if (command == StringResources.GetString(7141))
            {
                curr_device_info.revFPGA = strVals[0].ToString();
            }
            else if (command == StringResources.GetString(7161))
            {
                // A serial number no longer than GetInt(4) characters is ignored, and the previous
                // value is kept.
                if (strVals[0].ToString().Length > ResourceAccessor.GetInt(4))
                    curr_device_info.SN_device = strVals[0].ToString();
            }
            else if (command == StringResources.GetString(7165))
            {
                // The first character of field 0 gives one door state and the second gives the
                // other, each compared with the char code GetInt(73). The first door raises an
                // auto-test error whenever it differs. The second does so only when the injector
                // category contains the 6968 string.
                string stell = (string)strVals[0];

                if (System.Convert.ToChar(stell.Substring(0, 1)) == ResourceAccessor.GetInt(73))
                    curr_device_info.door_eui = false;
                else
                {
                    curr_device_info.door_eui = true;
                    PrintLogDetail(StringResources.GetString(7114));
                    ShowAutoTestError(StringResources.GetString(7114));
                }

                if (System.Convert.ToChar(stell.Substring(1, 1)) == ResourceAccessor.GetInt(73))
                    curr_device_info.door_inj = false;
                else
                {
                    curr_device_info.door_inj = true;
                    PrintLogDetail(StringResources.GetString(7123));

                    if (InjectorConfigLoader.CurrInjDesc.Category != null && InjectorConfigLoader.CurrInjDesc.Category.Contains(StringResources.GetString(6968)))
                        ShowAutoTestError(StringResources.GetString(7123));
                }

                var cc = (string)strVals[1];
                // The injection flow is inversely proportional to cc times bench_setting.KF:
                // doubling cc halves the flow. A value of zero sets the flow to 0, and a negative
                // value leaves curr_fluxinj unchanged.
                double cc_num = double.Parse(cc, mynumberformat);
                curr_device_info.str_cc_inj = System.Convert.ToString(cc_num);

                if (cc_num == 0)
                    curr_device_info.curr_fluxinj = 0;
                else if (cc_num > 0)
                {
                    cc_num = ResourceAccessor.GetDouble(50) * (ResourceAccessor.GetDouble(1) / (cc_num * bench_setting.KF));
                    cc_num *= ResourceAccessor.GetDouble(22);
                    curr_device_info.curr_fluxinj = (float)System.Math.Round(cc_num, ResourceAccessor.GetInt(4));
                }

                // Rolling buffer update. A value not above the previous result is inserted at slot
                // 0, with the others shifted up and the top one dropped. A higher value drops slot
                // 0 and goes into slot GetInt(30). buf_fluxinj therefore needs at least
                // GetInt(30)+1 elements.
                if (curr_device_info.curr_fluxinj <= curr_device_info.old_fluxinj)
                {
                    for (int r = ResourceAccessor.GetInt(30); r > 0; r--)
                        buf_fluxinj[r] = buf_fluxinj[r - 1];
                    buf_fluxinj[0] = curr_device_info.curr_fluxinj;
                }
                else
                {
                    for (int r = 0; r < ResourceAccessor.GetInt(30); r++)
                        buf_fluxinj[r] = buf_fluxinj[r + 1];
                    buf_fluxinj[ResourceAccessor.GetInt(30)] = curr_device_info.curr_fluxinj;
                }
                // After sorting in ascending order, the element at rank GetInt(NUM_SHOT_FOR_AVE)
                // becomes the reported flow. It also becomes old_fluxinj, which decides the insert
                // direction on the next response.
                System.Array.Sort<float>(buf_fluxinj);

                curr_device_info.last_fluxinj = (float)buf_fluxinj[ResourceAccessor.GetInt(NUM_SHOT_FOR_AVE)];
                curr_device_info.old_fluxinj = (float)buf_fluxinj[ResourceAccessor.GetInt(NUM_SHOT_FOR_AVE)];

                curr_device_info.hightension = float.Parse((string)strVals[ResourceAccessor.GetInt(4)], mynumberformat);

                // The resistance block runs only when field GetInt(9) parses as zero or more. A
                // field that cannot be parsed throws FormatException.
                if (float.Parse((string)strVals[ResourceAccessor.GetInt(9)], mynumberformat) >= 0)
                {
                    float ncvt3 = 0;
                    float ncvt4 = 0;
                    // The zero-cable offsets are reloaded on every response. The active coil
                    // chooses which resistance is offset and rounded to one decimal, so a reading
                    // of 2.57 with offset 0.3 becomes 2.3.
                    ZeroCable zc = LoadZeroCable();
                    ncvt3 = zc.zero_cable1;
                    ncvt4 = zc.zero_cable2;

                    float resist = float.Parse((string)strVals[ResourceAccessor.GetInt(9)], mynumberformat);
                    float resist2 = float.Parse((string)strVals[ResourceAccessor.GetInt(9)], mynumberformat);

                    if (Injectors.current_coil == 1)
                    {
                        curr_device_info.resistance1 = resist - ncvt3;
                        curr_device_info.resistance1 = (float)System.Math.Round(curr_device_info.resistance1, 1);
                    }
                    else if (Injectors.current_coil == ResourceAccessor.GetInt(4))
                    {
                        curr_device_info.resistance2 = resist2 - ncvt4;
                        curr_device_info.resistance2 = (float)System.Math.Round(curr_device_info.resistance2, 1);
                    }

                    PrintLogError(StringResources.GetString(6972));

                    // With no test running and req_store_zeroc set, the raw reading becomes the
                    // new zero-cable value for the active coil, unless the resistance equals
                    // GetFloat(3). Category 6960 sets zero_cable_exec on coil 2, and any other
                    // category sets it on coil 1. The inactive coil's value in the local zc is
                    // zeroed.
                    if (curr_test == TestState.NONE && req_store_zeroc)
                    {
                        InjectorConfigLoader.InjectorDescription curr = InjectorConfigLoader.GetInjector();

                        if (Injectors.current_coil == 1 && curr_device_info.resistance1 != ResourceAccessor.GetFloat(3))
                        {
                            last_zero.zero_cable1 = resist;
                            curr_device_info.resistance1 = resist;
                            if (curr.Category != StringResources.GetString(6960))
                                zero_cable_exec = true;
                        }
                        else
                            zc.zero_cable1 = 0;

                        if (Injectors.current_coil == ResourceAccessor.GetInt(4) && curr_device_info.resistance2 != ResourceAccessor.GetFloat(3))
                        {
                            last_zero.zero_cable2 = resist2;
                            curr_device_info.resistance2 = resist2;
                            if (curr.Category == StringResources.GetString(6960))
                                zero_cable_exec = true;
                        }
                        else
                            zc.zero_cable2 = 0;
                    }

                    // This notification is queued on every response that carries a non-negative
                    // resistance field, whether or not zero-cable values were stored.
                    ThMessage th = new ThMessage { id_message = ResourceAccessor.GetInt(294) };
                    MessageQueues m_0 = new MessageQueues();
                    m_0.EnqueueMessage(th, ResourceAccessor.GetInt(4));
                }

                // The load cell value sits at field GetInt(15), so this command needs at least
                // GetInt(15)+1 fields.
                curr_device_info.loadcellvalue = Int32.Parse((string)strVals[ResourceAccessor.GetInt(15)], mynumberformat);
            }
            else if (command == StringResources.GetString(7153))
            {
                // Each status character is compared with the same char code, but the polarity
                // varies. A match sets encoder_ready and config_ok to true, while it sets
                // fault_rotation and high_pression to false.
                var status_ok = (string)strVals[0];

                if (System.Convert.ToChar(status_ok.Substring(0, 1)) == ResourceAccessor.GetInt(73))
                    curr_device_info.encoder_ready = true;
                else
                    curr_device_info.encoder_ready = false;

                if (System.Convert.ToChar(status_ok.Substring(1, 1)) == ResourceAccessor.GetInt(73))
                    curr_device_info.fault_rotation = false;
                else
                    curr_device_info.fault_rotation = true;

                if (System.Convert.ToChar(status_ok.Substring(ResourceAccessor.GetInt(4), 1)) == ResourceAccessor.GetInt(73))
                    curr_device_info.high_pression = false;
                else
                {
                    curr_device_info.high_pression = true;
                    PrintLog(StringResources.GetString(6926));
                    // The reset is requested on every response that reports high pressure, not
                    // only on the first one.
                    mbbClient.ResetHighPressure();
                }

                if (System.Convert.ToChar(status_ok.Substring(ResourceAccessor.GetInt(9), 1)) == ResourceAccessor.GetInt(73))
                    curr_device_info.config_ok = true;
                else
                    curr_device_info.config_ok = false;

                curr_device_info.counter_stroke = Int32.Parse((string)strVals[1], mynumberformat);
                curr_device_info.counter_rpm = Double.Parse((string)strVals[ResourceAccessor.GetInt(4)], mynumberformat);

                // Speed is GetDouble(50) divided by counter_rpm, rounded by Convert.ToInt32 to the
                // nearest integer, with ties going to even. A counter of zero or less yields 0 and
                // avoids a division by zero.
                if (curr_device_info.counter_rpm > 0)
                    curr_device_info.speed = System.Convert.ToInt32(ResourceAccessor.GetDouble(50) / curr_device_info.counter_rpm);
                else
                    curr_device_info.speed = 0;

                curr_device_info.curr_data_encoder = (string)strVals[ResourceAccessor.GetInt(9)];
                curr_device_info.curr_key_insert = (string)strVals[ResourceAccessor.GetInt(10)];

                // Speed and stroke count are queued as two separate messages, and only while
                // Injectors.SendDataEnabled() is true.
                if (Injectors.SendDataEnabled())
                {
                    ThMessage th_speed = new ThMessage { id_message = ResourceAccessor.GetInt(295), message = curr_device_info.speed };
                    ThMessage th_status = new ThMessage { id_message = ResourceAccessor.GetInt(296), message = curr_device_info.counter_stroke };

                    PrintLogDetail(StringResources.GetString(6935) + curr_device_info.counter_stroke.ToString());

                    MessageQueues m_0 = new MessageQueues();
                    m_0.EnqueueMessage(th_speed, ResourceAccessor.GetInt(4));
                    m_0.EnqueueMessage(th_status, ResourceAccessor.GetInt(4));
                }
            }
            else
            {
                // An unknown command is logged together with the whole raw response and changes no
                // state.
                PrintLog(StringResources.GetString(7011) + strData);
            }
        }

        #endregion

        #region buttons

        /// <summary>
        /// Each model button stores its resource folder name in builder before listing files.
        /// OnSelectInjectorClick later prefixes the chosen file name with this folder.
        /// </summary>
        void SelectModelOneClick(object sender, RoutedEventArgs e)
        {
            builder = StringResources.GetString(7026);
            LoadInjectorFiles(builder);

        }

        void SelectModelTwoClick(object sender, RoutedEventArgs e)
        {
            builder = StringResources.GetString(6984);

            LoadInjectorFiles(builder);
        }

        private void SelectModelThreeClick(object sender, RoutedEventArgs e)
        {
            builder = StringResources.GetString(6977);

            LoadInjectorFiles(builder);
        }

        private void SelectModelFourClick(object sender, RoutedEventArgs e)
        {
            builder = StringResources.GetString(7005);

            LoadInjectorFiles(builder);
        }

        private void SelectModelFiveClick(object sender, RoutedEventArgs e)
        {
            builder = StringResources.GetString(6997);

            LoadInjectorFiles(builder);
        }

        /// <summary>
        /// Lists the file names that match the resource pattern under the base directory plus the
        /// model folder, binds them to ListBoxInj and attaches the search filter. Any exception,
        /// such as a missing folder, shows a message box and leaves the previous list bound.
        /// injector is cleared in both cases.
        /// </summary>
        void LoadInjectorFiles(string path)
        {
            string nameDir = AppDomain.CurrentDomain.BaseDirectory + StringResources.GetString(5293) + path;
            string searchPattern = StringResources.GetString(5305);

            List<string> fileNames = new List<string>();

            try
            {
                var files = System.IO.Directory.GetFiles(nameDir, searchPattern);
                for (int i = 0; i < files.Length; i++)
                {
                    String file = files[i];
                    fileNames.Add(System.IO.Path.GetFileName(file));
                }

                ListBoxInj.ItemsSource = fileNames;

                var view = System.Windows.Data.CollectionViewSource.GetDefaultView(ListBoxInj.ItemsSource);
                view.Filter = MatchesSearchText;
            }
            catch (Exception)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(StringResources.GetString(5309), StringResources.GetString(5253), MessageBoxButton.OK, (MessageBoxImage)ResourceAccessor.GetInt(26));
            }

            injector = "";
        }

        /// <summary>
        /// Refreshing the default view makes MatchesSearchText run again for every file name.
        /// </summary>
        void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            if (ListBoxInj.ItemsSource != null)
                System.Windows.Data.CollectionViewSource.GetDefaultView(ListBoxInj.ItemsSource).Refresh();
        }
        /// <summary>
        /// An empty search box shows every item. Otherwise an item is shown when it contains the
        /// text, using the comparison mode given by GetInt(15).
        /// </summary>
        private bool MatchesSearchText(object item)
        {
            if (String.IsNullOrEmpty(textBoxSelect.Text))
                return true;
            else
                return ((item as string).IndexOf(textBoxSelect.Text, (StringComparison)ResourceAccessor.GetInt(15)) >= 0);
        }

        /// <summary>
        /// Only the two named tabs are touched. The second follows b unless the licence has expired
        /// and date_param's year equals GetInt(273). In that case it keeps its current state,
        /// whether b enables or disables.
        /// </summary>
        void SetTabsEnabled(bool b)
        {
            foreach (TabItem item in radTabControl1.Items)
            {
                if (item.Name == StringResources.GetString(5277))
                {
                    item.IsEnabled = b;
                }
                else if (item.Name == StringResources.GetString(5353))
                {
                    if (!lic_expired)
                        item.IsEnabled = b;
                    else if (date_param.Year != ResourceAccessor.GetInt(273))
                        item.IsEnabled = b;
                }
            }
        }

        /// <summary>
        /// Returns false only when the licence has expired and the release date is later than
        /// date_expired_lic. The date is parsed after one character is replaced with another.
        /// Convert.ToDateTime uses the current culture and throws on text it cannot parse.
        /// </summary>
        bool IsLicenseActive(string s)
        {
            bool d = true;
            if (lic_expired)
                if (System.Convert.ToDateTime(s.Replace((char)ResourceAccessor.GetInt(72), (char)ResourceAccessor.GetInt(69))) > date_expired_lic)
                    d = false;

            return d;
        }

        #endregion

        void OnSelectInjectorClick(object sender, RoutedEventArgs e)
        {
            var selectect_item = ListBoxInj.SelectedItem;
            if (selectect_item != null)
            {
                injector = (string)ListBoxInj.SelectedItem;
                // The file is loaded from builder plus a separator plus the selected name. A 5351
                // result means success. Other results are reported by the outer branches.
                string r = InjectorConfigLoader.LoadInjectorFiles(builder + StringResources.GetString(5349) + injector, ns_parameters);

                if (r == StringResources.GetString(5351))
                {
                    bool found = false;
                    InjectorConfigLoader.InjectorDescription iID = InjectorConfigLoader.GetInjector();

                    if (IsLicenseActive(iID.Release))
                    {
                        // found becomes true only when N2 is set and the inserted key matches it.
                        // Otherwise key reading is started when N2 is set, and the not-found
                        // message below is shown.
                        if (iID.N2 != null)
                        {
                            if (HasKey(curr_device_info.curr_key_insert, iID.N2))
                                found = true;
                            else
                                mbbClient.StartReadKey();
                        }

                        if (found)
                        {
                            mbbClient.StopReadKey();

                            InjectorConfigLoader.TestRecord[] ar = InjectorConfigLoader.GetTestRecords();
                            InjectorConfigLoader.TestRecord iLastCalibration = default(InjectorConfigLoader.TestRecord);
                            bool found2 = false;

                            // Takes the first test record whose name contains the 5342 string.
                            // When none matches, lastcol1val, lastcol2val, lasttrig1 and lasttrig2
                            // keep their earlier values.
                            foreach (InjectorConfigLoader.TestRecord item in ar)
                            {
                                if (item.Name != null)
                                    if (item.Name.Contains(StringResources.GetString(5342)))
                                    {
                                        iLastCalibration = item;
                                        found2 = true;
                                        break;
                                    }
                            }

                            if (found2)
                            {
                                lastcol1val = iLastCalibration.COIL1_OpeningTime;
                                lastcol2val = iLastCalibration.COIL2_OpeningTime;
                                lasttrig1 = iLastCalibration.SCV_PressureThreshold;
                                lasttrig2 = iLastCalibration.NCV_PressureThreshold;
                            }

                            labelInj.Content = ListBoxInj.SelectedItem;
                            labelInj.Foreground = System.Windows.Media.Brushes.CadetBlue;
                            // The select button is disabled once an injector is accepted, and the
                            // new-injector checkbox is reset to unchecked.
                            ButtonSelect.IsEnabled = false;

                            checkBoxNewInj.IsEnabled = true;

                            checkBoxNewInj.IsChecked = false;

                            SetTabsEnabled(true);

                            ShowDeviceDetails();

                            curr_device_info.family = iID.Family;

                            bool reference_loaded = false;

                            // Reference data is loaded only for the 5333 model, and
                            // reference_loaded passes the outcome to LoadAutoTests. The failure
                            // message is suppressed while the licence is expired.
                            if (iID.Model == StringResources.GetString(5333))
                            {
                                if (!LoadReferenceT3T4(curr_device_info.family))
                                {
                                    if (!lic_expired)
                                        Xceed.Wpf.Toolkit.MessageBox.Show(StringResources.GetString(5164), StringResources.GetString(5318), MessageBoxButton.OK, (MessageBoxImage)ResourceAccessor.GetInt(93));
                                }
                                else
                                    reference_loaded = true;
                            }


                            // The new-injector checkbox is shown only when SelfLearningNeeded
                            // equals the 5137 string. Hidden keeps its layout space.
                            if (iID.SelfLearningNeeded == StringResources.GetString(5137))
                                checkBoxNewInj.Visibility = Visibility.Visible;
                            else
                                checkBoxNewInj.Visibility = Visibility.Hidden;

                            LoadAutoTests(reference_loaded);

                        }
                        else
                        {
                            ShowDeviceDetails();
                            Xceed.Wpf.Toolkit.MessageBox.Show(StringResources.GetString(5141) + iID.N2, StringResources.GetString(5318), MessageBoxButton.OK, (MessageBoxImage)ResourceAccessor.GetInt(26));
                        }
                    }
                    else
                        Xceed.Wpf.Toolkit.MessageBox.Show(StringResources.GetString(5196), StringResources.GetString(5318), MessageBoxButton.OK, (MessageBoxImage)ResourceAccessor.GetInt(26));
                }
                else if (r == StringResources.GetString(5368))
                {
                    // The 5368 result gets its own message and icon. Any other result text is
                    // shown to the user as it stands.
                    Xceed.Wpf.Toolkit.MessageBox.Show(StringResources.GetString(5362), StringResources.GetString(5318), MessageBoxButton.OK, (MessageBoxImage)ResourceAccessor.GetInt(73));
                }
                else
                {
                    Xceed.Wpf.Toolkit.MessageBox.Show(r, StringResources.GetString(5318), MessageBoxButton.OK, (MessageBoxImage)ResourceAccessor.GetInt(26));
                }
            }
        }
    }
}
