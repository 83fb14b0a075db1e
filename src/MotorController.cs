/*
 * Drives a motor board over UDP with two background threads. An instance built with active true
 * runs Thread_msg, which claims the queue numbered ResourceAccessor.GetInt(15) and sends each
 * queued payload as a datagram. SendMessage, from any instance, only enqueues to that queue.
 * Connect opens the socket and, if the listener binds, starts Thread_udp_listen, which reads
 * status datagrams and posts notices to two other queues on any stop-related flag. Connect must
 * run on the same instance whose worker sends, because the socket is held per instance.
 */
using System;
using System.Threading;
using Ipc600;

internal class MotorController
{
    private NetworkConnection mySocket;

    private ThreadStart ts;

    private Thread thread;

    /// <summary>
    /// Static, so a TH_EXIT handled by one worker clears the loop flag for every instance.
    /// </summary>
    private static bool run_th;

    private ThreadStart ts_udp;

    private Thread thread_udp;

    private static bool run_th_upd;

    public const string MSG_START_MOTOR = "RSTA";

    public const string MSG_STOP_MOTOR = "RSTO";

    public const string MSG_SETSPEED = "RSPE";

    public const string MSG_BD_INFO = "RRIW";

    private static byte num_tx_message;

    /// <summary>
    /// Set by the listener thread from each status datagram; keeps its previous value when a
    /// datagram is too short or carries another tag.
    /// </summary>
    public ushort bd_status_info;

    public const ushort BD_DISCONNECTION = 1;

    public const ushort BD_STOP = 2;

    public const ushort BD_ALARM_STOP = 4;

    public const ushort BD_ALARMS_TO_CLEAR = 32;

    public const ushort BD_CONSENT_DENIED = 64;

    public const ushort BD_INVALID_SPEED = 1024;

    public MotorController(bool active)
    {
        if (active)
        {
            run_th = true;
            ts = Thread_msg;
            thread = new Thread(ts);
            thread.Start();
        }
    }

    /// <summary>
    /// Each pass blocks in DequeueMessage, so run_th is only rechecked after a message arrives;
    /// posting TH_EXIT is the way to end the loop. Message ids other than the two handled are
    /// dropped.
    /// </summary>
    private void Thread_msg()
    {
        MessageQueues obj = new MessageQueues();
        var id = Thread.CurrentThread.ManagedThreadId;
        obj.AssignThreadQueue(id, ResourceAccessor.GetInt(15));
        while (run_th)
        {
            ThMessage thMsg = (ThMessage) obj.DequeueMessage(ResourceAccessor.GetInt(15));
            switch (thMsg.id_message)
            {
                case (int)IdThMessage.SEND_TO_BOARD: //Jog
                {
                    MessagePayload jog_args = (MessagePayload) thMsg.message;
                    byte[] body = System.Text.Encoding.UTF8.GetBytes(jog_args.Text);
                    // Without data the whole UTF-8 text is sent. With data, only its first four
                    // bytes are kept as the command tag and the data follows, so a four-character
                    // text plus the two bytes from SetSpeed gives a six-byte datagram. Text
                    // shorter than four characters makes Substring throw.
                    if (jog_args.DataLength == 0)
                    {
                        Send_msg(body);
                        string sbody = jog_args.Text.Substring(0, 4);
                        LogSetup.LogInfo(StringResources.GetString(517) + sbody);
                    }
                    else
                    {
                        var _body = new byte[4 + jog_args.DataLength];
                        Buffer.BlockCopy(body, 0, _body, 0, 4);
                        Buffer.BlockCopy(jog_args.Data, 0, _body, 4, jog_args.DataLength);
                        Send_msg(_body);
                        string sbody = jog_args.Text.Substring(0, 4);
                        LogSetup.LogInfo(StringResources.GetString(517) + sbody + StringResources.GetString(536) + UtilityHelpers.ToHexString(_body, true));
                    }
                    // Waits the configured delay after every send before taking the next message.
                    Thread.Sleep(ResourceAccessor.GetInt(7));
                    break;
                }
                case (int)IdThMessage.TH_EXIT: //end communication
                {
                    run_th = false;
                    break;
                }
            }
        }
    }

    private void Send_msg(byte[] array_msg)
    {
        mySocket.SendUdp(array_msg, array_msg.Length);
    }

