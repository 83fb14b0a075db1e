using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

public class AcquisitionAnalysisTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "ipc600-acq-" + Guid.NewGuid().ToString("N"));

    public AcquisitionAnalysisTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    // an acquisition as the board sends it: a 2-byte little-endian code, then 8-bit samples
    private static byte[] Acquisition(byte low, byte high, params (int count, byte value)[] runs)
    {
        return new[] { low, high }.Concat(runs.SelectMany(r => Enumerable.Repeat(r.value, r.count))).ToArray();
    }

    // 0-29: 10, rise through 30-31, 32-60: 120 (first maximum at 32), 61-69: 80, 70-99: 10
    private static double[] Pulse()
    {
        double[] s = new double[100];
        for (int i = 0; i < s.Length; i++)
            s[i] = i < 30 ? 10 : i == 30 ? 60 : i == 31 ? 100 : i <= 60 ? 120 : i < 70 ? 80 : 10;
        return s;
    }

    [Fact]
    public void ComputeTimePointsFindsTheEdgesOfEachBranch()
    {
        InrushAnalyzer analyzer = new InrushAnalyzer();
        // riseThreshold 45 over the minimum 10: level 55; dropThreshold 30 under the maximum 120: level 90
        InrushAnalyzer.TimingResult r = analyzer.ComputeTimePoints(Pulse(), 2.0, 7, 5, 15, 45, 30, false, true, true, true, false);
        Assert.Equal(30 * 2.0, r.ScvTime3);      // first sample >= 55
        Assert.Equal(61 * 2.0 - 5, r.NcvTime3);  // first sample <= 90 after the maximum, less the start offset
        Assert.Equal(70 * 2.0 - 7, r.ScvTime4);  // first sample <= 55 in the second half, less coil 1 opening time
        Assert.Equal(0, r.NcvTime4);

        // NCV T4 alone: back from the maximum to the last sample <= 90, less coil 2 opening time and start offset
        r = analyzer.ComputeTimePoints(Pulse(), 2.0, 7, 5, 15, 45, 30, false, true, true, true, true);
        Assert.Equal((0.0, 0.0, 0.0, 30 * 2.0 - (15 + 5)), (r.ScvTime3, r.ScvTime4, r.NcvTime3, r.NcvTime4));

        // alignment: rise over and fall under the same level (55), rounded to 2 decimals
        r = analyzer.ComputeTimePoints(Pulse(), 0.1234, 1, 5, 15, 45, 30, true, false, false, false, false);
        Assert.Equal((3.7, 7.64, 0.0, 0.0), (r.ScvTime3, r.ScvTime4, r.NcvTime3, r.NcvTime4));
    }

    [Fact]
    public void AcquisitionFileIsReadPastItsHeaderFilteredAndTurnedIntoFlow()
    {
        InrushAnalyzer analyzer = new InrushAnalyzer();
        string gain = Path.Combine(dir, "Gain1.bin");
        File.WriteAllBytes(gain, Acquisition(0x34, 0x12, (300, 30), (400, 200), (300, 30)));

        double[] g = UtilityHelpers.LoadSignalFromFile(gain, "Gain1");
        Assert.Equal(1000, g.Length);
        Assert.Equal(30, g.Min());            // nothing under the baseline of the first 50 samples
        Assert.InRange(g.Max(), 195, 205);    // the plateau (200) survives the low-pass

        // flow from the maximum (~200): (200 - 20) * 8.0 + 0.0 bar / (1400 * 0.1^2) * 0.2821 = 29.01
        InjectorConfigLoader.InjectorDescription saved = InjectorConfigLoader.CurrInjDesc;
        try
        {
            InjectorConfigLoader.CurrInjDesc.PumpDiameter = 0.1f;
            Assert.Equal(29, analyzer.CalculateFlowRate(gain, 100));
        }
        finally { InjectorConfigLoader.CurrInjDesc = saved; }

        // Datain: the quiet start (under 5) is cut off, the signal moved to the front, zeros after it
        string datain = Path.Combine(dir, "Datain.bin");
        byte[] file = Acquisition(0, 0, (300, 0), (400, 200), (300, 0));
        File.WriteAllBytes(datain, file);
        double[] d = UtilityHelpers.LoadSignalFromFile(datain, "Datain");
        Assert.Equal(1000, d.Length);
        Assert.InRange(d[0], 5, 200);
        Assert.InRange(d.Reverse().TakeWhile(v => v == 0).Count(), 300, 1000);

        byte[] samples = file.Skip(2).ToArray();
        Assert.Equal(UtilityHelpers.FilterSignalBytes(1000, 16, 0, 5, samples),
                     UtilityHelpers.FilterSignalDoubles(1000, 16, 0, 5, samples.Select(b => (double)b).ToArray()));
        Assert.Equal(new[] { 3.0, 5.0, -9.0 }, UtilityHelpers.ComputeDifferences(new[] { 1.0, 4.0, 9.0, 0.0 }));
    }

    [Fact]
    public void ReceivesAnAcquisitionFileOverTcpAsTheReceiveLoopDoes()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        byte[] sent = Acquisition(0x10, 0x02, (300, 30), (400, 200), (300, 30));
        NetworkConnection tcp = new NetworkConnection(port, 1, 0, "");
        Assert.True(tcp.StartListening());
        Assert.False(new NetworkConnection(port, 1, 0, "").StartListening()); // port taken: the receive loop is told
        Task sender = Task.Run(() =>
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, port);
                client.GetStream().Write(sent, 0, 600); // the file arrives in two pieces, as over a LAN
                System.Threading.Thread.Sleep(300);
                client.GetStream().Write(sent, 600, sent.Length - 600);
            }
        });

        Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        byte[] buffer = new byte[ResourceAccessor.GetInt(170)];
        int bytes = 0;
        try
        {
            tcp.AcceptClient(ref s);
            Assert.True(tcp.IsSocketConnected(ref s));
            s.ReceiveTimeout = ResourceAccessor.GetInt(290);
            tcp.ReceiveFromClient(ref s, ref buffer, ref bytes);
        }
        finally
        {
            tcp.ShutdownSocket(ref s);
            tcp.CloseListener();
        }
        Assert.True(sender.Wait(5000));

        Assert.True(bytes > ResourceAccessor.GetInt(291)); // big enough to be saved
        Assert.Equal(sent, buffer.Take(bytes).ToArray());
        string saved = Path.Combine(dir, "1_size.txt");
        File.WriteAllBytes(saved, buffer.Take(bytes).ToArray());
        Assert.Equal(0x0210, new InrushAnalyzer().ReadFileCode(saved)); // low + high * 256
        Assert.Equal(0, new InrushAnalyzer().ReadFileCode(Path.Combine(dir, "none.bin")));
    }
}
