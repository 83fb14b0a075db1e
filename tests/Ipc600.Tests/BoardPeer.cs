using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// A board of the test's own: a UDP peer in a network namespace made for this test run, reached over a veth pair
/// (10.211.N.1 here, 10.211.N.2 in the namespace, N and the names taken from the process id so that two runs on
/// one host keep apart), on a port free here. It prints every frame it gets and answers it with a frame of the
/// same format (request number echoed at byte 3, XOR checksum) carrying "ACK " + the command; told "bad" it spoils
/// the checksum, told "mute" it does not answer, told "stale" it answers with the previous request's number (as a
/// late answer does), told "ok" it answers well again.
/// </summary>
public sealed class BoardPeer : IDisposable
{
    const string Prefix = "ipc600-board-";
    static readonly int Pid = Environment.ProcessId;
    static readonly string Ns = Prefix + Pid, HostEnd = "ipc6h" + Pid, BoardEnd = "ipc6b" + Pid, Net = "10.211." + Pid % 250;
    public readonly string BoardIp = Net + ".2";
    public readonly int Port;

    const string Script = """
        import select, socket, sys
        port = int(sys.argv[1])
        s = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
        s.bind(("0.0.0.0", port))
        mode = "ok"
        print("ready", flush=True)
        while True:
            if sys.stdin in select.select([s, sys.stdin], [], [])[0]:
                mode = sys.stdin.readline().strip()
                if not mode: break
                continue
            f, (host, _) = s.recvfrom(512)
            print(f.hex(), flush=True)
            if mode == "mute": continue
            a = bytearray(10) + b"ACK " + f[10:-6] + bytearray(6)
            a[0], a[1], a[3] = 0x10, len(a), f[3]
            if mode == "stale": a[3] = (f[3] + 14) % 15
            for b in bytes(a): a[2] ^= b
            if mode == "bad": a[2] ^= 0x55
            s.sendto(a, (host, port))
        """;

    readonly string scriptFile = Path.Combine(Path.GetTempPath(), Prefix + Pid + ".py");
    readonly Process peer;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();

    public BoardPeer()
    {
        foreach (string ns in Ip("netns list").Split('\n').Select(l => l.Split(' ')[0]).Where(n => n.StartsWith(Prefix)))
            if (!Directory.Exists("/proc/" + ns.Substring(Prefix.Length)))
                Ip($"netns del {ns}"); // left by a run that was killed
        using (UdpClient probe = new UdpClient(0))
            Port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        try
        {
            Ip($"netns add {Ns}");
            Ip($"link add {HostEnd} type veth peer name {BoardEnd} netns {Ns}");
            Ip($"addr add {Net}.1/24 dev {HostEnd}");
            Ip($"link set {HostEnd} up");
            Ip($"-n {Ns} addr add {BoardIp}/24 dev {BoardEnd}");
            Ip($"-n {Ns} link set {BoardEnd} up");
            File.WriteAllText(scriptFile, Script);
            peer = Process.Start(new ProcessStartInfo("ip", $"netns exec {Ns} python3 {scriptFile} {Port}")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            });
            new System.Threading.Thread(() =>
            {
                for (string l; (l = peer.StandardOutput.ReadLine()) != null;) lines.Add(l);
            }) { IsBackground = true }.Start();
            if (!lines.TryTake(out string first, 10000) || first != "ready")
                throw new InvalidOperationException("the board peer did not start in netns " + Ns);
        }
        catch
        {
            Dispose();
            throw;
        }
    }

    /// <summary>"ok", "bad" (wrong checksum), "mute" (no answer) or "stale" (another request's number).</summary>
    public void Answer(string mode)
    {
        peer.StandardInput.WriteLine(mode);
        peer.StandardInput.Flush();
    }

    /// <summary>The next frame the board receives carrying this command (from byte 10, less the 6 trailing bytes);
    /// fresh: only one that comes after this call.</summary>
    public byte[] NextFrame(string command, bool fresh = false, int ms = 5000)
    {
        while (fresh && lines.TryTake(out _)) { }
        DateTime end = DateTime.UtcNow.AddMilliseconds(ms);
        while (lines.TryTake(out string hex, Math.Max(0, (int)(end - DateTime.UtcNow).TotalMilliseconds)))
        {
            byte[] f = Convert.FromHexString(hex);
            if (f.Length >= 16 && Encoding.ASCII.GetString(f, 10, f.Length - 16) == command)
                return f;
        }
        throw new TimeoutException($"the board received no {command} within {ms} ms");
    }

    public void Dispose()
    {
        if (peer != null)
        {
            try { peer.Kill(true); peer.WaitForExit(5000); } catch (InvalidOperationException) { }
            peer.Dispose();
        }
        Ip($"netns del {Ns}", check: false); // the veth pair goes with it
        File.Delete(scriptFile);
    }

    static string Ip(string args, bool check = true)
    {
        using Process p = Process.Start(new ProcessStartInfo("ip", args)
        {
            UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
        });
        string output = p.StandardOutput.ReadToEnd(), err = p.StandardError.ReadToEnd();
        p.WaitForExit();
        if (check && p.ExitCode != 0)
            throw new InvalidOperationException($"ip {args} failed ({p.ExitCode}): {err.Trim()} - the board link test needs root and iproute2");
        return output;
    }
}
