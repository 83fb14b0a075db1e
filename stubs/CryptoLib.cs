// Stand-in for CryptoLib (the RSAx library: RSA with the private key usable for encryption; not served by
// any registry here): only the members Ipc600 calls. Textbook RSA with System.Numerics.BigInteger on the
// <RSAKeyValue> XML key, block by block, with PKCS#1 v1.5 padding: type 1 (00 01 FF..FF 00 data) when the
// private key encrypts, type 2 (00 02 random nonzero 00 data) when the public key encrypts. Decrypt checks
// the padding of every block and throws CryptographicException when it is not valid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Security.Cryptography;
using System.Xml;

namespace CryptoLib
{
    public class RSAxParameters
    {
        public enum RSAxHashAlgorithm
        {
            sha1,
            sha256,
            sha512
        }
    }

    public class RabCrypto
    {
        private readonly BigInteger modulus;
        private readonly BigInteger exponent;
        private readonly BigInteger d;
        private readonly bool hasPrivate;
        private readonly int k; // modulus length in bytes

        // keySize is informative: the block size comes from the modulus itself.
        public RabCrypto(string rsaKeyXml, int keySize)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(rsaKeyXml);
            XmlElement root = doc.DocumentElement;
            byte[] mod = Convert.FromBase64String(root["Modulus"].InnerText);
            modulus = FromBigEndian(mod);
            exponent = FromBigEndian(Convert.FromBase64String(root["Exponent"].InnerText));
            if (root["D"] != null)
            {
                d = FromBigEndian(Convert.FromBase64String(root["D"].InnerText));
                hasPrivate = true;
            }
            int lead = 0;
            while (lead < mod.Length && mod[lead] == 0)
                lead++;
            k = mod.Length - lead;
        }

        // Only stored: it would choose the OAEP hash, and OAEP is not supported here.
        public RSAxParameters.RSAxHashAlgorithm RSAxHashAlgorithm { get; set; }

        public byte[] Encrypt(byte[] data, bool usePrivate, bool useOAEP)
        {
            if (useOAEP)
                throw new NotSupportedException("OAEP padding is not supported");
            BigInteger key = KeyFor(usePrivate);
            int chunk = k - 11;
            if (chunk <= 0)
                throw new CryptographicException("Key too short");
            MemoryStream result = new MemoryStream();
            int blocks = Math.Max(1, (data.Length + chunk - 1) / chunk);
            for (int b = 0; b < blocks; b++)
            {
                int pos = b * chunk;
                int len = Math.Min(chunk, data.Length - pos);
                byte[] block = new byte[k];
                int padEnd = k - len - 1; // index of the 00 separator
                block[0] = 0;
                if (usePrivate)
                {
                    block[1] = 1;
                    for (int i = 2; i < padEnd; i++)
                        block[i] = 0xFF;
                }
                else
                {
                    block[1] = 2;
                    byte[] pad = RandomNonZero(padEnd - 2);
                    Buffer.BlockCopy(pad, 0, block, 2, pad.Length);
                }
                block[padEnd] = 0;
                Buffer.BlockCopy(data, pos, block, padEnd + 1, len);
                BigInteger c = BigInteger.ModPow(FromBigEndian(block), key, modulus);
                byte[] cb = ToBigEndian(c, k);
                result.Write(cb, 0, cb.Length);
            }
            return result.ToArray();
        }

        public byte[] Decrypt(byte[] data, bool usePrivate, bool useOAEP)
        {
            if (useOAEP)
                throw new NotSupportedException("OAEP padding is not supported");
            BigInteger key = KeyFor(usePrivate);
            if (data.Length == 0 || data.Length % k != 0)
                throw new CryptographicException("Data length is not a multiple of the key length");
            byte expectedType = usePrivate ? (byte)2 : (byte)1;
            List<byte> result = new List<byte>();
            byte[] cb = new byte[k];
            for (int pos = 0; pos < data.Length; pos += k)
            {
                Buffer.BlockCopy(data, pos, cb, 0, k);
                BigInteger c = FromBigEndian(cb);
                if (c >= modulus)
                    throw new CryptographicException("Block out of range for this key");
                byte[] block = ToBigEndian(BigInteger.ModPow(c, key, modulus), k);
                if (block[0] != 0 || block[1] != expectedType)
                    throw new CryptographicException("Bad padding");
                int sep = 2;
                while (sep < k && block[sep] != 0)
                {
                    if (expectedType == 1 && block[sep] != 0xFF)
                        throw new CryptographicException("Bad padding");
                    sep++;
                }
                if (sep == k || sep < 10) // no separator, or fewer than 8 padding bytes
                    throw new CryptographicException("Bad padding");
                for (int i = sep + 1; i < k; i++)
                    result.Add(block[i]);
            }
            return result.ToArray();
        }

        private BigInteger KeyFor(bool usePrivate)
        {
            if (!usePrivate)
                return exponent;
            if (!hasPrivate)
                throw new CryptographicException("The key holds no private part");
            return d;
        }

        private static BigInteger FromBigEndian(byte[] bigEndian)
        {
            // BigInteger wants little-endian with a trailing 0 to stay positive.
            byte[] le = new byte[bigEndian.Length + 1];
            for (int i = 0; i < bigEndian.Length; i++)
                le[i] = bigEndian[bigEndian.Length - 1 - i];
            return new BigInteger(le);
        }

        private static byte[] ToBigEndian(BigInteger value, int length)
        {
            byte[] le = value.ToByteArray();
            byte[] be = new byte[length];
            for (int i = 0; i < le.Length && i < length; i++)
                be[length - 1 - i] = le[i];
            return be;
        }

        private static byte[] RandomNonZero(int count)
        {
            byte[] pad = new byte[count];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] one = new byte[1];
                for (int i = 0; i < count; i++)
                {
                    do rng.GetBytes(one); while (one[0] == 0);
                    pad[i] = one[0];
                }
            }
            return pad;
        }
    }
}
