using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Ipc600;
using Xunit;

// The licence stays in force: only the maker's private key makes a mydata.dat the program accepts.
// These files are missing, garbage, or signed with a key pair of the test's own: none may be accepted.
public class LicenceTests : IDisposable
{
    private readonly string licence = AppDomain.CurrentDomain.BaseDirectory + "mydata.dat";
    private readonly CultureInfo savedCulture = CultureInfo.CurrentCulture;
    private readonly byte[] savedFile;

    public LicenceTests()
    {
        savedFile = File.Exists(licence) ? File.ReadAllBytes(licence) : null;
        File.Delete(licence);
        CultureInfo.CurrentCulture = new CultureInfo("it-IT"); // the reader parses "19/04/2023"
    }

    public void Dispose()
    {
        CultureInfo.CurrentCulture = savedCulture;
        File.Delete(licence);
        if (savedFile != null)
            File.WriteAllBytes(licence, savedFile);
    }

    private static string Forged()
    {
        DataLicense fake = new DataLicense("CODE-1", "DEVICE-1", "IPC600", new DateTime(2099, 1, 1), "411", new DateTime(2099, 1, 1),
            "", DateTime.Today, "", DateTime.Today, "", DateTime.Today, "", DateTime.Today, "411", new DateTime(2099, 1, 1), "1");
        using (RSA rsa = RSA.Create(1024))
        {
            byte[] plain = Encoding.UTF8.GetBytes(UtilityHelpers.SerializeToXml(fake));
            return Convert.ToBase64String(new CryptoLib.RabCrypto(rsa.ToXmlString(true), 1024).Encrypt(plain, true, false));
        }
    }

    [Fact]
    public void MissingGarbageOrForeignSignedLicenceGivesNoLicence()
    {
        Assert.Null(new LicenseReader().ReadLicense2());

        File.WriteAllText(licence, "this is not a licence");
        Assert.Null(new LicenseReader().ReadLicense2());

        File.WriteAllText(licence, Forged());
        Assert.Null(new LicenseReader().ReadLicense2());

        // a licence file older than the key change (10/03/2023) is also tried with the old key: still refused
        File.SetLastWriteTime(licence, new DateTime(2023, 1, 1));
        LicenseReader oldFile = new LicenseReader();
        DataLicense accepted = null;
        try { accepted = oldFile.ReadLicense2(); }
        catch (CryptographicException) { } // the old-key attempt is outside ReadLicense2's try
        Assert.Null(accepted);
    }
}
