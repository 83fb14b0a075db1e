// Frammenti del nome (ID PROVA) che marcano i test T3/T4 SCV e NCV, per i quali si avvia l'acquisizione
internal static class Logic
{
    internal static class SCV_st
    {
        public const string SCV_COMAND = "SCV";
    }

    internal static class NCV_st
    {
        public const string NCV_COMAND = "NCV";
    }
}
