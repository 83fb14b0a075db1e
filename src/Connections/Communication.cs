/*
 * Builds framed ASCII commands and hands them, one at a time, to the transmit loop of a transport
 * subclass. SetOnRequestCommand queues one-shot frames and SetCyclicalCommand adds repeating ones.
 * The subclass calls GetCommand, which drains one-shot frames first and otherwise rotates through
 * the cyclical list. Both buffers are locked on their SyncRoot, so other threads may add commands
 * while the loop runs. RefreshSatus raises StatusChanged only when the status differs from the
 * last one reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Connections
{
    public abstract class Communication
    {
        /// <summary>
        /// Pairs a complete frame with the member to notify of its answer. List.Remove compares
        /// these by reference, since Equals is not overridden.
        /// </summary>
        protected class TxElement
        {
            public byte[] TxCommand;
            public CommunicationMember SenderReference;

            public TxElement(byte[] C, CommunicationMember M)
            {
                TxCommand = C;
                SenderReference = M;
            }
        }

        public delegate void StatusChangedEventHandler(object Sender, StatusChandedEventArgs e);

        private Queue<TxElement> OnRequestBuffer;
        private List<TxElement> CyclicalBuffer;
        /// <summary>
        /// Next cyclical slot to send. GetCommand wraps it against the current count, so removals
        /// cannot push it out of range.
        /// </summary>
        private int CyclicalIndex;
        /// <summary>
        /// Request numbers run 0..14 for cyclical frames and 0..MAX_ONESHOT_BUFFER-1 for one-shot
        /// frames, matching the sizes of the record arrays they index.
        /// </summary>
        private int CyclicalRequestNumber;
        private int OneShotRequestNumber;
        private ConnectionStatus LastStatus;

        public event StatusChangedEventHandler StatusChanged;

        public abstract void Connect();

        public abstract void Disconnect();

        protected virtual void OnStatusChanged(StatusChandedEventArgs e)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate.
            StatusChangedEventHandler handler = StatusChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected void RefreshSatus(ConnectionStatus cs)
        {
            // LastStatus starts at IDLE, so an initial IDLE report raises nothing.
            if (LastStatus != cs)
            {
                LastStatus = cs;
                OnStatusChanged(new StatusChandedEventArgs(cs));
            }
        }

        public Communication()
        {
            OnRequestBuffer = new Queue<TxElement>();
            CyclicalBuffer = new List<TxElement>();
            LastStatus = ConnectionStatus.IDLE;
            CyclicalIndex = 0;
            CyclicalRequestNumber = 0;
            OneShotRequestNumber = 0;
        }

        protected bool GetCommand(out TxElement DataToTransmit)
        {
            // One-shot commands take priority, and the cyclical list is served only when the queue
            // is empty.
            if (OnRequestBuffer.Count > 0)
            {
                lock (((ICollection)OnRequestBuffer).SyncRoot)
                {
                    DataToTransmit = OnRequestBuffer.Dequeue();
                    // comando_inviato is a struct, so writing through the array index updates the
                    // stored record in place.
                    dati_comando_oneshot[DataToTransmit.TxCommand[3]].Num = DataToTransmit.TxCommand[3];
                    // Length - 16 recovers exactly the command text, which has 10 header bytes
                    // before it and 6 padding bytes after it.
                    dati_comando_oneshot[DataToTransmit.TxCommand[3]].tx = Encoding.ASCII.GetString(DataToTransmit.TxCommand, 10, DataToTransmit.TxCommand.Length - 16);
                    dati_comando_oneshot[DataToTransmit.TxCommand[3]].evaso = false;
                    return true;
                }
            }
            lock (((ICollection)CyclicalBuffer).SyncRoot)
            {
                if (CyclicalBuffer.Count == 0)
                {
                    // Returns false with an element holding nulls, so callers must check the
                    // result before touching TxCommand.
                    DataToTransmit = new TxElement(null, null);
                    return false;
                }
                // With three entries and the index at 3 after the last send, this gives 0 and the
                // rotation restarts. After a removal it pulls a stale index back into range.
                CyclicalIndex = CyclicalIndex % CyclicalBuffer.Count;
                DataToTransmit = CyclicalBuffer[CyclicalIndex++];
                dati_comando_ciclico[DataToTransmit.TxCommand[3]].Num = DataToTransmit.TxCommand[3];
                dati_comando_ciclico[DataToTransmit.TxCommand[3]].tx = Encoding.ASCII.GetString(DataToTransmit.TxCommand, 10, DataToTransmit.TxCommand.Length - 16);
                dati_comando_ciclico[DataToTransmit.TxCommand[3]].evaso = false;
                return true;
            }
        }

        /// <summary>
        /// Returns the element itself as the opaque handle that RemoveCyclicalCommand expects.
        /// </summary>
        public object SetCyclicalCommand(string Command, CommunicationMember Member)
        {
            byte[] CommandByte = Encoding.ASCII.GetBytes(Command);
            byte[] AllCommand = new byte[CommandByte.Length + 16];
            int CheckSum = 0;
            CyclicalRequestNumber = CyclicalRequestNumber % 15;
            // Frame layout: 0x10 marker, total length, XOR checksum, request number, zero bytes
            // 4-9, command text from byte 10, then six zero bytes.
            AllCommand[0] = 0x10;
            // The cast keeps only the low 8 bits, so lengths above 255 wrap.
            AllCommand[1] = (byte)AllCommand.Length;
            AllCommand[2] = 0;
            AllCommand[3] = (byte)CyclicalRequestNumber++;
            Array.Copy(CommandByte, 0, AllCommand, 10, CommandByte.Length);
            AllCommand[AllCommand.Length - 1] = 0;
            // Byte 2 is still 0 here, so storing this XOR there makes the XOR of the whole frame
            // 0, which is what the receiver tests. For example, "A" with request 0 gives
            // 0x10^0x11^0x41 = 0x40.
            for (int i = 0; i < AllCommand.Length; i++)
            {
                CheckSum = CheckSum ^ AllCommand[i];
            }
            AllCommand[2] = (byte)CheckSum;
            TxElement C = new TxElement(AllCommand, Member);
            lock (((ICollection)CyclicalBuffer).SyncRoot)
            {
                CyclicalBuffer.Add(C);
            }
            return C;
        }

        public bool RemoveCyclicalCommand(object CommandId)
        {
            bool R;
            lock (((ICollection)CyclicalBuffer).SyncRoot)
            {
                R = CyclicalBuffer.Remove((TxElement)CommandId);
            }
            return R;
        }

        public void ClearCyclicalBuffer()
        {
            lock (((ICollection)CyclicalBuffer).SyncRoot)
            {
                CyclicalBuffer.Clear();
            }
        }

        /// <summary>
        /// Builds the same frame as SetCyclicalCommand but queues it to be sent once, and returns
        /// no handle.
        /// </summary>
        public void SetOnRequestCommand(string Command, CommunicationMember Member)
        {
            byte[] CommandByte = Encoding.ASCII.GetBytes(Command);
            byte[] AllCommand = new byte[CommandByte.Length + 16];
            int CheckSum = 0;
            OneShotRequestNumber = OneShotRequestNumber % MAX_ONESHOT_BUFFER;
            AllCommand[0] = 0x10;
            AllCommand[1] = (byte)AllCommand.Length;
            AllCommand[2] = 0;
            AllCommand[3] = (byte)OneShotRequestNumber++;
            Array.Copy(CommandByte, 0, AllCommand, 10, CommandByte.Length);
            AllCommand[AllCommand.Length - 1] = 0;
            for (int i = 0; i < AllCommand.Length; i++)
            {
                CheckSum = CheckSum ^ AllCommand[i];
            }
            AllCommand[2] = (byte)CheckSum;
            TxElement C = new TxElement(AllCommand, Member);
            lock (((ICollection)OnRequestBuffer).SyncRoot)
            {
                OnRequestBuffer.Enqueue(C);
            }
        }

        /// <summary>
        /// Indexed by request number (byte 3). The record for a slot is overwritten each time
        /// GetCommand hands out a frame with that number.
        /// </summary>
        public comando_inviato[] dati_comando_ciclico = new comando_inviato[15];
        public comando_inviato[] dati_comando_oneshot = new comando_inviato[MAX_ONESHOT_BUFFER];
        public const int MAX_ONESHOT_BUFFER = 15;

        public struct comando_inviato
        {
            public string tx;
            public string rx;
            public bool evaso;
            public int Num;
        }
    }
}
