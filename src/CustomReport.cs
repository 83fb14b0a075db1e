/*
 * Simple record with a LiteDB ObjectId key, a name, an address and a note.
 */
namespace Ipc600
{
    public class CustomReport
    {
        public LiteDB.ObjectId Id { get; set; }

        public string name { get; set; }

        public string address { get; set; }

        public string note { get; set; }
    }
}
