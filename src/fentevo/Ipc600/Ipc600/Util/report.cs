namespace Ipc600
{
    public class CustomReport
    {
        public string name { get; set; }

        public string address { get; set; }

        public string note { get; set; }
    }
}