    /// <summary>
    /// Returns true once the client is connected even if the listener fails to bind and no status
    /// thread starts; any exception is logged and gives false.
    /// </summary>
    public bool Connect()
    {
        bool result = true;
        try
        {
            mySocket = new NetworkConnection(AppConfig.ReadMotorDrivePort(), ResourceAccessor.GetInt(1), AppConfig.ReadMotorDrivePort(), AppConfig.ReadMotorDriveAddress());
            mySocket.ConnectUdpClient();
            if (mySocket.TryBindListener())
            {
                run_th_upd = true;
                ts_udp = Thread_udp_listen;
                thread_udp = new Thread(ts_udp);
                thread_udp.Start();
            }
        }
        catch (Exception ex)
        {
            result = false;
            LogSetup.LogError(StringResources.GetString(538) + ex.Message);
        }

        return result;
    }

    /// <summary>
    /// Clearing the flag lets the listener loop end only after its current ReceiveUdp call returns.
    /// </summary>
    public void Disconnect()
    {
        run_th_upd = false;
        try
        {
            mySocket.CloseListener();
        }
        catch (Exception ex2)
        {
            LogSetup.LogError(StringResources.GetString(610) + ex2.Message);
        }
    }

    public void SendMessage(MessagePayload args_msg)
    {
        ThMessage thMsg = new ThMessage
        {
            id_message = (int)IdThMessage.SEND_TO_BOARD,
            message = args_msg
        };
        MessageQueues obj = new MessageQueues();
        obj.EnqueueMessage(thMsg, ResourceAccessor.GetInt(15));
    }

    private void Thread_udp_listen()
    {
        // Datagrams are read into this fixed 1024-byte buffer, and num2 receives the number of
        // bytes read.
        int num = 1024;
        byte[] buffer = new byte[num];
        int num2 = 0;
        while (run_th_upd)
        {
            mySocket.ReceiveUdp(ref buffer, ref num2);
            byte[] array = new byte[num2];
            Buffer.BlockCopy(buffer, 0, array, 0, num2);
            // Only datagrams of four or more bytes carry a readable tag; status decoding also
            // needs two bytes after the tag.
            if (num2 > 3)
            {
                string text = System.Text.Encoding.UTF8.GetString(array, 0, 4);
                LogSetup.LogInfo(StringResources.GetString(587) + text);
                string text2 = "";
                if (text == StringResources.GetString(582) && num2 >= 4 + sizeof(ushort))
                {
                    var rs_section = false;
                    bd_status_info = BitConverter.ToUInt16(array, 4);
                    // The flags are tested in this order and each match overwrites text2, so the
                    // last set flag wins: status 6 (stop plus alarm stop) reports the alarm-stop
                    // text. Bits such as 8 and 16 are ignored.
                    if ((bd_status_info & BD_DISCONNECTION) == BD_DISCONNECTION)
                    {
                        rs_section = true;
                        text2 = StringResources.GetString(605);
                    }

                    if ((bd_status_info & BD_STOP) == BD_STOP)
                    {
                        rs_section = true;
                        text2 = StringResources.GetString(933);
                    }

                    if ((bd_status_info & BD_ALARM_STOP) == BD_ALARM_STOP)
                    {
                        rs_section = true;
                        text2 = StringResources.GetString(905);
                    }

                    if ((bd_status_info & BD_ALARMS_TO_CLEAR) == BD_ALARMS_TO_CLEAR)
                    {
                        rs_section = true;
                        text2 = StringResources.GetString(903);
                    }

                    if ((bd_status_info & BD_CONSENT_DENIED) == BD_CONSENT_DENIED)
                    {
                        rs_section = true;
                        text2 = StringResources.GetString(999);
                    }

                    if ((bd_status_info & BD_INVALID_SPEED) == BD_INVALID_SPEED)
                    {
                        rs_section = true;
                        text2 = StringResources.GetString(962);
                    }

                    // The same text goes to queue GetInt(4) as BD_STOPPED and to queue GetInt(1)
                    // as a text box update. ThMessage is a struct, so the first enqueue boxes a
                    // copy and resetting thMessage leaves it unchanged.
                    if (rs_section)
                    {
                        ThMessage thMessage = new ThMessage();
                        thMessage.id_message = (int)IdThMessage.BD_STOPPED;
                        thMessage.message = text2;
                        MessageQueues obj = new MessageQueues();
                        obj.EnqueueMessage(thMessage, ResourceAccessor.GetInt(4));
                        thMessage = default(ThMessage);
                        thMessage.id_message = (int)IdThMessage.UPDATE_TEXTBOX_BD_STOPPED;
                        thMessage.message = text2;
                        MessageQueues obj2 = new MessageQueues();
                        obj2.EnqueueMessage(thMessage, ResourceAccessor.GetInt(1));
                    }
                }
            }
        }
    }
}
