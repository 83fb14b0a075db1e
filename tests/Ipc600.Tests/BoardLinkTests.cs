using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Connections;
using Ipc600;
using Xunit;

public class BoardCommandSequenceTests
{
    [Fact]
    public void FreeAutoPiezoAndBipTestsBuildTheirCommandSequences()
    {
        MbbCommandClient mbb = new MbbCommandClient();
        string[] Seq() => mbb.GetSequence().ToArray();

        // free / auto test, one coil
        mbb.SendInjectionParams(true, false, "5;3;1", 4, 48f, 350, 900, true);
        Assert.Equal(new[] { "FUNCTION_MODE20", "PARAMETERS BANK 15;3;1", "ABS_MOVE144", "ABS_MOVE172",
            "START_ANGLE48;0;15;0;0;", "ABS_MOVE18350", "ABS_MOVE1900", "INJ_DRIVE20" }, Seq());

        mbb.UpdateInjectionParams(4, 48f, 350, 900);
        Assert.Equal(new[] { "ABS_MOVE144", "START_ANGLE48;1;15;0;0;", "ABS_MOVE18350", "ABS_MOVE1900" }, Seq());

        // two coils
        mbb.SendFullInjectionParams(true, true, "5;3;1", "6;2;0", 4, 48f, 52f, 350, 900, 300, 800, true);
        Assert.Equal(new[] { "FUNCTION_MODE20", "PARAMETERS BANK 15;3;1", "PARAMETERS BANK 26;2;0", "ABS_MOVE144",
            "ABS_MOVE1726", "START_ANGLE48;1;15;52", "ABS_MOVE18350", "ABS_MOVE1900", "ABS_MOVE0300", "ABS_MOVE29800",
            "INJ_DRIVE20" }, Seq());
        mbb.UpdateFullInjectionParams("5;3;1", "6;2;0", 4, 48f, 52f, 350, 900, 300, 800);
        Assert.Equal(new[] { "ABS_MOVE144", "START_ANGLE48;1;15;52", "ABS_MOVE18350", "ABS_MOVE1900", "ABS_MOVE0300",
            "ABS_MOVE29800" }, Seq());

        // piezo, injector drive not enabled
        mbb.SendPiezoParams(true, false, "7;1", 6, 120f, 400, false);
        Assert.Equal(new[] { "FUNCTION_MODE20", "RL_STATUS1", "PARAMETERS BANK 27;1", "ABS_MOVE146", "ABS_MOVE179",
            "START_ANGLE1;120", "ABS_MOVE29400" }, Seq());
        mbb.UpdatePiezoParams("7;1", 6, 120f, 400);
        Assert.Equal(new[] { "ABS_MOVE146", "START_ANGLE0;;;0;1;15;120", "ABS_MOVE29400" }, Seq());

        // BIP test: waits for the board's answer until the relays are set again
        mbb.SendBipParams("8;4", 4, 30f, true);
        Assert.Equal(new[] { "FUNCTION_MODE30", "ACQ_BIP ", "START_BUF_ACQ", "PARAMETERS BANK 18;4", "ABS_MOVE144",
            "ABS_MOVE160", "ABS_MOVE172", "INJ_DRIVE20" }, Seq());
        Assert.True(MbbCommandClient.AwaitingReply);

        mbb.SetRelayState(true, false);
        Assert.Equal(new[] { "INJ_DRIVE10", "HI_VOLT_OFF0", "STOP_BUF_ACQ", "RL_STATUS2" }, Seq());
        Assert.False(MbbCommandClient.AwaitingReply);
        mbb.SetRelayState(false, false);
        Assert.Equal(new[] { "INJ_DRIVE10", "STOP_BUF_ACQ", "RL_STATUS2" }, Seq());

        mbb.ResetSequence();
        Assert.Equal(new[] { "INJ_DRIVE10" }, Seq());
        mbb.RequestResistanceMeasure(7);
        Assert.Equal(new[] { "REQ_MEAS_RES7" }, Seq());
    }

    [Fact]
    public void TheWindowsClientMadeWithTheBoardAddressBuildsSequencesToo()
    {
        // as at the program's start, before any other client: no sequence list yet
        typeof(MbbCommandClient).GetField("local_sequence", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        MbbCommandClient mbb = new MbbCommandClient("127.0.0.1", "1");
        mbb.RequestResistanceMeasure(7);
        Assert.Equal(new[] { "REQ_MEAS_RES7" }, mbb.GetSequence());
    }
}

public class CyclicCommandsTests
{
    // the link's command lists without a board
    sealed class Link : Communication
    {
        public override void Connect() { }
        public override void Disconnect() { }
        public string Next() => GetCommand(out TxElement c) ? Encoding.ASCII.GetString(c.TxCommand, 10, c.TxCommand.Length - 16) : null;
    }

    [Fact]
    public void MoreThanFifteenCyclicCommandsAreSentInTurn()
    {
        Link link = new Link();
        for (int i = 0; i < 16; i++)
            link.SetCyclicalCommand("CMD" + i, null);
        for (int i = 0; i < 16; i++)
            Assert.Equal("CMD" + i, link.Next());
        Assert.Equal("CMD0", link.Next());
    }
}

/// <summary>The program's board link (MbbCommandClient over Ethernet_Communication) connected once to the board peer.</summary>
public sealed class BoardLink : IDisposable
{
    public readonly BoardPeer Board = new BoardPeer();
    public readonly QueueWatch Ui;

