using System;
using System.IO;

static partial class encryption
{
    // legge la chiave privata di attivazione (XML RSAKeyValue) dal file accanto al programma
    private static string ReadKey(string fileName)
    {
        return File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + fileName);
    }

    private static void ApplyKey(string key)
    {
        prv_key_act = key;
    }
}
