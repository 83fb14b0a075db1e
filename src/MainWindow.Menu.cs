/*
 * Holds the main window's menu and button handlers, working against fields shared across the
 * partial class. Most actions first check that curr_test is TestState.NONE, so nothing changes
 * while equipment is running a test. The injector from InjectorConfigLoader.GetInjector fills the
 * description box. Waveform files are plotted into the chart's series in turn, using the static
 * cnt_chart index, which wraps to zero. Test records are turned into Injectors.INJ_PIL_DATA, and
 * their limits can be rebased on the reference values in ref_T3T4.
 */
namespace Ipc600
{
	using Microsoft.Win32;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Media;
	using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

	public partial class MainWindow : Window
	{
		/// <summary>
		/// Fills richTextBoxDesc with one left-aligned 17 pt paragraph per line: the model in bold,
		/// then the manufacturer, five fields always, four more only when non-empty, then the
		/// release line. The box gets a new FlowDocument each time, so earlier content is dropped.
		/// </summary>
		private void ShowDeviceDetails()
		{
			InjectorConfigLoader.InjectorDescription injectorInfo = InjectorConfigLoader.GetInjector();
			FlowDocument flowDocument = new FlowDocument();
			Paragraph paragraph = new Paragraph();
			paragraph.FontSize = 17.0;
			paragraph.TextAlignment = TextAlignment.Left;
			paragraph.Inlines.Add(new Bold(new Run(injectorInfo.Model)));
			flowDocument.Blocks.Add(paragraph);
			paragraph = new Paragraph();
			paragraph.FontSize = 17.0;
			paragraph.TextAlignment = TextAlignment.Left;
			paragraph.Inlines.Add(new Run("Производитель: " + injectorInfo.Manufacturer));
			flowDocument.Blocks.Add(paragraph);
			paragraph = new Paragraph();
			paragraph.FontSize = 17.0;
			paragraph.TextAlignment = TextAlignment.Left;
			paragraph.Inlines.Add(new Run(injectorInfo.N1));
			flowDocument.Blocks.Add(paragraph);
			paragraph = new Paragraph();
			paragraph.FontSize = 17.0;
			paragraph.TextAlignment = TextAlignment.Left;
			paragraph.Inlines.Add(new Run(injectorInfo.N2));
			flowDocument.Blocks.Add(paragraph);
			paragraph = new Paragraph();
			paragraph.FontSize = 17.0;
			paragraph.TextAlignment = TextAlignment.Left;
			paragraph.Inlines.Add(new Run(injectorInfo.N3));
			flowDocument.Blocks.Add(paragraph);
			paragraph = new Paragraph();
			paragraph.FontSize = 17.0;
			paragraph.TextAlignment = TextAlignment.Left;
			paragraph.Inlines.Add(new Run(injectorInfo.N4));
			flowDocument.Blocks.Add(paragraph);
			paragraph = new Paragraph();
			paragraph.FontSize = 17.0;
			paragraph.TextAlignment = TextAlignment.Left;
			paragraph.Inlines.Add(new Run(injectorInfo.N5));
			flowDocument.Blocks.Add(paragraph);
			// Null and empty strings are both skipped, so an optional field never leaves a blank
			// paragraph.
			if (injectorInfo.N6 != "" && injectorInfo.N6 != null)
			{
				paragraph = new Paragraph();
				paragraph.FontSize = 17.0;
				paragraph.TextAlignment = TextAlignment.Left;
				paragraph.Inlines.Add(new Run(injectorInfo.N6));
				flowDocument.Blocks.Add(paragraph);
			}
			if (injectorInfo.N7 != "" && injectorInfo.N7 != null)
			{
				paragraph = new Paragraph();
				paragraph.FontSize = 17.0;
				paragraph.TextAlignment = TextAlignment.Left;
				paragraph.Inlines.Add(new Run(injectorInfo.N7));
				flowDocument.Blocks.Add(paragraph);
			}
			if (injectorInfo.N8 != "" && injectorInfo.N8 != null)
			{
				paragraph = new Paragraph();
				paragraph.FontSize = 17.0;
				paragraph.TextAlignment = TextAlignment.Left;
				paragraph.Inlines.Add(new Run(injectorInfo.N8));
				flowDocument.Blocks.Add(paragraph);
			}
			if (injectorInfo.N9 != "" && injectorInfo.N9 != null)
			{
				paragraph = new Paragraph();
				paragraph.FontSize = 17.0;
				paragraph.TextAlignment = TextAlignment.Left;
				paragraph.Inlines.Add(new Run(injectorInfo.N9));
				flowDocument.Blocks.Add(paragraph);
			}
			paragraph = new Paragraph();
			paragraph.FontSize = 17.0;
			paragraph.TextAlignment = TextAlignment.Left;
			paragraph.Inlines.Add(new Run("Дата и номер релиза: " + injectorInfo.Release));
			flowDocument.Blocks.Add(paragraph);
			this.richTextBoxDesc.Document = flowDocument;
			// The path is relative, so File.Exists resolves it against the process's current
			// directory; when the file is absent no extra window opens.
			string text = "Diagnostika\\" + injectorInfo.N2 + "\\fingerprint.exe";
			if (File.Exists(text))
			{
				Info infoWindow = new Info(injectorInfo.N2);
				infoWindow.ShowCurrentInfo(text);
				infoWindow.Show();
			}
		}

