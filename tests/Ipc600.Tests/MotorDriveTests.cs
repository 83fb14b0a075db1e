using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Ipc600;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Xunit;

/// <summary>The motor drive controller connected as the window connects it, with queues 1 and 2 taken: its UDP status listener running.</summary>
public sealed class MotorDrive : IDisposable
{
    public const int Port = 5002; // cfg_com_number in App.config; cloud_informer is 127.0.0.1
    public readonly QueueWatch Ui, Inj;
    public readonly MemoryAppender Log = new MemoryAppender();
    readonly Logger logger = (Logger)log4net.LogManager.GetLogger(typeof(MotorController).Assembly, "AVReject:").Logger;
    readonly MotorController controller;
    readonly UdpClient drive = new UdpClient();
    readonly bool logConfigured;

    public MotorDrive()
    {
        logConfigured = logger.Repository.Configured;
        logger.Repository.Configured = true;
        logger.AddAppender(Log);
        MessageQueues queues = new MessageQueues();
        queues.LoadThreadEntries(new List<int> { 1, 2, 3, 4, 5 });
        queues.AssignThreadQueue(Environment.CurrentManagedThreadId, 1);
        queues.AssignThreadQueue(Environment.CurrentManagedThreadId, 2);
        Ui = new QueueWatch(1);
        Inj = new QueueWatch(2);
        controller = new MotorController(false);
        Assert.True(controller.Connect());
    }

    /// <summary>A status datagram of the drive: "RRIW" + the status word, little-endian.</summary>
    public void Status(ushort bits) => Send(new byte[] { (byte)'R', (byte)'R', (byte)'I', (byte)'W', (byte)bits, (byte)(bits >> 8) });

    public void Send(byte[] datagram) => drive.Send(datagram, datagram.Length, "127.0.0.1", Port);

    /// <summary>Whether the "AVReject:" logger wrote this line within ms.</summary>
    public bool Logged(string line, int ms)
    {
        DateTime end = DateTime.UtcNow.AddMilliseconds(ms);
        do
        {
            if (Log.GetEvents().Any(e => e.RenderedMessage == line)) return true;
            Thread.Sleep(20);
        } while (DateTime.UtcNow < end);
        return false;
    }

    public void Dispose()
    {
        controller.Disconnect();
        Thread.Sleep(300); // its listener's last pass (it goes over the last datagram once more) ends before the queues are left
        drive.Dispose();
        logger.RemoveAppender(Log);
        logger.Repository.Configured = logConfigured;
        Ui.Dispose();
        Inj.Dispose();
    }
}

public class MotorDriveTests : IClassFixture<MotorDrive>
{
    readonly MotorDrive drive;

    public MotorDriveTests(MotorDrive drive) => this.drive = drive;

    static Func<ThMessage, bool> Is(IdThMessage id, int text) =>
        m => m.id_message == (int)id && StringResources.GetString(text).Equals(m.message);

    [Fact]
    public void AlarmStatusStopsTheTestAndTellsTheUi()
    {
        int inj = drive.Inj.Count, ui = drive.Ui.Count;
        drive.Status(MotorController.BD_STOP | MotorController.BD_INVALID_SPEED);

        // the text of the last alarm bit the code checks wins
        drive.Inj.Wait(inj, Is(IdThMessage.BD_STOPPED, 962), "BD_STOPPED");
        drive.Ui.Wait(ui, Is(IdThMessage.UPDATE_TEXTBOX_BD_STOPPED, 962), "UPDATE_TEXTBOX_BD_STOPPED");
    }

    [Fact]
    public void EachAlarmBitHasItsTextAndOtherDatagramsSendNothing()
    {
        (ushort bit, int text)[] alarms =
        {
            (MotorController.BD_DISCONNECTION, 605), (MotorController.BD_STOP, 933), (MotorController.BD_ALARM_STOP, 905),
            (MotorController.BD_ALARMS_TO_CLEAR, 903), (MotorController.BD_CONSENT_DENIED, 999), (MotorController.BD_INVALID_SPEED, 962)
        };
        foreach ((ushort bit, int text) in alarms)
        {
            int from = drive.Inj.Count;
            drive.Status(bit);
            drive.Inj.Wait(from, Is(IdThMessage.BD_STOPPED, text), "the text of bit " + bit);
        }

        int before = drive.Inj.Count;
        drive.Status(0);
        drive.Status(0xFFFF & ~(1 | 2 | 4 | 32 | 64 | 1024)); // every bit that is no alarm
        drive.Send(new byte[] { (byte)'R', (byte)'R', (byte)'I', (byte)'W', 0xFF }); // status word cut short
        drive.Send(new byte[] { (byte)'R', (byte)'S', (byte)'T', (byte)'A', 0xFF, 0xFF }); // not a status
        drive.Status(MotorController.BD_STOP); // the listener takes datagrams in order: this one comes next
        drive.Inj.Wait(before, m => true, "the last status");
        Assert.True(Is(IdThMessage.BD_STOPPED, 933)(drive.Inj.Range(before, before + 1)[0]), "a datagram with no alarm sent a message");
    }

    [Fact]
    public void MotorCommandsGoOutOverUdpUntilTheThreadExits()
    {
        MotorController active = new MotorController(true); // its thread takes queue 5 itself
        active.Connect(); // its sender; the drive's port is already the fixture's listener

        // send until the thread listens on queue 5
        bool sent = false;
        for (int i = 0; i < 20 && !sent; i++)
        {
            try { MotorCommands.SetSpeed(1500); } catch (NullReferenceException) { } // queue 5 not made yet
            sent = drive.Logged("BD TX: RSPE data: 52535045DC05", 250);
        }
        Assert.True(sent, "SetSpeed was not sent");
        Assert.True(drive.Logged("BD RX: RSPE", 2000)); // heard on the drive's port

        MotorCommands.StartMotor();
        Assert.True(drive.Logged("BD TX: RSTA", 2000));
        Assert.True(drive.Logged("BD RX: RSTA", 2000));

        new MessageQueues().EnqueueMessage(new ThMessage { id_message = (int)IdThMessage.TH_EXIT }, 5);
        MotorCommands.StopMotor();
        Assert.False(drive.Logged("BD TX: RSTO", 500));
        active.Disconnect();
    }
}
