/*
 * Defines the DataActivation record and the static encryption helpers that turn it into and out of
 * file text. Encrypt converts text to UTF-8, runs it through RabCrypto with the private activation
 * key and returns Base64. Decrypt Base64-decodes its input and runs RabCrypto with the public
 * activation key. Both use the same 2048-bit size and the same hash entry. The private
 * RSACryptoServiceProvider helpers and CreateKeys work with standard .NET RSA parameters and XML
 * key strings instead of RabCrypto.
 */
using System;
using System.Text;
using CryptoLib;
using System.Security.Cryptography;

namespace Ipc600
{
    /// <summary>
    /// Activation record binding a license code (sn) to a device identifier (id), with the first
    /// activation time and the last run time.
    /// </summary>
    public class DataActivation
    {
        public string sn { get; set; }
        public string id { get; set; }
        public DateTime date_activation { get; set; }
        public DateTime last_execution { get; set; }
        /// <summary>
        /// A parameterless constructor lets serializers that require one, such as XmlSerializer,
        /// create instances before they set the properties.
        /// </summary>
        public DataActivation()
        {

        }
        public DataActivation(string sn, string id, DateTime date_activation, DateTime last_execution)
        {
            this.id = id;
            this.sn = sn;
            this.date_activation = date_activation;
            this.last_execution = last_execution;
        }

    }
}

static partial class encryption
{
    #region chiavi
    /// <summary>
    /// Public half used by Decrypt and by the check step of Generate.
    /// </summary>
    static string pub_key_act = "<RSAKeyValue><Modulus>qPglq2Q4iMimsG/g6wRL76ZpQ1OapCXrwld5xH1XFhcpNpHfLdGzDVi9Eb+CXFeBw+TB19jsHh8Zcv87kwqRcZhGu3yMPJj+/24vwISQMEx18QvhWJMf5pfqRhB+outZEA9IXeejrcliCOyhQ4E1tGDSkLAGuXN/rRAnFEQI7gM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    /// <summary>
    /// Private key string passed to RabCrypto by Encrypt and Generate.
    /// </summary>
    static string prv_key_act = "<RSA_PRIVATE_KEY_PLACEHOLDER>";
    /// <summary>
    /// Only element 1, sha1, is read in this class.
    /// </summary>
    private static CryptoLib.RSAxParameters.RSAxHashAlgorithm[] ha_types = new CryptoLib.RSAxParameters.RSAxHashAlgorithm[]
      {
                    CryptoLib.RSAxParameters.RSAxHashAlgorithm.sha256,
                    CryptoLib.RSAxParameters.RSAxHashAlgorithm.sha1,
                    CryptoLib.RSAxParameters.RSAxHashAlgorithm.sha256,
                    CryptoLib.RSAxParameters.RSAxHashAlgorithm.sha256,
                    CryptoLib.RSAxParameters.RSAxHashAlgorithm.sha512,
                    CryptoLib.RSAxParameters.RSAxHashAlgorithm.sha256,
                    CryptoLib.RSAxParameters.RSAxHashAlgorithm.sha256,
                    CryptoLib.RSAxParameters.RSAxHashAlgorithm.sha256,
                    CryptoLib.RSAxParameters.RSAxHashAlgorithm.sha256
      };
    #endregion
    /// <summary>
    /// Prints the message and returns null on a CryptographicException. Other exception types
    /// propagate.
    /// </summary>
    private static byte[] Encrypt(byte[] DataToEncrypt, RSAParameters RSAKeyInfo, bool DoOAEPPadding)
    {
        try
        {
            byte[] encryptedData;
            //Create a new instance of RSACryptoServiceProvider.
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                //Import the RSA Key information. This needs
                //to include the private key information.
                rsa.ImportParameters(RSAKeyInfo);

                //Encrypt the passed byte array and specify OAEP padding.  
                //OAEP padding is only available on Microsoft Windows XP or
                //later.  
                encryptedData = rsa.Encrypt(DataToEncrypt, DoOAEPPadding);
            }
            return encryptedData;
        }
        //Catch and display a CryptographicException  
        //to the console.
        catch (CryptographicException e)
        {
            Console.WriteLine(e.Message);

            return null;
        }
    }
    /// <summary>
    /// Like Encrypt above, returns null on a CryptographicException, but prints the full exception
    /// text instead of only the message.
    /// </summary>
    private static byte[] Decrypt(byte[] DataToDecrypt, RSAParameters RSAKeyInfo, bool DoOAEPPadding)
    {
        try
        {
            byte[] decryptedData;
            //Create a new instance of RSACryptoServiceProvider.
            using (RSACryptoServiceProvider RSA = new RSACryptoServiceProvider())
            {
                //Import the RSA Key information. This only needs
                //toinclude the public key information.
                RSA.ImportParameters(RSAKeyInfo);

                //Decrypt the passed byte array and specify OAEP padding.
                decryptedData = RSA.Decrypt(DataToDecrypt, DoOAEPPadding);
            }
            return decryptedData;
        }
        //Catch and display a CryptographicException
        //to the console.
        catch (CryptographicException e)
        {
            Console.WriteLine(e.ToString());

            return null;
        }
    }
    /// <summary>
    /// Both strings come from one newly generated key pair of KeySize bits. The false export holds
    /// only the public parts, while the true export also includes the private parameters.
    /// </summary>
    public static void CreateKeys(int KeySize, out string publicKey, out string privateKey)
    {
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(KeySize))
        {
            publicKey = rsa.ToXmlString(false);
            privateKey = rsa.ToXmlString(true);
        }
    }
    public static string Encrypt(string plainText)
    {
        return Convert.ToBase64String(new CryptoLib.RabCrypto(prv_key_act, 2048)
        {
            RSAxHashAlgorithm = ha_types[1]
        }.Encrypt(System.Text.Encoding.UTF8.GetBytes(plainText), true, false));
    }
    /// <summary>
    /// A malformed Base64 string makes Convert.FromBase64String throw FormatException before any
    /// decryption.
    /// </summary>
    public static string Decrypt(string cipherText)
    {
        byte[] ned = new CryptoLib.RabCrypto(pub_key_act, 2048)
        {
            RSAxHashAlgorithm = ha_types[1]
        }.Decrypt(System.Convert.FromBase64String(cipherText), false, false);
        return System.Text.Encoding.UTF8.GetString(ned);
    }
    public static void InitKey()
    {
        // Chains ReadKey into ApplyKey, using a resource string looked up by number as the input.
        ApplyKey(ReadKey(StringResources.GetString(12298)));
    }
    /// <summary>
    /// Encrypts a fixed short text with the private key and Base64-encodes it, then decodes it and
    /// decrypts it with the public key into ret_val. The method returns nothing and writes no
    /// state.
    /// </summary>
    public static void Generate()
    {
        string text = "PPIX";


        string result = Convert.ToBase64String(new CryptoLib.RabCrypto(prv_key_act, 2048)
        {
            RSAxHashAlgorithm = ha_types[1]
        }.Encrypt(System.Text.Encoding.UTF8.GetBytes(text), true, false));


        byte[] ned = new CryptoLib.RabCrypto(pub_key_act, 2048)
        {
            RSAxHashAlgorithm = ha_types[1]
        }.Decrypt(System.Convert.FromBase64String(result), false, false);

        string ret_val = System.Text.Encoding.UTF8.GetString(ned);

    }
}
