using System;
using System.IO;
using System.Security.Cryptography;

class CipherService
{
    private Byte[] SecretKey = new Byte[32];
    private Byte[] SecretKey2 = new Byte[32];
    private Byte[] SecretKey3 = new Byte[32];
    private Byte[] SecretKey_new = new Byte[32];
    private Byte[] SecretKey_parameters = new Byte[32];
    private Byte[] InitVector = new Byte[16];
    private Byte[] InitVector_new = new Byte[16];

    public void EncryptPrimary(Stream e, Stream s)
    {
        Byte[] numArray1 = new Byte[e.Length];
        e.Position = ResourceAccessor.GetInt(0);
        e.Read(numArray1, ResourceAccessor.GetInt(0), numArray1.Length);
        CryptoStream cryptoStream = new CryptoStream(s, Rijndael.Create().CreateEncryptor(this.SecretKey, this.InitVector), CryptoStreamMode.Write);
        cryptoStream.Write(numArray1, ResourceAccessor.GetInt(0), numArray1.Length);
        cryptoStream.Close();
    }

    public void EncryptSecondary(Stream e, Stream s)
    {
        Byte[] numArray1 = new Byte[e.Length];
        e.Position = ResourceAccessor.GetInt(0);
        e.Read(numArray1, ResourceAccessor.GetInt(0), numArray1.Length);
        CryptoStream cryptoStream = new CryptoStream(s, Rijndael.Create().CreateEncryptor(this.SecretKey2, this.InitVector), CryptoStreamMode.Write);
        cryptoStream.Write(numArray1, ResourceAccessor.GetInt(0), numArray1.Length);
        cryptoStream.Close();
    }

    public void EncryptTertiary(Stream e, Stream s)
    {
        Byte[] numArray1 = new Byte[e.Length];
        e.Position = ResourceAccessor.GetInt(0);
        e.Read(numArray1, ResourceAccessor.GetInt(0), numArray1.Length);
        CryptoStream cryptoStream = new CryptoStream(s, Rijndael.Create().CreateEncryptor(this.SecretKey3, this.InitVector), CryptoStreamMode.Write);
        cryptoStream.Write(numArray1, ResourceAccessor.GetInt(0), numArray1.Length);
        cryptoStream.Close();
    }

    public void EncryptCurrent(Stream e, Stream s)
    {
        Byte[] numArray1 = new Byte[e.Length];
        e.Position = ResourceAccessor.GetInt(0);
        e.Read(numArray1, ResourceAccessor.GetInt(0), numArray1.Length);
        CryptoStream cryptoStream = new CryptoStream(s, Rijndael.Create().CreateEncryptor(this.SecretKey_new, this.InitVector_new), CryptoStreamMode.Write);
        cryptoStream.Write(numArray1, ResourceAccessor.GetInt(0), numArray1.Length);
        cryptoStream.Close();
    }

    public void DecryptPrimary(Stream e, Stream s)
    {
        Byte[] Rgb = new Byte[ResourceAccessor.GetInt(136)];
        CryptoStream cryptoStream = new CryptoStream(e, Rijndael.Create().CreateDecryptor(this.SecretKey, this.InitVector), CryptoStreamMode.Read);
        int num;
        while ((num = cryptoStream.Read(Rgb, ResourceAccessor.GetInt(0), Rgb.Length)) > ResourceAccessor.GetInt(0))
        {
            s.Write(Rgb, ResourceAccessor.GetInt(0), num);
        }
        s.Position = ResourceAccessor.GetInt(0);
        cryptoStream.Close();
    }

    public void DecryptSecondary(Stream e, Stream s)
    {
        Byte[] Rgb = new Byte[ResourceAccessor.GetInt(136)];
        CryptoStream cryptoStream = new CryptoStream(e, Rijndael.Create().CreateDecryptor(this.SecretKey2, this.InitVector), CryptoStreamMode.Read);
        int num;
        while ((num = cryptoStream.Read(Rgb, ResourceAccessor.GetInt(0), Rgb.Length)) > ResourceAccessor.GetInt(0))
        {
            s.Write(Rgb, ResourceAccessor.GetInt(0), num);
        }
        s.Position = ResourceAccessor.GetInt(0);
        cryptoStream.Close();
    }

    public void DecryptTertiary(Stream e, Stream s)
    {
        Byte[] Rgb = new Byte[ResourceAccessor.GetInt(136)];
        CryptoStream cryptoStream = new CryptoStream(e, Rijndael.Create().CreateDecryptor(this.SecretKey3, this.InitVector), CryptoStreamMode.Read);
        int num;
        while ((num = cryptoStream.Read(Rgb, ResourceAccessor.GetInt(0), Rgb.Length)) > ResourceAccessor.GetInt(0))
        {
            s.Write(Rgb, ResourceAccessor.GetInt(0), num);
        }
        s.Position = ResourceAccessor.GetInt(0);
        cryptoStream.Close();
    }

    public void DecryptCurrent(Stream e, Stream s)
    {
        Byte[] Rgb = new Byte[ResourceAccessor.GetInt(136)];
        CryptoStream cryptoStream = new CryptoStream(e, Rijndael.Create().CreateDecryptor(this.SecretKey_new, this.InitVector_new), CryptoStreamMode.Read);
        int num;
        while ((num = cryptoStream.Read(Rgb, ResourceAccessor.GetInt(0), Rgb.Length)) > ResourceAccessor.GetInt(0))
        {
            s.Write(Rgb, ResourceAccessor.GetInt(0), num);
        }
        s.Position = ResourceAccessor.GetInt(0);
        cryptoStream.Close();
    }

    public void DecryptParameters(Stream e, Stream s)
    {
        Byte[] Rgb = new Byte[ResourceAccessor.GetInt(136)];
        CryptoStream cryptoStream = new CryptoStream(e, Rijndael.Create().CreateDecryptor(this.SecretKey_parameters, this.InitVector), CryptoStreamMode.Read);
        int num;
        while ((num = cryptoStream.Read(Rgb, ResourceAccessor.GetInt(0), Rgb.Length)) > ResourceAccessor.GetInt(0))
        {
            s.Write(Rgb, ResourceAccessor.GetInt(0), num);
        }
        s.Position = ResourceAccessor.GetInt(0);
        cryptoStream.Close();
    }
}
