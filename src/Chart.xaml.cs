/*
 * Shows sample data from files as line chart series in a WPF window. The parameterless constructor
 * starts a one-second dispatcher timer. Its handler calls RefreshCharts on every fourth tick,
 * while the main window reports the chart shown or an auto test running. RefreshCharts copies the
 * newer of two size files to a temp file and reads its bytes. It thins them to every twentieth
 * sample for series 0 and, when the filter box is checked, puts a low-pass filtered copy in series
 * 1. The UpdateChartFilter overloads let other code push arrays straight into the series instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using MathNet.Filtering.FIR;
using System.IO;
using System.Threading;
using System.Windows.Threading;

namespace Ipc600
{
    /// <summary>
    /// Interaction logic for Chart.xaml
    /// </summary>
    public partial class Chart : Window
    {
        bool textfile;
        DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Static, so it is shared by every Chart instance; the parameterless constructor resets it
        /// to 0, so the first refresh comes on the fourth tick.
        /// </summary>
        static int counter_tick = 0;
        /// <summary>
        /// Flips on each refresh in the text branch, so 1.txt and 3.txt are drawn in turn.
        /// </summary>
        bool debug_toggle;

        public Chart()
        {
            InitializeComponent();
            linebase.Stroke = new SolidColorBrush(Colors.Gray);
            linefiler.Stroke = new SolidColorBrush(Colors.Blue);

            counter_tick = 0;
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(Each_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1);
            dispatcherTimer.Start();
        }
        /// <summary>
        /// Builds the window without starting the timer, so dispatcherTimer stays null and only the
        /// UpdateChartFilter calls change the chart; the closed handler uses ?. so it still works
        /// for such a window.
        /// </summary>
        public Chart(bool filter_only)
        {
            InitializeComponent();
            linefiler.Stroke = new SolidColorBrush(Colors.Blue);
        }
        private void ChartWindow_Closed(object sender, EventArgs e)
        {
            dispatcherTimer?.Stop();
            MainWindow.CloseChart();
        }

        public void UpdateChartFilter(double[] values)
        {
            chart.Series[0].ItemsSource = values;
            // Dispatcher.Invoke runs the assignment synchronously on the window's UI thread and
            // returns only after it has run.
            this.Dispatcher.Invoke(() =>
            {
                chart.Series[0].ItemsSource = values;
            });
        }
        public void UpdateChartFilter(byte[] values)
        {
            chart.Series[0].ItemsSource = values;
            this.Dispatcher.Invoke(() =>
            {
                chart.Series[0].ItemsSource = values;
            });
        }
        /// <summary>
        /// Byte values go to series 0 and doubles to series 1; each series is set directly and then
        /// again through the dispatcher.
        /// </summary>
        public void UpdateChartFilter(byte[] values1, double[] values2)
        {
            chart.Series[0].ItemsSource = values1;
            this.Dispatcher.Invoke(() =>
            {
                chart.Series[0].ItemsSource = values1;
            });
            chart.Series[1].ItemsSource = values2;
            this.Dispatcher.Invoke(() =>
            {
                chart.Series[1].ItemsSource = values2;
            });
        }
        public void UpdateChartFilter(double[] values1, double[] values2)
        {
            chart.Series[0].ItemsSource = values1;
            this.Dispatcher.Invoke(() =>
            {
                chart.Series[0].ItemsSource = values1;
            });
            chart.Series[1].ItemsSource = values2;
            this.Dispatcher.Invoke(() =>
            {
                chart.Series[1].ItemsSource = values2;
            });
        }
        private void Each_Tick(object sender, EventArgs e)
        {
            counter_tick++;
            if (MainWindow.ShowChart() || MainWindow.AutoTestInProgress())
            {
                // With the one-second interval this refreshes about every four seconds, on ticks
                // 4, 8, 12 and so on.
                if (counter_tick % 4 == 0)
                    RefreshCharts();
            }
        }
        /// <summary>
        /// The shared result variable works because LINQ runs each token through both Selects
        /// before parsing the next, so each pair reads the value its own TryParse wrote.
        /// Unparseable tokens are dropped: "1.5,x,3" gives [1.5, 3]. Parsing uses the current
        /// culture.
        /// </summary>
        private List<Double> GetRealNumbers(string input, char split)
        {
            double result = 0;
            return input.Split(split)
                        .Select(s => new { String = s, Success = double.TryParse(s, out result) })
                        .Select(pair => new { Pair = pair, Result = result })
                        .Where(item => item.Pair.Success)
                        .Select(item => item.Result)
                        .ToList();
        }
        private void RefreshCharts()
        {
            try
            {
                if (textfile)
                {
                    if (debug_toggle)
                    {
                        debug_toggle = false;
                        // Alternates the source file, so consecutive refreshes draw 1.txt and
                        // 3.txt in turn, always read through the temp copy.
                        File.Copy(@".ipc_mer/passquality/1.txt", @".ipc_mer/passquality/temp.txt", true);
                    }
                    else
                    {
                        debug_toggle = true;
                        File.Copy(@".ipc_mer/passquality/3.txt", @".ipc_mer/passquality/temp.txt", true);
                    }
                    String mystr;
                    using (StreamReader sr = new StreamReader(@".ipc_mer/passquality/temp.txt"))
                        mystr = sr.ReadToEnd();
                    char split = ',';
                    List<double> alldoubles = GetRealNumbers(mystr, split);
                    chart.Series[0].ItemsSource = alldoubles;
                }
                else
                {
                    DateTime create_1_ = DateTime.MinValue;
                    DateTime create_3_ = DateTime.MinValue;
                    String target = "";
                    if (File.Exists(@".ipc_mer/passquality/3_size.txt"))
                        create_3_ = File.GetLastWriteTime(@".ipc_mer/passquality/3_size.txt");
                    if (File.Exists(@".ipc_mer/passquality/1_size.txt"))
                        create_1_ = File.GetLastWriteTime(@".ipc_mer/passquality/1_size.txt");

                    // Picks 3_size only when it is strictly newer; a tie, or neither file present,
                    // falls back to 1_size. A missing file keeps DateTime.MinValue, so an existing
                    // 3_size wins over a missing 1_size. If neither exists, the Copy throws and
                    // the catch leaves the chart unchanged.
                    if (create_1_ < create_3_)
                        target = @".ipc_mer/passquality/3_size.txt";
                    else
                        target = @".ipc_mer/passquality/1_size.txt";

                    File.Copy(target, @".ipc_mer/passquality/temp.txt", true);
                    // This runs on the UI thread, since the timer is a DispatcherTimer, so the
                    // window does not respond during the pause.
                    Thread.Sleep(369);
                    using BinaryReader br = new BinaryReader(File.Open(@".ipc_mer/passquality/temp.txt", FileMode.Open));
                    // Skips the first two bytes and leaves out the last two: a 1004-byte file
                    // yields bytes 2 to 1001, which is 1000 samples. A file under four bytes makes
                    // ReadBytes throw. One of exactly four bytes gives an empty array, on which
                    // Min throws. Both cases end in the catch.
                    int arrayLen = (int)br.BaseStream.Length;
                    br.ReadByte();
                    br.ReadByte();
                    byte[] rcount = br.ReadBytes(arrayLen - 4);
                    br.Close();
                    int mcharts_min = rcount.Min();
                    
                    int ck_coun = 0;
                    double[] mycharts;
                    if (checkBoxFilter.IsChecked == true)
                    {
                        // Builds low-pass FIR coefficients and runs them once over all samples,
                        // after the bytes are widened to doubles.
                        var onlineFilter = new OnlineFirFilter(MathNet.Filtering.FIR.FirCoefficients.LowPass(1000, 16.0, 60));
                        double[] double_rcount = new double[rcount.Length];
                        for (int m = 0; m < rcount.Length; m++)
                        {
                            double_rcount[m] = rcount[m];
                        }
                        double[] filteredSignal = onlineFilter.ProcessSamples(Enumerable.ToArray(double_rcount));
                        double[] double_rcount_2 = new double[filteredSignal.Length];
                        int ct3 = 0;
                        for (int k = 0; k < filteredSignal.Length; k++)
                        {
                            // Keeps only filtered values at or above the raw minimum, packed at
                            // the front of double_rcount_2, with ct3 counting them.
                            if (filteredSignal[k] >= mcharts_min)
                            {
                                double_rcount_2[ct3] = filteredSignal[k];
                                ct3++;
                            }
                        }
                        // Thins to every twentieth kept value: 1000 kept values give 51 slots with
                        // 50 filled (indices 0 to 980), so the last slot stays 0.
                        mycharts = new double[ct3 / 20 + 1];
                        ck_coun = 0;
                        for (int m = 0; m < ct3; m = m + 20)
                        {
                            mycharts[ck_coun] = double_rcount_2[m];
                            ck_coun = ck_coun + 1;
                        }
                        // Replaces the first point with 1.18 times the largest value; for example,
                        // a maximum of 200 makes it 236.
                        mycharts[0] = mycharts.Max() + mycharts.Max() * 0.18;

                        // Series 1 is set only while the filter box is checked; otherwise it keeps
                        // whatever it last showed.
                        chart.Series[1].ItemsSource = mycharts;
                    }
                    // The raw bytes get the same thinning into series 0: 1001 samples give 51
                    // slots, all filled by m = 0, 20, and so on up to 1000.
                    mycharts = new double[rcount.Length / 20 + 1];
                    ck_coun = 0;
                    for (int m = 0; m < rcount.Length; m = m + 20)
                    {
                        mycharts[ck_coun] = rcount[m];
                        ck_coun = ck_coun + 1;
                    }

                    mycharts[0] = mycharts.Max() + mycharts.Max() * 0.18;
                    chart.Series[0].ItemsSource = mycharts;
                    this.Dispatcher.Invoke(() =>
                    {
                        chart.Series[0].ItemsSource = mycharts;
                    });
                }
            }
            catch (Exception e)
            {
            }
        }

    }
}