    public BoardLink()
    {
        MessageQueues queues = new MessageQueues();
        queues.LoadThreadEntries(new List<int> { 1, 2, 3, 4, 5 });
        queues.AssignThreadQueue(Environment.CurrentManagedThreadId, 1);
        Ui = new QueueWatch(1);
        new MbbCommandClient(Board.BoardIp, Board.Port.ToString()).Connect();
    }

    public void Dispose()
    {
        // Ethernet_Communication.Disconnect needs Thread.Abort (absent on .NET 10): quiet the link instead by
        // emptying its cyclic commands just after one went out, so it sends nothing once the board is gone.
        try
        {
            Communication conn = (Communication)typeof(MbbCommandClient)
                .GetField("MBB2008Conn", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Board.NextFrame("READ_SERIAL", fresh: true);
            int from = Ui.Count;
            conn.ClearCyclicalBuffer();
            Ui.Wait(from, BoardLinkTests.Lan("IDLE"), "the link going idle");
        }
        finally
        {
            Ui.Dispose();
            Board.Dispose();
        }
    }
}

public class BoardLinkTests : IClassFixture<BoardLink>
{
    readonly BoardLink link;

    public BoardLinkTests(BoardLink link) => this.link = link;

    internal static Func<ThMessage, bool> Lan(string status) =>
        m => m.id_message == (int)IdThMessage.STATUS_LAN_CHANGED && status.Equals(m.message);

    [Fact]
    public void CommandFramesReachTheBoardAndItsAnswerReachesTheUi()
    {
        int from = link.Ui.Count;
        MbbCommandClient mbb = new MbbCommandClient();
        mbb.RequestResistanceMeasure(7);
        mbb.SendSequence();

        byte[] f = link.Board.NextFrame("REQ_MEAS_RES7");
        Assert.Equal(0x10, f[0]);
        Assert.Equal(13 + 16, f[1]);
        Assert.Equal(f.Length, f[1]);
        Assert.Equal(0, f.Aggregate(0, (x, b) => x ^ b));
        Assert.Equal(new byte[6], f[^6..]);

        // the cyclic commands Connect sets, numbered in order
        Assert.Equal(0, link.Board.NextFrame("READ_SERIAL")[3]);
        Assert.Equal(1, link.Board.NextFrame("RL_STATUS")[3]);

        // the answer text from byte 10 of the board's frame, its trailing bytes included
        link.Ui.Wait(from, m => m.id_message == (int)IdThMessage.MSG_FROM_MBB
            && ("ACK REQ_MEAS_RES7" + new string('\0', 6)).Equals(m.message), "the board's answer");
        link.Ui.Wait(0, Lan("CONNECTION_OK"), "the link going up");
    }

    [Fact]
    public void BadChecksumSilenceAndAnotherRequestsAnswerGiveTheirStatusAndNoAnswer()
    {
        int from = link.Ui.Count;
        link.Board.Answer("bad");
        int bad = link.Ui.Wait(from, Lan("CHECKSUM_ERROR"), "CHECKSUM_ERROR");
        Thread.Sleep(500);
        link.Board.Answer("mute");
        int mute = link.Ui.Wait(bad, Lan("RECEIVE_ERROR"), "RECEIVE_ERROR");
        link.Board.Answer("ok");
        int up = link.Ui.Wait(mute, Lan("CONNECTION_OK"), "the link going up again");

        Assert.DoesNotContain(link.Ui.Range(bad, mute), m => m.id_message == (int)IdThMessage.MSG_FROM_MBB);

        // a late answer carries an earlier request's number: it is not the answer to the command just sent
        link.Board.Answer("stale");
        int stale = link.Ui.Wait(up, Lan("RECEIVE_ERROR"), "RECEIVE_ERROR on answers to another request");
        Thread.Sleep(1000);
        Assert.DoesNotContain(link.Ui.Range(stale, link.Ui.Count), m => m.id_message == (int)IdThMessage.MSG_FROM_MBB);
        link.Board.Answer("ok");
        link.Ui.Wait(stale, Lan("CONNECTION_OK"), "the link going up once more");
    }
}

/// <summary>Reads one of the program's message queues on a thread of its own and keeps what came, in order.</summary>
public sealed class QueueWatch : IDisposable
{
    const int StopId = int.MinValue;
    readonly int queue;
    readonly List<ThMessage> seen = new List<ThMessage>();

    public QueueWatch(int queue)
    {
        this.queue = queue;
        new Thread(() =>
        {
            while (true)
            {
                if (new MessageQueues().DequeueMessage(queue) is not ThMessage m) continue;
                if (m.id_message == StopId) return;
                lock (seen) { seen.Add(m); Monitor.PulseAll(seen); }
            }
        }) { IsBackground = true }.Start();
    }

    public int Count { get { lock (seen) return seen.Count; } }

    public List<ThMessage> Range(int from, int to) { lock (seen) return seen.GetRange(from, to - from); }

    /// <summary>Index of the first message at or after <paramref name="from"/> that matches, waiting up to ms.</summary>
    public int Wait(int from, Func<ThMessage, bool> match, string what, int ms = 5000)
    {
        DateTime end = DateTime.UtcNow.AddMilliseconds(ms);
        lock (seen)
        {
            for (int i = from; ; i++)
            {
                while (i >= seen.Count)
                {
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0 || !Monitor.Wait(seen, left))
                        throw new TimeoutException($"no {what} on queue {queue} within {ms} ms");
                }
                if (match(seen[i])) return i;
            }
        }
    }

    public void Dispose() => new MessageQueues().EnqueueMessage(new ThMessage { id_message = StopId }, queue);
}
