/*
 * Message passed through MessageQueues: a numeric id tag with any payload.
 */
namespace Ipc600
{
    public struct ThMessage
    {
        public int id_message { get; set; }

        public object message { get; set; }
    }
}
