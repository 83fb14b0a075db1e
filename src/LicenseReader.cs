/*
 * Checks the application license and a separate activation record, both kept as files in the
 * application's base directory. The constructor decides, from today's date and the license file's
 * write time, whether the older embedded public key may still be tried. ReadLicense and
 * ReadLicense2 decrypt mydata.dat with the newer key first, fall back to the older one,
 * deserialize a DataLicense and fill the static sn, lic and exp that other calls read.
 * ReadActivation compares against the static sn, so a license read has to run before it. The
 * device identifier comes from WMI queries, so it works only on Windows.
 */
using System;
using CryptoLib;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows;

using Ipc600;



class LicenseReader
{
    #region Proprietà
    /// <summary>
    /// Older RSA public key, only tried when use_old is true.
    /// </summary>
    private string public_key;
    private string public_key_new;
    /// <summary>
    /// Reused for two different cutoffs in the constructor.
    /// </summary>
    private DateTime last_key_date;
    /// <summary>
    /// Gates the fallback to public_key in both license readers.
    /// </summary>
    private bool use_old;
    /// <summary>
    /// Only element 0 (sha256) is read in this class.
    /// </summary>
    private CryptoLib.RSAxParameters.RSAxHashAlgorithm[] ha_types;

    /// <summary>
    /// These statics are shared by every instance and are overwritten on each successful license
    /// read.
    /// </summary>
    public static string sn { get; set; } //serial number
    public static string lic { get; set; } 
    public static DateTime exp { get; set; }
    #endregion
    public LicenseReader()
    {
        this.public_key = "<RSAKeyValue><Modulus>tqkYLtavIB3sOP9XP+z4opwStHXESplvvokJJvHpHsyeAV8YnIUkpj3pBopRHAkyfGWpkYLI+MVd7k0DTd7RpLa6vrP4n4TsHrcvT8UHwvq4QC5IDCyxOzZdRuRDuvTE8zkz+vQ20PPDe+78aBBskzeZdWgWk4Luc0CZHEnByQE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        this.public_key_new = "<RSAKeyValue><Modulus>pWHPypBwdiwSn+iCXnFBqtk0RioIa4EZP1RkSebQeLf3701d6X1vMGqDCwBBS6H9RZZDTTybuJSZtfcQRwTNhdwK30eXh0iQwHb+91hutc49Twtm+q11Ahilg0yvFRHSX3fB+rrC/FTsBzdpwdRtHTSC4mUlULdvwmGOVJODjmE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        this.use_old = true;
        this.ha_types = new CryptoLib.RSAxParameters.RSAxHashAlgorithm[]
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

        this.last_key_date = Convert.ToDateTime("19/04/2023");
        // Days truncates toward zero, so this is true only once today is at least two whole days
        // past the first cutoff. Before that point, use_old stays true.
        if ((this.last_key_date - DateTime.Today).Days < -1)
        {
            this.use_old = false;
            DateTime val = File.GetLastWriteTime(AppDomain.CurrentDomain.BaseDirectory + "mydata.dat");
            this.last_key_date = Convert.ToDateTime("10/03/2023");
            // Re-enables the old key when the license file was last written at least two whole
            // days before the second cutoff. For example, a file written five days earlier gives
            // Days = 5 > 1. A missing file yields a time far in the past, which also keeps use_old
            // true.
            if ((this.last_key_date - val).Days > 1) //anche il file licenza è più vecchio di un giorno
            {
                this.use_old = true;
            }
        }
    }


    /// <summary>
    /// Returns the decoded license without checking device, expiry or product, or null when the
    /// file is missing or both keys fail. It sets lic and sn but not exp. An exception in the
    /// old-key attempt is not caught here and reaches the caller.
    /// </summary>
    public DataLicense ReadLicense2()
    {
        DataLicense dataLicense = null;
        string text = AppDomain.CurrentDomain.BaseDirectory + "mydata.dat";
        if (File.Exists(text))
        {
            string @string = File.ReadAllText(text);
            try
            {
                // Any exception from Base64 decoding, decryption or deserialization here falls
                // through to the old-key attempt.
                byte[] array = new CryptoLib.RabCrypto(this.public_key_new, 1024)
                {
                    RSAxHashAlgorithm = this.ha_types[0]
                }.Decrypt(Convert.FromBase64String(@string), false, false);
                dataLicense = UtilityHelpers.TryDeserializeXml<DataLicense>(Encoding.UTF8.GetString(array));
                lic = GetSerialNumber();
                sn = dataLicense.Code;
            }
            catch (Exception)
            {
                bool flag = this.use_old;
                if (flag)
                {
                    byte[] array2 = new CryptoLib.RabCrypto(this.public_key, 1024)
                    {
                        RSAxHashAlgorithm = this.ha_types[0]
                    }.Decrypt(Convert.FromBase64String(@string), false, false);
                    dataLicense = UtilityHelpers.TryDeserializeXml<DataLicense>(Encoding.UTF8.GetString(array2));
                    lic = GetSerialNumber();
                    sn = dataLicense.Code;
                }
            }
        }
        return dataLicense;
    }

