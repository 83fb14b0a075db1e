/*
 * Carries one request's outcome back to the member that sent it. The constructor snapshots the
 * reply bytes, and ThreadNotify, which is meant to run on its own thread, decodes them and calls
 * AnswerReady.
 */
using System;
using System.Text;

namespace Connections
{
    public class AnswerNotify
    {
        private CommunicationMember Receiver;
        private byte[] message;
        private ConnectionStatus status;

        public AnswerNotify(CommunicationMember Rec, ConnectionStatus s, int NumBytes, byte[] mess)
        {
            message = null;
            Receiver = Rec;
            status = s;
            if (NumBytes != 0)
            {
                message = new byte[NumBytes];
                // The copy is needed because the caller clears and reuses its receive buffer on
                // the next cycle.
                Array.Copy(mess, message, NumBytes);
            }
        }

        public void ThreadNotify()
        {
            string stringMessage = null;
            byte RequestOut = 0;
            if (status == ConnectionStatus.CONNECTION_OK)
            {
                // Text starts after the 10 header bytes, and byte 3 echoes the request number.
                stringMessage = Encoding.ASCII.GetString(message, 10, message.Length - 10);
                RequestOut = message[3];
            }
            Receiver.AnswerReady(status, RequestOut, stringMessage);
        }
    }
}
