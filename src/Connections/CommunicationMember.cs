namespace Connections
{
    // Stato della comunicazione con la scheda: i due vocabolari (Ethernet_Communication e MbbCommandClient) sono lo stesso valore
    public enum ConnectionStatus
    {
        NA,
        Success,
        PortError,
        RicezioneTimeOut,
        ChecksumError,
        IDLE = NA,
        CONNECTION_OK = Success,
        TRANSMISSION_ERROR = PortError,
        RECEIVE_ERROR = RicezioneTimeOut,
        CHECKSUM_ERROR = ChecksumError
    }

    // Chi invia un comando e riceve la risposta (AnswerNotify)
    public interface CommunicationMember
    {
        void AnswerReady(ConnectionStatus st, byte Num, string s);
    }
}