    /// <summary>
    /// Returns the days left on a valid license, 0 when it expired before today, 30 with a warning
    /// when the expiry date is exactly today at midnight, and -1 for a missing file, wrong device
    /// or unreadable data. A wrong SWName shows a message and leaves -1.
    /// </summary>
    public int ReadLicense()
    {
        int result = -1;
        string text = AppDomain.CurrentDomain.BaseDirectory + "mydata.dat";
        if (File.Exists(text))
        {
            string @string = File.ReadAllText(text);
            try
            {
                byte[] array = new CryptoLib.RabCrypto(this.public_key_new, 1024)
                {
                    RSAxHashAlgorithm = this.ha_types[0]
                }.Decrypt(Convert.FromBase64String(@string), false, false);
                DataLicense dataLicense = UtilityHelpers.TryDeserializeXml<DataLicense>(Encoding.UTF8.GetString(array));
                // exp, lic and sn are set before validation, so they keep these values even when
                // the license is rejected.
                exp = dataLicense.ExipedDateLic;
                lic = GetSerialNumber();
                sn = dataLicense.Code;
                // Binds the license to this machine: the id stored in the license must equal the
                // identifier built by GetSerialNumber.
                if (lic == dataLicense.id)
                {
                    if (dataLicense.ExipedDateLic > DateTime.Today)
                    {
                        if (dataLicense.SWName == "IPC600")
                        {
                            // For example, an expiry ten days after today returns 10. An expiry
                            // later today also passes the > test but returns 0, because Days
                            // truncates.
                            result = (dataLicense.ExipedDateLic - DateTime.Today).Days;
                        }
                        else
                        {
                            Xceed.Wpf.Toolkit.MessageBox.Show("Invalid license type!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    else
                    {
                        // Here the expiry is at or before midnight today. Exactly today gives 0
                        // and takes the warning path. Yesterday gives -1 and is reported as
                        // expired.
                        result = (dataLicense.ExipedDateLic - DateTime.Today).Days;
                        if (result == 0)
                        {
                            result = 30;
                            Xceed.Wpf.Toolkit.MessageBox.Show("License has expired! \n Activation required!", "WARNING!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        else
                        {
                            Xceed.Wpf.Toolkit.MessageBox.Show("License has expired! \n Renew activation", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                            result = 0;
                        }
                    }
                }
                else
                {
                    Xceed.Wpf.Toolkit.MessageBox.Show("License not valid for this device!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                    result = -1;
                }
            }
            catch (Exception)
            {
                // When use_old is false, a failed new-key read returns -1 and shows no message.
                bool flag = this.use_old;
                if (flag)
                {
                    try
                    {
                        // Same checks as above, repeated for a license readable only with the
                        // older key. A failure here is reported as a corrupted license.
                        byte[] array2 = new CryptoLib.RabCrypto(this.public_key, 1024)
                        {
                            RSAxHashAlgorithm = this.ha_types[0]
                        }.Decrypt(Convert.FromBase64String(@string), false, false);
                        DataLicense dataLicense2 = UtilityHelpers.TryDeserializeXml<DataLicense>(Encoding.UTF8.GetString(array2));
                        exp = dataLicense2.ExipedDateLic;
                        lic = GetSerialNumber();
                        sn = dataLicense2.Code;
                        if (lic == dataLicense2.id)
                        {
                            if (dataLicense2.ExipedDateLic > DateTime.Today)
                            {
                                if (dataLicense2.SWName == "IPC600")
                                {
                                    result = (dataLicense2.ExipedDateLic - DateTime.Today).Days;
                                }
                                else
                                {
                                    Xceed.Wpf.Toolkit.MessageBox.Show("Invalid license type!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                                }
                            }
                            else
                            {
                                result = (dataLicense2.ExipedDateLic - DateTime.Today).Days;
                                if (result == 0)
                                {
                                    result = 30;
                                    Xceed.Wpf.Toolkit.MessageBox.Show("License has expired! \n Activation required!", "WARNING!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                }
                                else
                                {
                                    Xceed.Wpf.Toolkit.MessageBox.Show("License has expired! \n Renew activation", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    result = 0;
                                }
                            }
                        }
                        else
                        {
                            Xceed.Wpf.Toolkit.MessageBox.Show("License not valid for this device!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                            result = -1;
                        }
                    }
                    catch (Exception)
                    {
                        Xceed.Wpf.Toolkit.MessageBox.Show("License is corrupted!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                        result = -1;
                    }
                }
            }
        }
        else
        {
            // Without a license file, the user is shown the device identifier that a license must
            // carry in its id.
            Xceed.Wpf.Toolkit.MessageBox.Show("Serial number is: " + GetSerialNumber(), "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
            result = -1;
        }
        return result;
    }
    /// <summary>
    /// Reverses the UUID and keeps its first 14 characters, then appends the reversed value from
    /// the second WMI query and cuts the result to 26 characters. For a 36-character UUID and a
    /// 20-character second value, 14 + 20 = 34 characters are trimmed to 26. If the UUID is shorter
    /// than 14 characters, for example empty after a WMI failure, Substring throws.
    /// </summary>
    private string GetSerialNumber()
    { // Function working only in Windows
        string processorId = GetProductCode();

        string issuerSerial = "";
        ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(StringResources.GetString(12458));
        // Only the first returned object is read. If none comes back, issuerSerial stays empty and
        // the identifier is just the 14 UUID characters.
        foreach (ManagementBaseObject managementBaseObject in managementObjectSearcher.Get())
        {
            issuerSerial = (string)managementBaseObject[StringResources.GetString(12424)];
            break;
        }

        string host_machine_data = ReverseString(processorId);
        host_machine_data = host_machine_data.Substring(0, 14);

        string host_machine_data1 = ReverseString(issuerSerial);

        host_machine_data += host_machine_data1;

        if (host_machine_data.Length > 26)
        { host_machine_data = host_machine_data.Substring(0, 26); }
        return host_machine_data;

    }
    /// <summary>
    /// Returns the UUID of the last object the query yields, or an empty string when the query
    /// fails or yields nothing.
    /// </summary>
    public string GetProductCode()
    {
        string result = "";
        try
        {
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct");
            foreach (ManagementBaseObject managementBaseObject in managementObjectSearcher.Get())
            { result = managementBaseObject["UUID"].ToString(); }
            return result;
        }
        catch (Exception)
        { return result; }
    }
    public string ReverseString(string s)
    {
        // Throws on a null input, because ToCharArray is called on it.
        return new string(s.ToCharArray().Reverse().ToArray<char>());
    }

    /// <summary>
    /// Returns true only when the request opens a response stream. Any exception, including DNS or
    /// TLS failures, gives false.
    /// </summary>
    public bool CheckForInternetConnection()
    {
        try
        {
            using (WebClient webClient = new WebClient())
            {
                using (webClient.OpenRead("https://google.com"))
                { return true; }
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Reads data.dat and returns true only when its id matches this device and its sn matches the
    /// static sn from the last license read. Any exception is logged, and the method returns false.
    /// When the file is absent and chk is set, a new activation is generated from pin instead.
    /// </summary>
    public bool ReadActivation(bool chk, string pin)
    {
        bool result = false;
        try
        {
            string data_file = AppDomain.CurrentDomain.BaseDirectory + "data.dat";
            if (File.Exists(data_file))
            {
                DataActivation dataActivation = UtilityHelpers.TryDeserializeXml<DataActivation>(encryption.Decrypt(File.ReadAllText(data_file)));
                if (GetSerialNumber() == dataActivation.id && sn == dataActivation.sn)
                {
                    DateTime now = DateTime.Now;
                    // Days truncates, so a recorded time up to a day in the future still gives 0
                    // and passes. Only a date a full day or more ahead fails.
                    if ((now - dataActivation.date_activation).Days >= 0)
                    {
                        if ((now - dataActivation.last_execution).Days >= 0)
                        {
                            result = true;
                        }
                    }
                }
            }
            else
            {
                if (chk)
                {
                    result = GenActivation(pin);
                }
            }
        }
        catch (Exception ex)
        {
            MainWindow.PrintLogError("Errore readactivation:" + ex.Message);
        }
        return result;
    }

    /// <summary>
    /// Writes data.dat with pin as sn and the fetched time as both dates. Because ReadActivation
    /// later compares sn with the license Code, the pin must equal that code for the activation to
    /// validate.
    /// </summary>
    public bool GenActivation(string pin) //generata con il pin e l'id  del device
    {
        bool result = false;
        DateTime time = UtilityHelpers.GetTimeFromTcpServers();
        // A result in the year 2000 is treated as no time obtained. In that case nothing is
        // written and false is returned.
        if (time.Year != 2000)
        {
            string text = UtilityHelpers.SerializeToXml(new DataActivation
            {
                sn = pin,
                id = GetSerialNumber(),
                date_activation = time,
                last_execution = time
            });
            text = encryption.Encrypt(text);
            File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "data.dat", text);
            result = true;
        }
        return result;
    }
    /// <summary>
    /// Uses act.dat, not data.dat. Returns true only when at least one whole day has passed since
    /// last_execution: 30 hours gives Days = 1 and updates the file, 20 hours gives 0 and returns
    /// false without writing. Read or decrypt errors are not caught.
    /// </summary>
    public bool CheckActivation()
    {
        bool result = false;
        string filelocation = AppDomain.CurrentDomain.BaseDirectory + "act.dat"; // Application directory + Filename
        if (File.Exists(filelocation))
        {
            DataActivation dataActivation = UtilityHelpers.TryDeserializeXml<DataActivation>(encryption.Decrypt(File.ReadAllText(filelocation)));

            DateTime now = DateTime.Now;
            TimeSpan timeSpan = now - dataActivation.last_execution;
            if (timeSpan.Days > 0)
            {
                dataActivation.last_execution = now;
                string text = UtilityHelpers.SerializeToXml(dataActivation);
                text = encryption.Encrypt(text);
                File.WriteAllText(filelocation, text);
                result = true;
            }
        }
        else
        {
            return false;
        }
        return result;
    }
}
