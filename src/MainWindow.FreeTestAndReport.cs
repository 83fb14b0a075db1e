/*
 * These are event handlers and helpers for the main WPF window. Most free-test actions post an
 * ThMessage to a per-thread queue through MessageQueues, and the test thread takes it from there.
 * Injector parameters are read from the controls through the Dispatcher and packed into an
 * INJ_PIL_DATA for those messages. A printable FlowDocument report is built from the checked
 * entries in lst_tres, and log4net loggers are set up and written by name. Several static fields
 * (curr_test, show_chart, show_man_cart, log_complete, last_status) are shared with other parts of
 * the window, and InitializeLogging must run before PrintLogDetail can write anything.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using log4net;
using Inj_Ipc600 = Ipc600;

namespace Ipc600
{
    public partial class MainWindow : Window
    {
        
        /// <summary>
        /// Walks the list items with a separate index so that each item's generated container can
        /// be looked up. ContainerFromIndex returns null for rows that have no container yet, such
        /// as virtualized rows, and the empty catch lets those rows be skipped.
        /// </summary>
        private void ClearAutoTestRowColors()
        {
            int num_injector = 0;
            foreach (TestResult _testres in listViewAuto.Items)
            {
                ListViewItem itm = listViewAuto.ItemContainerGenerator.ContainerFromIndex(num_injector) as ListViewItem;
                try
                {
                    itm.Background = Brushes.White;
                }
                catch{

                }
                // The index advances even when the colour assignment fails, so it stays in step
                // with the foreach item.
                num_injector++;
            }
        }

        /// <summary>
        /// Shutdown runs in two separate try blocks, so a failure while closing connections still
        /// lets the exit messages reach the threads. Inside the first block the order matters: an
        /// exception from remoteBD.Disconnect skips closing the listener, stopping the timer and
        /// disconnecting mbbClient.
        /// </summary>
        private void StopRemoteConnection(object sender, EventArgs e)
        {
            try
            {
                if (remoteBDenabled)
                    remoteBD.Disconnect();

                tcp_Sock.CloseListener();
                dispatcherTimer.Stop();
                mbbClient.Disconnect();
            }
            catch {

            }
            try
            {
                // Clears the TCP run flag before the exit messages are queued.
                run_th_tcp = false;

                // The same message instance is enqueued three times, once for each thread named
                // below, and each enqueue carries TH_EXIT.
                ThMessage tm = new ThMessage();
                tm.id_message = (int)IdThMessage.TH_EXIT;
                MessageQueues thc = new MessageQueues();
                thc.EnqueueMessage(tm, (int)ThName.THREAD_FORM1);
                thc.EnqueueMessage(tm, (int)ThName.THREAD_TEST_INJ);
                thc.EnqueueMessage(tm, (int)ThName.THREAD_MANAG_BOARD);
            }
            catch {

            }
        }

        /// <summary>
        /// Toggles the free test. The toggle runs only when IsInjectorDoorReady returns false; a
        /// true result shows the license error box instead.
        /// </summary>
        private void OnStartFreeClick(object sender, RoutedEventArgs e)
        {

            bool door_ready = IsInjectorDoorReady();

            if (!door_ready)
            {
                // NONE moves to FREE_TEST and FREE_TEST moves to FINISHED_FREE. Any other state,
                // for example an auto test, falls through the switch with no effect.
                switch (curr_test)
                {
                    case TestState.NONE:
                        ButtonStartFree.Content = Inj_Ipc600.Properties.Resources.ButtonStartFree ;
                        SetCurrentTest(TestState.FREE_TEST);
                        ButtonUpdateFree.IsEnabled = true;

                        // The auto test tab and the stroke control stay locked while the free test
                        // runs. UpdateFreeTabState unlocks them again.
                        TabAutoTest.IsEnabled = false;
                        stroke_num.IsEnabled = false;
                        labelTestProgress.Content = Inj_Ipc600.Properties.Resources.PressStart;

                        // The free test starts by asking the test thread for a resistance
                        // measurement. ResetZeroCableRequest sends the same message id.
                        ThMessage tm = new ThMessage();
                        tm.id_message = (int)IdThMessage.RESISTANCE_MEAS;
                        MessageQueues thc = new MessageQueues();
                        thc.EnqueueMessage(tm, (int)ThName.THREAD_TEST_INJ);
                        checkBoxLoadCell.IsEnabled = true;

                        break;
                    case TestState.FREE_TEST:
                        SetCurrentTest(TestState.FINISHED_FREE);

                        // tm and thc were declared in the NONE section. Switch sections share one
                        // scope, so the names are visible here but must be assigned again before
                        // use.
                        tm = new ThMessage();
                        tm.id_message = (int)IdThMessage.STOP_CURRENT_TEST;
                        thc = new MessageQueues();
                        thc.EnqueueMessage(tm, (int)ThName.THREAD_TEST_INJ);

                        checkBoxLoadCell.IsEnabled = false;
                        break;
                }

            }
            else
                Xceed.Wpf.Toolkit.MessageBox.Show(Inj_Ipc600.Properties.Resources.InvalidLicense, 
                    StringResources.GetString(4704), MessageBoxButton.OK, MessageBoxImage.Error);


        }



        /// <summary>
        /// Chooses the update message from the check box. IsChecked is a bool?, so an indeterminate
        /// (null) state takes the plain UPDATE_FREE_TEST branch. show_man_cart is the value that
        /// ShowChart returns.
        /// </summary>
        private void OnLoadCellChecked(object sender, RoutedEventArgs e)
        {
            ThMessage tm = new ThMessage();
            if (checkBoxLoadCell.IsChecked == true)
            {
                tm.id_message = (int)IdThMessage.UPDATE_FREE_TEST_ACQ_LOADCELL;
                show_man_cart = true;
            }
            else
            {
                tm.id_message = (int)IdThMessage.UPDATE_FREE_TEST;
                show_man_cart = false;
            }

            // The message payload is a fresh snapshot of the current control values, taken by
            // FetchInjectorData.
            tm.message = FetchInjectorData();
            new MessageQueues().EnqueueMessage(tm, (int)ThName.THREAD_TEST_INJ);
        }

        /// <summary>
        /// Puts the free-test tab back into its idle state. The auto tab is re-enabled when the
        /// license has not expired, or when it has expired but date_param.Year differs from
        /// ResourceAccessor.GetInt(273). Otherwise the tab keeps whatever state it already had.
        /// </summary>
        void UpdateFreeTabState()
        {
            labelTestProgress.Visibility = Visibility.Hidden;
            if(!lic_expired)
            {
                TabAutoTest.IsEnabled = true;
            }
            else if(date_param.Year != ResourceAccessor.GetInt(273))
            {
                TabAutoTest.IsEnabled = true;
            }

            ButtonStartFree.Content = Inj_Ipc600.Properties.Resources.PressStart;
            ButtonStartFree.IsEnabled = true;
            groupBoxFree1.IsEnabled = true;
            groupBoxFree2.IsEnabled = true;
            ButtonUpdateFree.IsEnabled = false;

            ButtonUpdateFree.IsEnabled = false;
            stroke_num.IsEnabled = true;
        }
        
        /// <summary>
        /// Reads the controls inside Dispatcher.Invoke because WPF controls may only be touched on
        /// their owning thread. Invoke blocks until the delegate finishes, so single_data is filled
        /// before the lines after it run. When called on the UI thread itself, Invoke runs the
        /// delegate directly. GetValueOrDefault turns an empty control into the type's default,
        /// which is zero for numeric types.
        /// </summary>
        Injectors.INJ_PIL_DATA FetchInjectorData()
        {
            Injectors.INJ_PIL_DATA single_data = new Injectors.INJ_PIL_DATA();

            this.Dispatcher.Invoke(
              new Action(() =>
              {
                  // Copies the coil 1 open time into coil 2 for the current slot.
                  // current_integration is 1-based, so it must be at least 1 and no larger than
                  // the array lengths, or the indexer throws inside Invoke and the exception
                  // reaches the caller.
                  integration_times_coil2[current_integration - 1].open_time = integration_times_coil1[current_integration - 1].open_time;
                  single_data.open_time_coil1 = t_opencoil1.Value.GetValueOrDefault();
                  single_data.angle = angle_opencoil1.Value.GetValueOrDefault();
                  single_data.stroke = stroke_num.Value.GetValueOrDefault();
              }
              ));

             // Coil 2 always mirrors coil 1 here. For example, an open time of 1500 and an angle
             // of 30 on coil 1 give 1500 and 30 for coil 2.
             single_data.open_time_coil2 = single_data.open_time_coil1;
             single_data.angle2=single_data.angle;

            this.Dispatcher.Invoke(
               new Action(() =>
               {
                   // show_graph reports whether the speed graph tooltip is open at the moment of
                   // the snapshot.
                   single_data.show_graph = speedGraphToolTip.IsOpen;
               }
               ));
              return single_data;
        }

        private void OnAutoTestSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void OnInputKeyEvent(object sender, KeyEventArgs e)
        {
        }


        /// <summary>
        /// Directory.CreateDirectory does nothing if the folder already exists, so this is safe to
        /// run on every start. The work logger is configured before the banner is written so the
        /// banner reaches the new log. The dump folder is created next to the logs folder.
        /// </summary>
        private void InitializeLogging()
        {

           string startup_path= AppDomain.CurrentDomain.BaseDirectory+"/logs/";
           DirectoryInfo di = Directory.CreateDirectory(startup_path);

           LogSetup.ConfigureLogger("IPC600WorkLog", startup_path, true);

           log4net.ILog log = log4net.LogManager.GetLogger("IPC600WorkLog");
           log.Info("----------------------------------------------------------------------");
           // If AssemblyVersion is null, the null-conditional yields null and the concatenation
           // appends nothing.
           log.Info("Started app version " + UtilityHelpers.ApplicationInfo.AssemblyVersion?.ToString());
           log.Info("----------------------------------------------------------------------");

           Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "/dump");


           // log_complete stays at its default until this line runs, so PrintLogDetail writes
           // nothing before logging is initialised.
           log_complete = AppConfig.ReadCompleteLog();
        }

        /// <summary>
        /// These static helpers can be called without a window instance. Each call looks up its
        /// logger by name, and log4net hands back the same logger object for the same name.
        /// </summary>
        public static void PrintLog(String str_val)
        {
            log4net.ILog log = log4net.LogManager.GetLogger("IPC600WorkLog");
            log.Info(str_val);

        }
        public static void PrintLogError(String str_val)
        {
            log4net.ILog log = log4net.LogManager.GetLogger("IPC600ErrorLog");
            log.Error(str_val);

        }

        public static void PrintLogDebug(String str_val)
        {
            log4net.ILog log = log4net.LogManager.GetLogger("IPC600DebugLog");
            log.Debug(str_val);

        }

        /// <summary>
        /// Detail lines are written only when log_complete is true; otherwise the text is dropped
        /// without any output.
        /// </summary>
        public static void PrintLogDetail(String str_val)
        {
            if(log_complete)
            {
            log4net.ILog log = log4net.LogManager.GetLogger("IPC600completeLog");
                log.Info(str_val);

            }
        }

        /// <summary>
        /// Builds the report as a FlowDocument in this order: custom header, injector data, results
        /// table, then release and application info. col_num is 4 normally and 3 when
        /// checkBoxNewInj is checked, which drops the measured-value column. The first header
        /// paragraphs are built outside the try, so their exceptions reach the caller. Exceptions
        /// inside the try add an error paragraph, and the partly built document is still returned.
        /// </summary>
        private FlowDocument BuildReportDocument()
{
            int col_num = 4;
           
            if (checkBoxNewInj.IsChecked == true)
                col_num = 3;
          
            CustomReport customrep = LoadCustomReport();
            //сначала шапка
            InjectorConfigLoader.InjectorDescription inj_program = InjectorConfigLoader.GetInjector();



            FlowDocument document = new FlowDocument();
            // Height and width read the same ResourceAccessor entry, so the page has equal sides.
            document.PageHeight = ResourceAccessor.GetDouble(58);
            document.PageWidth = ResourceAccessor.GetDouble(58);
            document.FontFamily = new FontFamily("Courier New");
            document.FontSize = ResourceAccessor.GetDouble(59);
            // Обозначение программы
            Paragraph p_prog_name = new Paragraph();
            p_prog_name.FontSize = ResourceAccessor.GetDouble(8);
            p_prog_name.TextAlignment = TextAlignment.Left;
            p_prog_name.Inlines.Add(new Bold(new Run(Inj_Ipc600.Properties.Resources.ReportProgramm + customrep.name)));
            document.Blocks.Add(p_prog_name);

            Paragraph p_prog_address = new Paragraph();
            p_prog_address.FontSize = ResourceAccessor.GetDouble(52);
            p_prog_address.TextAlignment = TextAlignment.Left;
            p_prog_address.Inlines.Add(new Run(Inj_Ipc600.Properties.Resources.ReportProgrammAdress + customrep.address));
            document.Blocks.Add(p_prog_address);

            Paragraph p_note = new Paragraph();
            p_note.FontSize = ResourceAccessor.GetDouble(52);
            p_note.TextAlignment = TextAlignment.Left;
            p_note.Inlines.Add(new Run(Inj_Ipc600.Properties.Resources.ReportNote + customrep.note));
            document.Blocks.Add(p_note);

            // Empty Line
            try
            {
              
                // A light grey line separates the custom header from the injector data below it.
                Paragraph p_empty = new Paragraph();
                p_empty.FontSize = ResourceAccessor.GetDouble(52);
                p_empty.TextAlignment = TextAlignment.Left;
                p_empty.Inlines.Add(new Run("\n"));
                p_empty.Background = new SolidColorBrush(Colors.LightGray);
                document.Blocks.Add(p_empty);

                Paragraph manufact_b = new Paragraph();
                manufact_b.FontSize = ResourceAccessor.GetDouble(52);
                manufact_b.TextAlignment = TextAlignment.Left;
                manufact_b.Inlines.Add(new Run(Inj_Ipc600.Properties.Resources.ReportProgrammManufacturer + inj_program.Manufacturer));
                document.Blocks.Add(manufact_b);

                Paragraph p_code_device = new Paragraph();
                p_code_device.FontSize = ResourceAccessor.GetDouble(52);
                p_code_device.TextAlignment = TextAlignment.Left;

                p_code_device.Inlines.Add(new Run(Inj_Ipc600.Properties.Resources.ReportProgrammOrcode + textBoxOrcode.Text));
                document.Blocks.Add(p_code_device);
               //Серийный номер
                Paragraph p_ser_num_device = new Paragraph();
                p_ser_num_device.FontSize = ResourceAccessor.GetDouble(52);
                p_ser_num_device.TextAlignment = TextAlignment.Left;

                p_ser_num_device.Inlines.Add(new Run(Inj_Ipc600.Properties.Resources.ReportProgrammSerialNumber + textBoxSerialNumber.Text));
                document.Blocks.Add(p_ser_num_device);

                //Новый код
                Paragraph p_new_code = new Paragraph();
                p_new_code.FontSize = ResourceAccessor.GetDouble(52);
                p_new_code.TextAlignment = TextAlignment.Left;

               p_new_code.Inlines.Add(new Run(Inj_Ipc600.Properties.Resources.ReportProgrammNewCode + textBoxNewcode.Text));
                document.Blocks.Add(p_new_code);
                //Инжектор старого образца
               if (checkBoxNewInj.IsChecked == true)
               {
                   // Added only under the same check box condition that reduced col_num to 3.
                   Paragraph p_old_model = new Paragraph();
                   p_old_model.FontSize = ResourceAccessor.GetDouble(52);
                   p_old_model.TextAlignment = TextAlignment.Left;
                   p_old_model.Inlines.Add(new Bold(new Run(Inj_Ipc600.Properties.Resources.ReportProgrammOldModel) { Foreground = Brushes.Green }));
                   document.Blocks.Add(p_old_model);
               }


                //блок результатов

                Table tb_result = new Table();
                // Creates col_num + 2 columns: 6 when col_num is 4, and 5 when it is 3. ind_col is
                // i + 1. Columns 1, 2 and every even column are beige, and odd columns from 3 up
                // are steel blue. With col_num 4 the sequence is Beige, Beige, LightSteelBlue,
                // Beige, LightSteelBlue, Beige.
                int ind_col = 1;
                for (int i = 0; i <= col_num + 1; i++)
                {
                    tb_result.Columns.Add(new TableColumn { Width = GridLength.Auto });
                    if (ind_col == 1 || ind_col == 2)
                    {
                        tb_result.Columns[i].Background = Brushes.Beige;
                    }
                    else
                        if (ind_col % 2 == 0)
                        {
                            tb_result.Columns[i].Background = Brushes.Beige;
                        }
                        else
                        {
                            tb_result.Columns[i].Background = Brushes.LightSteelBlue;
                        }
                    ind_col++;
                }

                tb_result.RowGroups.Add(new TableRowGroup());
                tb_result.RowGroups[0].Rows.Add(new TableRow());
                TableRow curr_row = tb_result.RowGroups[0].Rows[0];
                curr_row.Background = Brushes.Silver;
                curr_row.FontSize = ResourceAccessor.GetDouble(51);
                curr_row.FontWeight = FontWeights.Bold;
                curr_row.Cells.Add(new TableCell(new Paragraph(new Run(Inj_Ipc600.Properties.Resources.ReportProgrammDeviceCode + inj_program.DeviceCode))));
                // The title cell spans col_num columns, not the full column count created above.
                curr_row.Cells[0].ColumnSpan = col_num;



                tb_result.RowGroups[0].Rows.Add(new TableRow());
                curr_row = tb_result.RowGroups[0].Rows[1];
                curr_row.FontSize = ResourceAccessor.GetDouble(51);
                curr_row.FontWeight = FontWeights.Bold;
                curr_row.Background = new SolidColorBrush(Colors.LightSkyBlue);
                // Cell spans add up to the column count: parameter (2), measured (only when
                // col_num is 4), tolerance, units and result. That gives 6 or 5 cells.
                TableCell curr_cell = new TableCell(new Paragraph(new Run(Inj_Ipc600.Properties.Resources.ReportProgrammParameter)));
                curr_cell.ColumnSpan = 2;
                curr_row.Cells.Add(curr_cell);
                if (col_num == 4)
                    curr_row.Cells.Add(new TableCell(new Paragraph(new Run(Inj_Ipc600.Properties.Resources.ReportProgrammMeasuredValue))));
                curr_row.Cells.Add(new TableCell(new Paragraph(new Run(Inj_Ipc600.Properties.Resources.ReportProgrammTolerance))));
                curr_row.Cells.Add(new TableCell(new Paragraph(new Run(Inj_Ipc600.Properties.Resources.ReportMeas))));
                curr_row.Cells.Add(new TableCell(new Paragraph(new Run(Inj_Ipc600.Properties.Resources.ReportResult))));
                // ind counts only the rows added for checked results. Data rows start at index 2
                // because rows 0 and 1 are the title and the column headings.
                byte ind = 0;


                //далее заполняем таблицу
                if (lst_tres != null)
                {
                    foreach (TestResult _tres in lst_tres)
                    {
                        // Results that are not checked are left out of the report entirely.
                        if(_tres.IsChecked)
                        {
                            tb_result.RowGroups[0].Rows.Add(new TableRow());
                            curr_row = tb_result.RowGroups[0].Rows[2 + ind];
                            curr_row.FontSize = ResourceAccessor.GetDouble(52);
                            curr_row.FontWeight = FontWeights.Normal;
                            TableCell cell1 = new TableCell(new Paragraph(new Run(_tres.name)));
                            cell1.ColumnSpan = 2;
                            curr_row.Cells.Add(cell1);

                            if (col_num == 4)
                                curr_row.Cells.Add(new TableCell(new Paragraph(new Run(_tres.measured.ToString()))));

                            curr_row.Cells.Add(new TableCell(new Paragraph(new Run(_tres.tollerance.ToString()))));

                            curr_row.Cells.Add(new TableCell(new Paragraph(new Run(_tres.units.ToString()))));
                            curr_row.Cells.Add(new TableCell(new Paragraph(new Run(_tres.str_result))));
                            curr_row.Cells[0].FontWeight = FontWeights.Bold;
                            ind+=1;

                        }
                    }
                   
                    // The date row follows the last result row and spans 6 columns whatever
                    // col_num is.
                    tb_result.RowGroups[0].Rows.Add(new TableRow());
                    curr_row = tb_result.RowGroups[0].Rows[ind + 2];
                    curr_row.Background = Brushes.LightGray;
                    curr_row.FontSize = ResourceAccessor.GetDouble(51);
                    curr_row.FontWeight = FontWeights.Normal;
                    curr_row.Cells.Add(new TableCell(new Paragraph(new Run(Inj_Ipc600.Properties.Resources.ReportDateTime + DateTime.Now.ToString()))));
                    curr_row.Cells[0].ColumnSpan = 6;

                    // The table is added to the document only inside the lst_tres null check. When
                    // lst_tres is null, the document ends after the injector data paragraphs.
                    document.Blocks.Add(tb_result);


                    foreach (TestResult _res in lst_tres)
                    {
                        if (_res.name.Contains(Inj_Ipc600.Properties.Resources.ReportCoefficientNumber) && _res.str_result.Contains(Inj_Ipc600.Properties.Resources.ReportKResultOK) || _res.name.Contains(Inj_Ipc600.Properties.Resources.ReportTPLA) && _res.str_result.Contains(Inj_Ipc600.Properties.Resources.ReportKResultOK) ||
                            _res.name.Contains(Inj_Ipc600.Properties.Resources.ReportTPLB) && _res.str_result.Contains(Inj_Ipc600.Properties.Resources.ReportKResultOK))
                        {

                            break;
                        }
                       
                    }


                    Paragraph releaseinfo = new Paragraph();
                    releaseinfo.FontSize = ResourceAccessor.GetDouble(52);
                    releaseinfo.TextAlignment = TextAlignment.Left;
                    releaseinfo.Inlines.Add(new Run(Inj_Ipc600.Properties.Resources.ReportReleaseInfo + inj_program.Release));
                    document.Blocks.Add(releaseinfo);


                    Paragraph appinfo = new Paragraph();
                    appinfo.FontSize = ResourceAccessor.GetDouble(52);
                    appinfo.TextAlignment = TextAlignment.Left;
                    appinfo.Inlines.Add(new Run(Inj_Ipc600.Properties.Resources.ReportApplicationInfo+ UtilityHelpers.ApplicationInfo.AssemblyVersion?.ToString()));
                    document.Blocks.Add(appinfo);

                    
                }
                

                // The table is already in the document's blocks by reference, so these settings
                // still show in the rendered report.
                tb_result.CellSpacing = ResourceAccessor.GetDouble(8);
                tb_result.Background = Brushes.White; 
            }

            catch (Exception ex)
            {
                // The error goes both to the work log and to the end of the report, so the preview
                // shows why it stopped early.
                PrintLog(Inj_Ipc600.Properties.Resources.ReportGenerateError + ex.Message);
                document.Blocks.Add(new Paragraph(new Run(Inj_Ipc600.Properties.Resources.ReportGenerateError + ex.Message)));
            }




            return document;
        }

        /// <summary>
        /// Rebuilds the report from the current state on every call, so the preview always reflects
        /// the latest results and text boxes.
        /// </summary>
        private void ShowReportPreview(object sender, RoutedEventArgs e)
        {
            
            

            FlowDocument doc = BuildReportDocument();

          
           
                fdsv.Document = doc;
                fdsv.IsEnabled = true;


            fdsv.Find();
        }



       

        /// <summary>
        /// The show_chart flag keeps repeated clicks from opening more than one chart window.
        /// CloseChart clears the flag, so the next click opens a new window.
        /// </summary>
        private void ToggleChart(object sender, RoutedEventArgs e)
        {
            if (show_chart == false)
            {
                show_chart = true;
                Chart graph = new Chart();
                graph.Show();
            }
        }

        

        public static void CloseChart()
        {
            show_chart = false;
        }

        /// <summary>
        /// Reads last_status, not curr_test, so the answer follows whatever last set last_status.
        /// </summary>
        public static bool AutoTestInProgress()
        {
            if (last_status == TestState.AUTO_TEST)
                return true;
            return false;
        }


        /// <summary>
        /// Returns show_man_cart, the flag set by the load cell check box, not show_chart.
        /// </summary>
        public static bool ShowChart()
        {
            return show_man_cart;
        }
        /// <summary>
        /// A matching password unlocks encoder editing and the zero button. The settings window
        /// closes whether the password matched or not. The string comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        private void VerifyPasswordAndClose(object sender, RoutedEventArgs e)
        {
            if (passwordBox.Password == AppConfig.ReadAdminPassword())
            {
                buttonSendEncoder.IsEnabled = true;
                textBoxEncoderVal.IsReadOnly = false;
                buttonZero.IsEnabled = true;
            }

            ChildWinSetting.Close();
        }

        /// <summary>
        /// Enter submits the password the same way the button does. Null event args are passed
        /// because VerifyPasswordAndClose does not read them.
        /// </summary>
        private void OnPasswordKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                VerifyPasswordAndClose(sender, null);
            }
        }

        /// <summary>
        /// Empty text is ignored without any message. Text that is not a number, or falls outside
        /// the inclusive range from ReadEncoderMin to ReadEncoderMax, shows the range error. For
        /// example, with a range of 0 to 1000, "1000" is sent while "1001" and "abc" are rejected.
        /// </summary>
        private void OnSendEncoderValue(object sender, RoutedEventArgs e)
        {
           
           string str_update = textBoxEncoderVal.Text;

           if (str_update!= "")
           {
                if(int.TryParse(str_update, out int int_update) && int_update>=AppConfig.ReadEncoderMin()&&  int_update<=AppConfig.ReadEncoderMax())
                {
                    // The text is sent exactly as typed, not the parsed number. Leading or
                    // trailing spaces that int.TryParse accepts are therefore sent as well.
                    mbbClient.SetEncoderValue(str_update);
                    Xceed.Wpf.Toolkit.MessageBox.Show(Inj_Ipc600.Properties.Resources.AckUpdateSuccessful, 
                    Inj_Ipc600.Properties.Resources.ConfigurationHeader, MessageBoxButton.OK, MessageBoxImage.Information);

                    // After a successful send, editing is locked again and the password must be
                    // entered again for another change.
                    buttonSendEncoder.IsEnabled = false;
                    textBoxEncoderVal.IsReadOnly = true;
                }
                else
                {
                    Xceed.Wpf.Toolkit.MessageBox.Show(Inj_Ipc600.Properties.Resources.ValueShouldLiesBetween+AppConfig.ReadEncoderMin().ToString()+
                        Inj_Ipc600.Properties.Resources.And+AppConfig.ReadEncoderMax().ToString(), 
                        Inj_Ipc600.Properties.Resources.ErrorHighLowRange, MessageBoxButton.OK, MessageBoxImage.Error);
                }
           }
           
        }

        /// <summary>
        /// Only Backspace, top-row and keypad digits, and OemMinus pass through. Every other key,
        /// including Tab, the arrow keys, Enter and Delete, is marked Handled so handlers that skip
        /// handled events never see it. base.OnKeyDown runs for every key.
        /// </summary>
        private void OnWindowKeyDown(object sender, KeyEventArgs e)
        {

            int b = 0;

            switch (e.Key)
            {
                case Key.Back:
                    break;
                case Key.D0:
                    break;
                case Key.D1:
                    break;
                case Key.D2:
                    break;
                case Key.D3:
                    break;
                case Key.D4:
                    break;
                case Key.D5:
                    break;
                case Key.D6:
                    break;
                case Key.D7:
                    break;
                case Key.D8:
                    break;
                case Key.D9:
                    break;
                case Key.NumPad0:
                    break;
                case Key.NumPad1:
                    break;
                case Key.NumPad2:
                    break;
                case Key.NumPad3:
                    break;
                case Key.NumPad4:
                    break;
                case Key.NumPad5:
                    break;
                case Key.NumPad6:
                    break;
                case Key.NumPad7:
                    break;
                case Key.NumPad8:
                    break;
                case Key.NumPad9:
                    break;
                case Key.OemMinus:
                    break;
                default:
                    b = 1;
                    break;
            }

            if(b==1)
            {
                e.Handled = true;
            }

            base.OnKeyDown(e);
            
           
        }

        /// <summary>
        /// The help window is shown only when UpdateCurrPdf reports that it loaded the help file;
        /// otherwise the user gets a warning and no window appears.
        /// </summary>
        private void OnHowToClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
                
            

            HowTo ht = new HowTo();

            if(ht.UpdateCurrPdf(Inj_Ipc600.Properties.Resources.HelpFile))
            {
                ht.Show();
            }
            else
                Xceed.Wpf.Toolkit.MessageBox.Show(Inj_Ipc600.Properties.Resources.NonExistInstruction, 
                    Inj_Ipc600.Properties.Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);

        }

        private void OnKeyPressed(object sender, KeyEventArgs e)
        {
        }


        /// <summary>
        /// Checking the box hides the measure column by setting its width to 0, and store_data_inj
        /// follows the box. An unchecked or null state restores the width from resources.
        /// store_data_request is cleared in both cases. The same check box drops the measured-value
        /// column from the report.
        /// </summary>
        private void ApplyStoreDataOptions(object sender, RoutedEventArgs e)
        {
            bool? checkBoxIsChecked = checkBoxNewInj.IsChecked;
            if (checkBoxIsChecked == true)
            {
                ColumnMeasure.Width = 0;
                store_data_inj = true;
            }
            else
            {
                ColumnMeasure.Width = ResourceAccessor.GetDouble(16);
                store_data_inj = false;
            }

            store_data_request = false;
        }

        /// <summary>
        /// Only an explicit false shows the unchecked text. A null state shows the checked text.
        /// </summary>
        private void ValidateNewInjectorCheck(object sender, RoutedEventArgs e)
        {

            if (checkBoxNewInj.IsChecked == false)
                Xceed.Wpf.Toolkit.MessageBox.Show(Inj_Ipc600.Properties.Resources.InformationLoadCellUnchecked, 
                    Inj_Ipc600.Properties.Resources.InformationLoadCell, MessageBoxButton.OK, MessageBoxImage.Information);
            else
                Xceed.Wpf.Toolkit.MessageBox.Show(Inj_Ipc600.Properties.Resources.InformationLoadCellChecked, 
                    Inj_Ipc600.Properties.Resources.InformationLoadCell, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// The zero-cable reset is accepted only when no test is running; in any other state it is
        /// ignored. It disables the zero button, queues a resistance measurement and sets
        /// req_store_zeroc. It also starts an empty ZeroCable record in last_zero.
        /// </summary>
        private void ResetZeroCableRequest(object sender, RoutedEventArgs e)
        {
            switch (curr_test)
            {
                case TestState.NONE:
                    buttonZero.IsEnabled = false;
                    ThMessage tm = new ThMessage();
                    tm.id_message = (int)IdThMessage.RESISTANCE_MEAS;
                    MessageQueues thc = new MessageQueues();
                    thc.EnqueueMessage(tm, (int)ThName.THREAD_TEST_INJ);
                    req_store_zeroc = true;
                    last_zero = new ZeroCable();
                    break;
                default:
                    break;
            }
            
        }
    }

    }
