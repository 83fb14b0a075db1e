using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Ipc600
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml: sequenza del test automatico, lista test, T3/T4 e zero cavo
    /// </summary>
    public partial class MainWindow
    {
        // vero dal tasto Start fino alla fine del ciclo o allo Stop (curr_test resta AUTO_TEST tra un passo e l'altro)
        private bool autotest_running;

        #region lista test automatici

        /// <summary>
        /// costruisce lst_auto / lst_tres dai test del file iniettore (id = indice del record)
        /// </summary>
        private void LoadAutoTests(bool referenceLoaded)
        {
            InjectorConfigLoader.TestRecord[] records = InjectorConfigLoader.GetTestRecords();
            // l'array è quello del loader: i target di riferimento valgono anche per ToInjectorData
            if (referenceLoaded)
                ApplyTargetFlows(records);

            current_man = InjectorConfigLoader.GetInjector().Manufacturer;
            motor_speed = 0;
            lst_auto = new List<Autotest>();
            lst_tres = new List<TestResult>();

            for (int i = 0; i <= InjectorConfigLoader.GetLastTestIndex(); i++)
            {
                InjectorConfigLoader.TestRecord r = records[i];
                if (r.Name == null || !IsMeasurementTest(r))
                    continue;
                // IsMeasurementTest lista solo i passi di velocità crescenti
                if (r.Name.Contains(StringResources.GetString(6560)))
                    motor_speed = r.MotorSpeed;

                // nome riga = DESCRIZIONE TEST (le altre parti cercano "T4 NCV", "Flow 1" ... nel nome)
                string name = r.Description ?? r.Name;
                float nominal, toll;
                if (r.Name.Contains(StringResources.GetString(6708)))          // pressione
                {
                    nominal = (r.MinPressure + r.MaxPressure) / 2f;
                    toll = (r.MaxPressure - r.MinPressure) / 2f;
                }
                else if (r.Name.Contains(StringResources.GetString(6675)))     // BIP
                {
                    nominal = (r.MinBip + r.MaxBip) / 2f;
                    toll = (r.MaxBip - r.MinBip) / 2f;
                }
                else if (r.MaxTime > 0)                                         // tempi T3/T4
                {
                    nominal = (r.MinTime + r.MaxTime) / 2f;
                    toll = (r.MaxTime - r.MinTime) / 2f;
                }
                else                                                            // portata
                {
                    nominal = r.NominalFlow;
                    toll = r.FlowRange;
                }
                string units = r.ResultUnit ?? "";

                lst_auto.Add(new Autotest { id = (byte)i, name = name, nominal = nominal, tollerance = toll, units = units, str_result = "", IsChecked = true, IsEnabled = true });
                lst_tres.Add(new TestResult { name = name, nominal = nominal, tollerance = toll, units = units, str_result = "", IsChecked = true, IsEnabled = true });
            }
            motor_speed = 0;

            listViewAuto.ItemsSource = lst_tres;
        }

        /// <summary>
        /// id del prossimo test selezionato non ancora eseguito (0 = nessuno: il record 0 non è mai un test di misura)
        /// </summary>
        private byte GetCheckedValveId()
        {
            foreach (Autotest a in lst_auto)
            {
                if (a.IsChecked && !a.execute)
                {
                    // come ToInjectorData: il motore non scende sotto la velocità già raggiunta
                    motor_speed = Math.Max(InjectorConfigLoader.GetTestRecord(a.id).MotorSpeed, motor_speed);
                    return a.id;
                }
            }
            return 0;
        }

        private string GetNameById(byte id)
        {
            if (lst_auto != null)
                foreach (Autotest a in lst_auto)
                    if (a.id == id)
                        return a.name;
            return "";
        }

        #endregion

        #region sequenza test automatico

        /// <summary>
        /// buttonStartAuto: avvia il ciclo (misura resistenza bobina) o lo ferma
        /// </summary>
        private void OnStartAutoClick(object sender, RoutedEventArgs e)
        {
            // AbortAutoTest / ShowAutoTestError ripristinano la lista senza conoscere il flag
            if (autotest_running && !listViewAuto.IsHitTestVisible)
            {
                autotest_running = false;
                SetCurrentTest(TestState.FINISHED_AUTO);
                ThMessage tm = new ThMessage { id_message = ResourceAccessor.GetInt(266) };
                new MessageQueues().EnqueueMessage(tm, ResourceAccessor.GetInt(4));

                RestoreAutoTestControls();
                msg_text_box_auto = StringResources.GetString(7052);
                UpdateAutoTestProgress();
                return;
            }

            if (lst_auto == null || lst_auto.Count == 0)
                return;

            // la selezione vale per tutto il ciclo (lst_tres e lst_auto hanno lo stesso ordine)
            for (int i = 0; i < lst_auto.Count && i < lst_tres.Count; i++)
                lst_auto[i].IsChecked = lst_tres[i].IsChecked;
            if (!lst_auto.Any(a => a.IsChecked))
                return;

            ResetAutotests();
            motor_speed = 0;
            current_test = 0;
            current_serial = textBoxSerialNumber.Text;
            current_oldcode = textBoxOrcode.Text;
            autotest_running = true;

            SetResultsEnabled(false);
            SetStopAutoButtonText();
            listViewAuto.IsHitTestVisible = false;
            checkBoxNewInj.IsEnabled = false;
            TabFreeTest.IsEnabled = false;

            SetCurrentTest(TestState.AUTO_TEST);
            ThMessage th = new ThMessage { id_message = (int)IdThMessage.RESISTANCE_MEAS };
            new MessageQueues().EnqueueMessage(th, ResourceAccessor.GetInt(4));
        }

        /// <summary>
        /// dopo ogni passo concluso: invia il prossimo test ad Injectors e restituisce il testo del popup,
        /// oppure chiude il ciclo e restituisce null
        /// </summary>
        private string RunAutoTest(bool matched)
        {
            if (!autotest_running)
                return null;

            byte id = GetCheckedValveId();
            if (id != 0)
            {
                current_test = id;
                current_inj_data = ToInjectorData(id);

                // UPDATE_AUTO_TEST ritocca solo i tempi dell'iniettore già impostato dal passo di velocità;
                // un test BIP vuole l'impostazione completa (con UPDATE resterebbe in attesa)
                bool update = matched && !current_inj_data.testname.Contains(StringResources.GetString(9015));
                ThMessage request = new ThMessage
                {
                    id_message = update ? (int)IdThMessage.UPDATE_AUTO_TEST : ResourceAccessor.GetInt(293),
                    message = current_inj_data
                };
                new MessageQueues().EnqueueMessage(request, ResourceAccessor.GetInt(4));
                SetUpdateGrid(true);
                this.Dispatcher.Invoke(new Action(ShowAutoTestSpeed));
                return (remoteBDenabled ? StringResources.GetString(6527) : StringResources.GetString(6491)) + motor_speed.ToString();
            }

            // fine ciclo
            autotest_running = false;
            ComputeT3T4Averages();
            CalculateCorrectedResults();
            update_T3T4_result = true;
            if (InjectorConfigLoader.GetInjector().Model == StringResources.GetString(7806))
            {
                store_data_request = true;
                // misure del ciclo alla scheda, che risponde con il nuovo codice E3 (E3C -> result_code)
                mbbClient.SendMeasurement(curr_device_info.flux1, curr_device_info.flux2, curr_device_info.scvt3, curr_device_info.scvt4, curr_device_info.ncvt3, curr_device_info.ncvt4);
            }
            // come lo Stop (STOP_CURRENT_TEST in Injectors): il motore remoto si ferma
            if (remoteBDenabled)
                MotorCommands.StopMotor();

            SetResultsEnabled(true);
            this.Dispatcher.BeginInvoke((DispatcherPriority)ResourceAccessor.GetInt(19), new Action(RestoreAutoTestControls));
            return null;
        }

        // fine del ciclo o Stop: comandi di nuovo disponibili
        private void RestoreAutoTestControls()
        {
            SetStartAutoButtonText();
            SetAutoListHitTestVisible();
            SetNewInjEnabled();
            TabFreeTest.IsEnabled = true;
        }

        /// <summary>
        /// abilita / disabilita protocollo e stampa (chiamato anche fuori dal thread UI)
        /// </summary>
        private void SetResultsEnabled(bool b)
        {
            this.Dispatcher.BeginInvoke((DispatcherPriority)ResourceAccessor.GetInt(19), new Action(() =>
            {
                TabReport.IsEnabled = b;
                print.IsEnabled = b;
            }));
        }

        #endregion

        #region medie delle misure

        // picco di pressione: media dei valori raccolti dall'analisi TCP (NamedValue)
        private void ComputePressureAverage()
        {
            InrushAnalyzer.NamedValue[] v = lstresValveTest.ToArray();
            curr_device_info.pressure_test = v.Length > 0 ? (int)Math.Round(v.Average(x => x.value)) : 0;
        }

        // BIP: media dei tempi validi (LogMeasurementBip scarta già 0 e i marcatori)
        private void ComputeBipAverage()
        {
            int[] v = meas_bip.ToArray();
            curr_device_info.bip = v.Length > 0 ? (int)Math.Round(v.Average()) : 0;
        }

        // medie T3/T4 per nome (BuildMeasurementLabel); un tempo 0 è un fronte non trovato e non entra nella media
        private void ComputeT3T4Averages()
        {
            InrushAnalyzer.NamedTime[] v = lstresT3T4.ToArray();
            double Avg(string n) => v.Where(t => t.name == n && t.time > 0).Select(t => t.time).DefaultIfEmpty(0).Average();

            curr_device_info.ncvt3 = Avg("NormalCurrent_T3");
            curr_device_info.ncvt4 = Avg("NormalCurrent_T4");
            curr_device_info.scvt3 = Avg("SpecialCurrent_T3");
            curr_device_info.scvt4 = Avg("SpecialCurrent_T4");

            result_T3T4.NCV_t3 = curr_device_info.ncvt3;
            result_T3T4.NCV_t4 = curr_device_info.ncvt4;
            result_T3T4.SCV_t3 = curr_device_info.scvt3;
            result_T3T4.SCV_t4 = curr_device_info.scvt4;
        }

        /// <summary>
        /// esito delle righe T3/T4 sui limiti del proprio record (Tempo Min / Tempo Max).
        /// Nessuna formula di correzione nel codice: lo zero cavo corregge le resistenze (ParseDeviceResponse),
        /// il riferimento T3/T4 corregge i target (ApplyTargetFlows), la correzione BIP è in ComputeInrushTime.
        /// </summary>
        private void CalculateCorrectedResults()
        {
            foreach (Autotest a in lst_auto)
            {
                if (!a.execute)
                    continue;

                double t;
                if (a.name.Contains(StringResources.GetString(6848)))
                    t = curr_device_info.ncvt4;
                else if (a.name.Contains(StringResources.GetString(6873)))
                    t = curr_device_info.ncvt3;
                else if (a.name.Contains(StringResources.GetString(6878)))
                    t = curr_device_info.scvt4;
                else if (a.name.Contains(StringResources.GetString(6871)))
                    t = curr_device_info.scvt3;
                else
                    continue;

                InjectorConfigLoader.TestRecord r = InjectorConfigLoader.GetTestRecord(a.id);
                a.measured = (float)t;
                if (store_data_inj || r.MaxTime == 0)
                    a.str_result = StringResources.GetString(6691);
                else if (t >= r.MinTime && t <= r.MaxTime)
                    a.str_result = StringResources.GetString(6671);
                else
                    a.str_result = StringResources.GetString(6658);
            }
        }

        #endregion

        #region database T3/T4 e zero cavo

        private bool LoadReferenceT3T4(string family)
        {
            LiteDbStore liteDbStore = new LiteDbStore(MainWindow.connstr);
            ref_T3T4 = liteDbStore.FindPressureTorqueRecordByFamily(family);
            return ref_T3T4.family != null && ref_T3T4.family != StringResources.GetString(1331);
        }

        private void SaveT3T4Result(T3T4 r)
        {
            r.serial = current_serial;
            r.old_code = current_oldcode;
            r.currdatetime = DateTime.Now.ToString();

            LiteDbStore liteDbStore = new LiteDbStore(MainWindow.connstr);
            liteDbStore.SavePressureTorqueRecord(r);
            liteDbStore.AddHistoryData(new HistoryData { t3t4 = r });
        }

        private void SaveZeroCable(ZeroCable zc)
        {
            LiteDbStore liteDbStore = new LiteDbStore(MainWindow.connstr);
            liteDbStore.SaveZeroCable(InjectorConfigLoader.BuildMeasResult().number_of_coil, zc.zero_cable1, zc.zero_cable2);
        }

        private ZeroCable LoadZeroCable()
        {
            LiteDbStore liteDbStore = new LiteDbStore(MainWindow.connstr);
            return liteDbStore.LoadZeroCable();
        }

        #endregion
    }
}
