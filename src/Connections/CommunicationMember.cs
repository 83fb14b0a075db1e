namespace Connections
{
    // Stato della comunicazione con la scheda
    public enum ConnectionStatus
    {
        IDLE,
        CONNECTION_OK,
        TRANSMISSION_ERROR,
        RECEIVE_ERROR,
        CHECKSUM_ERROR
    }

    // Chi invia un comando e riceve la risposta (AnswerNotify)
    public interface CommunicationMember
    {
        void AnswerReady(ConnectionStatus st, byte Num, string s);
    }
}