		/// <summary>
		/// Assigning a fresh empty document clears the box in one step.
		/// </summary>
		private void ClearDescription()
		{
			FlowDocument document = new FlowDocument();
			this.richTextBoxDesc.Document = document;
		}

		/// <summary>
		/// ItemsSource must be detached before Items.Clear, because WPF throws
		/// InvalidOperationException when Items is changed while an ItemsSource is bound.
		/// </summary>
		private void ClearAutotestList()
		{
			this.listViewAuto.ItemsSource = null;
			this.listViewAuto.Items.Clear();
			if (this.lst_auto != null)
			{
				this.lst_auto.Clear();
			}
		}

		/// <summary>
		/// Only when no test is running does this reset the selection: it re-enables the select
		/// button, blanks the label and the injector field, disables the tabs, clears the
		/// description and autotest list, then calls mbbClient.StartReadKey. Otherwise it only
		/// shows a warning.
		/// </summary>
		private void OnChangeInjectorClick(object sender, RoutedEventArgs e)
		{
			MainWindow.TestState state = this.curr_test;
			if (state == MainWindow.TestState.NONE)
			{
				this.ButtonSelect.IsEnabled = true;
				this.labelInj.Content = "";
				this.labelInj.Foreground = Brushes.Black;
				this.injector = "";
				this.SetTabsEnabled(false);
				this.ClearDescription();
				this.ClearAutotestList();
				this.mbbClient.StartReadKey();
				return;
			}
			MessageBox.Show("Проведение тестов в данный момент невозможно, так как оборудование выполняет другие тесты. " + Environment.NewLine + "Выберите другой тест", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// A cancelled dialog (false or null) loads nothing, and a running test blocks the dialog
		/// entirely.
		/// </summary>
		private void OnBrowseClick(object sender, RoutedEventArgs e)
		{
			if (this.curr_test == MainWindow.TestState.NONE)
			{
				OpenFileDialog openFileDialog = new OpenFileDialog();
				bool? flag = openFileDialog.ShowDialog();
				if (flag == true)
				{
					this.LoadDataFile(openFileDialog.FileName);
					return;
				}
			}
			else
			{
				MessageBox.Show("Загрузка эпюр в данный момент невозможна, так как оборудование выполняет тесты.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// A .csv file is parsed as text into series 0. Any other file is read as bytes, optionally
		/// converted and filtered, and each result goes to the next chart series. Extension checks
		/// use Contains on the whole path, so the text can match anywhere in it. Every exception,
		/// including bad numbers in the text boxes, ends in the warning box below.
		/// </summary>
		private void LoadDataFile(string address)
		{
			// Baseline passed to the filter: the minimum of the first 76 converted values for
			// .bip/.x33, 1 for .btf3 and 15 otherwise.
			int num = 0;
			try
			{
				if (Path.GetExtension(address).ToLower() == ".csv")
				{
					string s = File.ReadAllText(address);
					char separator = '\u0017';
					List<double> list = this.SplitToDoubleList(s, separator);
					this.chart.Series[0].ItemsSource = list;
				}
				else
				{
					using BinaryReader binaryReader = new BinaryReader(File.Open(address, FileMode.Open));
					// The stream length cast to int is the default number of bytes to read.
					int num2 = (int)binaryReader.BaseStream.Length;
					// Two leading bytes are consumed before the payload.
					byte b = binaryReader.ReadByte();
					binaryReader.ReadByte();
					if (this.checkBoxforcebuffer.IsChecked == true)
					{
						// With the force option checked, textBox1 replaces the file length;
						// non-numeric text throws FormatException, which is caught below.
						num2 = Convert.ToInt32(this.textBox1.Text);
					}
					// ReadBytes returns fewer bytes if the stream ends first, so array.Length, not
					// num2, sizes every later array.
					byte[] array = binaryReader.ReadBytes(num2 - 4);
					int[] array2 = new int[array.Length];
					if (address.Contains(".bip") || address.Contains(".x33"))
					{
						for (int j = 0; j < array.Length; j++)
						{
							// Each raw byte becomes a pressure through the AppConfig zero, scale
							// and offset. It is then divided by 1400 times the pump diameter
							// squared, scaled by 0.2821, and truncated to int. GetInjector is
							// called again for every sample.
							double pressure = (array[j] - AppConfig.ReadPressureAdcZero()) * AppConfig.ReadPressureScale() + AppConfig.ReadPressureOffset();
							double pumpDiameter = InjectorConfigLoader.GetInjector().PumpDiameter;
							int value = (int)(pressure / (1400.0 * (pumpDiameter * pumpDiameter)) * 0.2821);
							array2[j] = value;
						}
						if (this.checkBoxViewOnlyfilter.IsChecked == false)
						{
							// Keeps every 20th sample; for 105 values the size is 105/20+1 = 6,
							// filled from indices 0, 20, 40, 60, 80 and 100.
							double[] array3 = new double[array2.Length / 20 + 1];
							int num3 = 0;
							for (int i = 0; i < array2.Length; i += 20)
							{
								array3[num3] = array2[i];
								num3++;
							}
							// The first point becomes 1.2 times the maximum, so a peak of 50 gives
							// 60.
							array3[0] = array3.Max() + array3.Max() * 0.2;
							// cnt_chart is static, so each load draws into the next series rather
							// than replacing the previous one.
							this.chart.Series[MainWindow.cnt_chart].ItemsSource = array3;
							MainWindow.cnt_chart += 1;
						}
					}
					else if (this.checkBoxViewOnlyfilter.IsChecked == false)
					{
						double[] array4 = new double[array.Length / 20 + 1];
						int num4 = 0;
						for (int k = 0; k < array.Length; k += 20)
						{
							array4[num4] = array[k];
							num4++;
						}
						array4[0] = array4.Max() + array4.Max() * 0.2;
						this.chart.Series[MainWindow.cnt_chart].ItemsSource = array4;
						MainWindow.cnt_chart += 1;
					}
					// Wrapping here keeps cnt_chart a valid index for the filtered plot below.
					if (MainWindow.cnt_chart >= this.chart.Series.Count)
					{
						MainWindow.cnt_chart = 0;
					}
					binaryReader.Close();
					if (this.checkBoxfilter.IsChecked == true)
					{
						if (address.Contains(".bip") || address.Contains(".x33"))
						{
							int[] array5 = new int[76];
							// Array.Copy throws if array2 holds fewer than 76 values; the catch
							// reports it.
							Array.Copy(array2, 0, array5, 0, 76);
							num = array5.Min();
						}
						else if (address.Contains(".btf3"))
						{
							num = 1;
						}
						else
						{
							num = 15;
						}
						// .bip/.x33 and .btf4 go through FilterSignalInts with array2, and other
						// files go through FilterSignalBytes with the raw bytes. Both take the
						// textBox1, textBox2 and textBox3 values and the baseline num.
						double[] array7 = ((address.Contains(".bip") || address.Contains(".x33")) ? UtilityHelpers.FilterSignalInts(Convert.ToDouble(this.textBox1.Text), Convert.ToDouble(this.textBox2.Text), Convert.ToInt32(this.textBox3.Text), num, array2) : ((!address.Contains(".btf4")) ? UtilityHelpers.FilterSignalBytes(Convert.ToDouble(this.textBox1.Text), Convert.ToDouble(this.textBox2.Text), Convert.ToInt32(this.textBox3.Text), num, array) : UtilityHelpers.FilterSignalInts(Convert.ToDouble(this.textBox1.Text), Convert.ToDouble(this.textBox2.Text), Convert.ToInt32(this.textBox3.Text), num, array2)));
						// The filtered signal gets the same 1-in-20 thinning and 1.2×max first
						// point, then takes the next series slot.
						double[] array8 = new double[array7.Length / 20 + 1];
						int num8 = 0;
						for (int l = 0; l < array7.Length; l += 20)
						{
							array8[num8] = array7[l];
							num8++;
						}
						array8[0] = array8.Max() + array8.Max() * 0.2;
						this.chart.Series[MainWindow.cnt_chart].ItemsSource = array8;
						MainWindow.cnt_chart += 1;
						if (MainWindow.cnt_chart >= this.chart.Series.Count)
						{
							MainWindow.cnt_chart = 0;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// Splits on the separator and keeps only tokens that parse. With a ';' separator, "1;x;3"
		/// gives [1, 3]. The let clause copies the shared out variable before the next token
		/// overwrites it.
		/// </summary>
		private List<int> SplitToIntList(string text, char separator)
		{
			int result = 0;
			return (from item in text.Split(new char[]
			{
				separator
			})
			let isParsed = int.TryParse(item, out result)
			let value = result
			where isParsed
			select value).ToList<int>();
		}

		/// <summary>
		/// Same scheme for doubles; double.TryParse uses the current culture, so the decimal
		/// separator depends on system settings.
		/// </summary>
		private List<double> SplitToDoubleList(string text, char separator)
		{
			double result = 0.0;
			return (from item in text.Split(new char[]
			{
				separator
			})
			let isParsed = double.TryParse(item, out result)
			let value = result
			where isParsed
			select value).ToList<double>();
		}

		/// <summary>
		/// Nulling each series' ItemsSource empties the chart but leaves the series themselves, and
		/// cnt_chart, as they are.
		/// </summary>
		private void ResetChartSeries(object sender, RoutedEventArgs e)
		{
			for (int i = 0; i < this.chart.Series.Count; i++)
			{
				Telerik.Windows.Controls.ChartView.CartesianSeries cartesianSeries = this.chart.Series[i];
				cartesianSeries.ItemsSource = null;
			}
		}

		private void OnExitClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
		{
			// Only an explicit Yes ends the application.
			if (MessageBox.Show("Завершить работу программы?", "Выход", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
			{
				Application.Current.Shutdown();
			}
		}

		/// <summary>
		/// The report is rebuilt at print time. Its paginator's page size is set to the printer's
		/// printable area so pages are laid out to fit, and the job name includes the current time.
		/// </summary>
		private void OnPrintClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
		{
			PrintDialog printDialog = new PrintDialog();
			if (printDialog.ShowDialog() == true)
			{
				FlowDocument flowDocument = this.BuildReportDocument();
				((IDocumentPaginatorSource)flowDocument).DocumentPaginator.PageSize = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
				printDialog.PrintDocument(((IDocumentPaginatorSource)flowDocument).DocumentPaginator, "Протокол " + DateTime.Now.ToString());
			}
		}

		private void OnAboutClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			this.labelInfo.Content = "Информация о программе";
			this.listBoxInfo.Items.Clear();
			this.listBoxInfo.Items.Add(UtilityHelpers.ApplicationInfo.AssemblyTitle);
			this.listBoxInfo.Items.Add(UtilityHelpers.ApplicationInfo.AssemblyCopyright);
			this.listBoxInfo.Items.Add("Версия: " + UtilityHelpers.ApplicationInfo.AssemblyVersion?.ToString());
			string text = UtilityHelpers.ApplicationInfo.AssemblyVersion.ToString();
			string receiverVersion = UtilityHelpers.ApplicationInfo.GetRemoteVersion();
			// The first matching branch wins. Two specific remote strings map to fixed receiver
			// labels, an empty string means the receiver was not identified, a match with this
			// program's version adds a blank line, and anything else is flagged as unrecognised.
			if (receiverVersion == "V2.2.4")
			{
				this.listBoxInfo.Items.Add("Версия ПО ПРИЕМНИКА: V1.5.12");
			}
			else if (receiverVersion == "V5.3.0")
			{
				this.listBoxInfo.Items.Add("Версия ПО ПРИЕМНИКА: V01.07.00");
			}
			else if (receiverVersion == "")
			{
				this.listBoxInfo.Items.Add("*** ПРИЕМНИК НЕ ОПОЗНАН ***");
			}
			else if (text == receiverVersion)
			{
				this.listBoxInfo.Items.Add("");
			}
			else
			{
				this.listBoxInfo.Items.Add("Версия ПО ПРИЕМНИКА: " + receiverVersion + " НЕ ОПОЗНАНА");
			}
			this.listBoxInfo.Items.Add("Ревизия прошивки: " + MainWindow.curr_device_info.revFW);
			this.listBoxInfo.Items.Add("Ревизия ПЛИС: " + MainWindow.curr_device_info.revFPGA);
			LicenseReader licenseReader = new LicenseReader();
			DataLicense dataLicense = licenseReader.ReadLicense2();
			this.listBoxInfo.Items.Add("Серийный номер: " + dataLicense.Code);
			this.listBoxInfo.Items.Add("Дата окончания: " + dataLicense.ExipedDateLic.ToShortDateString());
			this.ChildWinInfo.Show();
		}

		private void OnSettingsClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
		{
			this.ChildWinSetting.Show();
		}

		/// <summary>
		/// The dialog is prefilled with the stored name, address and note before it opens.
		/// </summary>
		private void OnLoadCustomClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
		{
			CustomReport customReport = this.LoadCustomReport();
			this.textBoxCustom.Text = customReport.name;
			this.textBoxAddr.Text = customReport.address;
			this.textBoxNote.Text = customReport.note;
			this.ChildWinOption.Show();
		}

		/// <summary>
		/// Writes all three text boxes through a new LiteDbStore on connstr and closes the dialog.
		/// </summary>
		private void OnSaveCustomClick(object sender, RoutedEventArgs e)
		{
			LiteDbStore liteDbStore = new LiteDbStore(MainWindow.connstr);
			liteDbStore.SaveCustomReport(this.textBoxCustom.Text, this.textBoxAddr.Text, this.textBoxNote.Text);
			this.ChildWinOption.Close();
		}

		private CustomReport LoadCustomReport()
		{
			LiteDbStore liteDbStore = new LiteDbStore(MainWindow.connstr);
			return liteDbStore.LoadCustomReport();
		}

		/// <summary>
		/// Maps one test record to Injectors.INJ_PIL_DATA. The motor speed is the larger of the
		/// record's and the window's. Measurement is enabled only for a non-zero stroke count,
		/// total strokes are adjusting plus measurement, and flow limits are nominal ± range, so 10
		/// ± 2 gives 8 to 12. The T3/T4 limits for both NCV and SCV share MaxTime and MinTime.
		/// </summary>
		private Injectors.INJ_PIL_DATA ToInjectorData(byte id)
		{
			InjectorConfigLoader.TestRecord record = InjectorConfigLoader.GetTestRecord(id);
			Injectors.INJ_PIL_DATA result = new Injectors.INJ_PIL_DATA
			{
				motor_speed = ((record.MotorSpeed > this.motor_speed) ? record.MotorSpeed : this.motor_speed),
				meas_stroke = record.MeasurementStrokes,
				open_time_coil1 = record.COIL1_OpeningTime,
				angle = (decimal)record.COIL1_Start,
				open_time_coil2 = record.COIL2_OpeningTime,
				angle2 = (decimal)record.COIL2_Start,
				meas_enable = ((record.MeasurementStrokes == 0) ? (false) : (true)),
				stroke = record.AdjustingStrokes + record.MeasurementStrokes,
				testname = record.Name,
				minFlow = record.NominalFlow - record.FlowRange,
				maxFlow = record.NominalFlow + record.FlowRange,
				nominalFlow = record.NominalFlow,
				Bip_PulseFileName = record.Bip_PulseFileName,
				Bip_StrokesNumber = record.Bip_StrokesNumber,
				COIL1_MaxOpeningTime = record.COIL1_MaxOpeningTime,
				COIL1_MaxResistance = record.COIL1_MaxResistance,
				COIL1_MinResistance = record.COIL1_MinResistance,
				COIL2_MaxOpeningTime = record.COIL2_MaxOpeningTime,
				COIL2_MaxResistance = record.COIL2_MaxResistance,
				COIL2_MinResistance = record.COIL2_MinResistance,
				MaxBip = record.MaxBip,
				MinBip = record.MinBip,
				Bip_Correction = record.Bip_Correction,
				NCV_MaxT3 = record.MaxTime,
				NCV_MaxT4 = record.MaxTime,
				NCV_MinT3 = record.MinTime,
				NCV_MinT4 = record.MinTime,
				NCV_PressureThreshold = record.NCV_PressureThreshold,
				SCV_MaxT3 = record.MaxTime,
				SCV_MaxT4 = record.MaxTime,
				SCV_MinT3 = record.MinTime,
				SCV_MinT4 = record.MinTime,
				SCV_PressureThreshold = record.SCV_PressureThreshold,
				MinPressure = record.MinPressure,
				MaxPressure = record.MaxPressure,
				Description = record.Description
			};
			return result;
		}

		/// <summary>
		/// For "ЭФ 2" names the motor-speed test alone decides, and the later checks are not tried.
		/// Otherwise "ЭФ 3" needs a pulse file name, "ЭФ 5" and "ЭФ 6" always count, and "ЭФ 7"
		/// needs MaxPressure above zero.
		/// </summary>
		private bool IsMeasurementTest(InjectorConfigLoader.TestRecord test)
		{
			if (test.Name.Contains("ЭФ 2"))
			{
				if (test.MotorSpeed > this.motor_speed)
				{
					return true;
				}
			}
			else
			{
				if (test.Name.Contains("ЭФ 3") && test.Bip_PulseFileName != null)
				{
					return true;
				}
				if (test.Name.Contains("ЭФ 5") || test.Name.Contains("ЭФ 6"))
				{
					return true;
				}
				if (test.Name.Contains("ЭФ 7") && test.MaxPressure > 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sets both coil resistances in the shared static device info to -1.
		/// </summary>
		private void ResetResistances()
		{
			MainWindow.curr_device_info.resistance1 = -1f;
			MainWindow.curr_device_info.resistance2 = -1f;
		}

		/// <summary>
		/// Rewrites the records in place from ref_T3T4; the first matching description wins, and
		/// null descriptions are left untouched. A "Давление перезарядки" record keeps a quarter of
		/// its old span on each side of peak_pressure: for limits 1400 to 1800, num is 100, so a
		/// peak of 1600 gives 1500 to 1700. NP1 takes p1 as its nominal flow, while NP2 and SP2
		/// take p2.
		/// </summary>
		private void ApplyTargetFlows(InjectorConfigLoader.TestRecord[] all_tests)
		{
			for (int i = 0; i < all_tests.Length; i++)
			{
				if (all_tests[i].Description != null && all_tests[i].Description.Contains("Давление перезарядки"))
				{
					int num = (all_tests[i].MaxPressure - all_tests[i].MinPressure) / 4;
					all_tests[i].MaxPressure = this.ref_T3T4.peak_pressure + num;
					all_tests[i].MinPressure = this.ref_T3T4.peak_pressure - num;
				}
				else if (all_tests[i].Description != null && all_tests[i].Description.Contains("NP1"))
				{
					all_tests[i].NominalFlow = (float)this.ref_T3T4.p1;
				}
				else if (all_tests[i].Description != null && all_tests[i].Description.Contains("NP2"))
				{
					all_tests[i].NominalFlow = (float)this.ref_T3T4.p2;
				}
				else if (all_tests[i].Description != null && all_tests[i].Description.Contains("SP2"))
				{
					all_tests[i].NominalFlow = (float)this.ref_T3T4.p2;
				}
			}
		}
	}
}
