/*
 * Runs the command exchange over UDP with two threads. RoutineTX sends each frame from GetCommand
 * and waits for the reply, while ReceiverTask listens on the same port and keeps only the datagram
 * whose byte 3 matches the pending request number. They share ReceivedBytes, RxMessageLength,
 * RxRequestNumber and RX_ready, locking on ReceivedBytes. Each result reaches its sender through
 * AnswerNotify on a new thread, and the link state is reported through RefreshSatus. Connect must
 * run first, since it creates the socket and starts both threads.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Connections
{
    public class Ethernet_Communication : Communication
    {
        /// <summary>
        /// Times are in milliseconds: a cycle lasts about TX_SAMPLE_TIME, and the reply is polled
        /// every WAITING_STEP up to TIMEOUT.
        /// </summary>
        private const int TX_SAMPLE_TIME = 150;
        private const int WAITING_STEP = 30;
        private const int TIMEOUT = 300;
        private const int RX_BUFFER_LENGTH = 512;
        private string IP_Address;
        private int Port;
        private UdpClient TxConnection;
        private Socket RxSocket;
        private Thread RxThread;
        private Thread TxThread;
        private byte[] ReceivedBytes;
        private volatile bool RX_ready;
        private int RxMessageLength;
        private int RxRequestNumber;

        public Ethernet_Communication(string IpAddr, int PortNumber)
        {
            IP_Address = IpAddr;
            Port = PortNumber;
            ReceivedBytes = new byte[RX_BUFFER_LENGTH];
            RX_ready = false;
        }

        private void RoutineTX()
        {
            TxElement DataToTransmit = null;
            bool ResponseAvailable = false;
            bool RetryPending = false;
            while (true)
            {
                int t_out = 0;
                int CheckSum = 0;
                ConnectionStatus status = ConnectionStatus.IDLE;
                // State is reset before each send so that a late reply to an earlier request is
                // not taken for this one. The value -1 never equals a received byte.
                lock (ReceivedBytes)
                {
                    RX_ready = false;
                    Array.Clear(ReceivedBytes, 0, RX_BUFFER_LENGTH);
                    RxMessageLength = 0;
                    RxRequestNumber = -1;
                }
                // After a timeout, the same element is sent again instead of fetching the next
                // command.
                if (!RetryPending)
                {
                    ResponseAvailable = GetCommand(out DataToTransmit);
                }

                if (RetryPending | ResponseAvailable)
                {
                    RxRequestNumber = DataToTransmit.TxCommand[3];
                    try
                    {
                        TxConnection.Send(DataToTransmit.TxCommand, DataToTransmit.TxCommand.Length);
                    }
                    catch
                    {
                        status = ConnectionStatus.TRANSMISSION_ERROR;
                    }
                    if (status != ConnectionStatus.TRANSMISSION_ERROR)
                    {
                        while (!RX_ready && t_out < TIMEOUT)
                        {
                            Thread.Sleep(WAITING_STEP);
                            t_out += WAITING_STEP;
                        }
                        if (!RX_ready)
                        {
                            status = ConnectionStatus.RECEIVE_ERROR;
                            // Toggling gives exactly one retry: the first timeout sets the flag
                            // and the second clears it, so the next cycle moves on. Each attempt
                            // still notifies the sender.
                            RetryPending = !RetryPending;
                        }
                        else
                        {
                            RetryPending = false;
                            for (int Kk = 0; Kk < RxMessageLength; Kk++)
                            {
                                CheckSum = CheckSum ^ ReceivedBytes[Kk];
                            }
                            // A valid frame XORs to zero over all its bytes and has at least the
                            // 10 bytes that AnswerNotify skips before the text.
                            if (CheckSum == 0 && RxMessageLength >= 10)
                            {
                                status = ConnectionStatus.CONNECTION_OK;
                            }
                            else
                            {
                                status = ConnectionStatus.CHECKSUM_ERROR;
                            }
                        }
                    }
                    // After a timeout or a send failure RxMessageLength is still 0, so no bytes
                    // are copied. The separate thread keeps callbacks from delaying this loop.
                    AnswerNotify TN = new AnswerNotify(DataToTransmit.SenderReference, status, RxMessageLength, ReceivedBytes);
                    Thread ntf = new Thread(TN.ThreadNotify);
                    ntf.Start();
                }
                RefreshSatus(status);
                // Keeps each cycle near 150 ms. A reply after 60 ms of waiting leaves 90 ms of
                // sleep, while a full 300 ms timeout only yields.
                if (t_out < TX_SAMPLE_TIME)
                {
                    Thread.Sleep(TX_SAMPLE_TIME - t_out);
                }
                else
                {
                    Thread.Sleep(0);
                }
            }
        }

        private void ReceiverTask()
        {
            // Binds all local addresses on the same port number the frames are sent to, and
            // accepts datagrams from any sender.
            IPEndPoint e = new IPEndPoint(IPAddress.Any, Port);
            RxSocket = new Socket(e.Address.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            RxSocket.Bind(e);
            IPEndPoint newClientEP = new IPEndPoint(IPAddress.Any, 0);
            EndPoint ep = newClientEP;
            byte[] frame = new byte[RX_BUFFER_LENGTH];
            while (true)
            {
                int length = RxSocket.ReceiveFrom(frame, ref ep);
                lock (ReceivedBytes)
                {
                    // solo la risposta al comando in attesa: la scheda rimanda il numero di richiesta nel byte 3
                    if (!RX_ready && length > 3 && frame[3] == RxRequestNumber)
                    {
                        Array.Copy(frame, ReceivedBytes, length);
                        RxMessageLength = length;
                        RX_ready = true;
                    }
                }
            }
        }

        public override void Connect()
        {
            // The socket is created before the threads start, because RoutineTX sends on it
            // straight away.
            TxConnection = new UdpClient();
            TxConnection.Connect(IP_Address, Port);
            RxThread = new Thread(ReceiverTask);
            RxThread.Priority = ThreadPriority.AboveNormal;
            RxThread.Start();
            TxThread = new Thread(RoutineTX);
            TxThread.Start();
        }

        public override void Disconnect()
        {
            TxThread.Abort();
            RxThread.Abort();
            TxConnection.Close();
            RxSocket.Close();
        }
    }
}
