using System;
using System.IO;
using System.Text;
using Xunit;

// InjectorConfigLoader reads Environment.CurrentDirectory + "\Parameters\" + <maker>\<file> and
// "\Piloting\" + <pulse file>: on this host those backslash paths are plain file names in the parent
// of the current directory, so each test runs in a fresh temp folder holding a "cwd" folder.
public class InjectorLoadTests : IDisposable
{
    private const string Serial = "0x05"; // what the window passes (ns_parameters)
    private readonly string root = Path.Combine(Path.GetTempPath(), "ipc600-inj-" + Guid.NewGuid().ToString("N"));
    private readonly string savedDir = Environment.CurrentDirectory;

    // the piloting keys that build the bridge string, in file order, then the cams (not in the string)
    private static readonly string[] BridgeKeys =
    {
        "PENDENZA SALITA", "CORRENTE DI CADUTA 1 Imax", "CORRENTE DI SALITA Iboost", "CORRENTE DI CADUTA 2",
        "PENDENZA DISCESA", "CORRENTE DI APERTURA Ihold", "PENDENZA DI FINE CALO", "CORRENTE DI CHIUSURA Istop",
        "TEMPO PENDENZA SALITA", "TEMPO CADUTA 1", "TEMPO SALITA", "TEMPO CADUTA 2",
        "TEMPO DISCESA", "TEMPO DI APERTURA", "TEMPO FINE PENDENZA CALO", "TEMPO CHIUSURA",
        "pendenza salita", "tasso di caduta 1", "tasso di salita", "tasso di caduta 2",
        "pendenza di discesa", "tasso di apertura", "pendenza di fine calo", "tasso di chiusura",
    };

    public InjectorLoadTests()
    {
        Directory.CreateDirectory(Path.Combine(root, "cwd"));
        Environment.CurrentDirectory = Path.Combine(root, "cwd");
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = savedDir;
        Directory.Delete(root, true);
    }

    private static void WriteEncrypted(string path, string text)
    {
        using (MemoryStream plain = new MemoryStream(Encoding.UTF8.GetBytes(text)))
        using (FileStream file = new FileStream(path, FileMode.Create))
            new CipherService().EncryptPrimary(plain, file);
    }

    private static void WriteParameters(string file, string body)
    {
        WriteEncrypted(Environment.CurrentDirectory + "\\Parameters\\" + "Delphi" + StringResources.GetString(5349) + file, body);
    }

    private static string WritePiloting(string file, int first)
    {
        StringBuilder text = new StringBuilder("CODICE DELLA VALVOLA, " + file + " \nESTENSIONE DELLA VALVOLA,R2\n");
        string bridge = "";
        for (int i = 0; i < BridgeKeys.Length; i++)
        {
            text.Append(BridgeKeys[i] + "," + (first + i) + "\n");
            bridge += (first + i) + ",";
        }
        text.Append("\nApertura50,7\nHighVoltage,1\n");
        WriteEncrypted(Environment.CurrentDirectory + "\\Piloting\\" + file, text.ToString());
        return bridge + "1";
    }

    private const string Injector500V =
        "CLASSE SOLENOIDE,PIL_A.csv\n" +
        "CLASSE SOLENOIDE COIL2,PIL_B.csv\n" +
        "CODICE DEVICE, 0X05 \n" +
        "DENOMINAZIONE DEVICE,E3 EUI\n" +
        "ESTENSIONE DEVICE,01-2024\n" +
        "NECESSITA' ADATTAMENTO,SI\n" +
        "TIPO ATTUATORE,SOLENOID 500V\n" +
        "DIAMETRO DELLA POMPA,8;5\n" +
        "N2,\n" +
        "FAMIGLIA / RAMO,FAM-7\n" +
        "\n" +
        "MIN R COIL1,0.4\n" +
        "MAX R COIL1,0;9\n" +
        "MIN R COIL2,1.1,ohm\n" +
        "MAX R COIL2,1.6\n" +
        "ID PROVA, Low Flow 1 \n" +
        "TEST,1\n" +
        "DESCRIZIONE TEST,Pned T3\n" +
        "0* FN COIL 1,12.5\n" +
        "Opening time- TRGTout COIL1,1200\n" +
        "SCV_Press_Threshold,10\n" +
        "FLUSSO MIN,1.5\n" +
        "MIN R COIL1,\n" +
        "ID PROVA,Taratura 2\n" +
        "TEST,2\n" +
        "DESCRIZIONE TEST,Flow Nominale\n" +
        "Motor speed,1000\n" +
        "FLUSSO NOMINALE,40.25\n" +
        "RESULTS MEASURE UNIT,mm3\n";

    [Fact]
    public void LoadsA500VInjectorWithBothPilotingFiles()
    {
        WriteParameters("E3.csv", Injector500V);
        string bridge1 = WritePiloting("PIL_A.csv", 10);
        string bridge2 = WritePiloting("PIL_B.csv", 50);

        Assert.Equal(StringResources.GetString(5351), InjectorConfigLoader.LoadInjectorFiles("Delphi" + StringResources.GetString(5349) + "E3.csv", Serial));

        InjectorConfigLoader.InjectorDescription d = InjectorConfigLoader.GetInjector();
        Assert.Equal("0X05", d.SerialNumber);
        Assert.Equal("E3 EUI", d.Model);
        Assert.Equal("SOLENOID 500V", d.Category);
        Assert.Equal(8.5f, d.PumpDiameter); // ';' is the decimal point in these files
        Assert.Null(d.N2);                  // an empty value is no value
        Assert.Equal("FAM-7", d.Family);

        Assert.Equal(2, InjectorConfigLoader.GetLastTestIndex());
        InjectorConfigLoader.TestRecord t1 = InjectorConfigLoader.GetTestRecord(1);
        Assert.Equal(("Low Flow 1", "1", "Pned T3"), (t1.Name, t1.test, t1.Description));
        Assert.Equal((12.5f, 1200, 10, 1.5f), (t1.COIL1_Start, t1.COIL1_OpeningTime, t1.SCV_PressureThreshold, t1.MinFlow));
        Assert.Equal(0f, t1.COIL1_MinResistance); // an empty limit is skipped
        InjectorConfigLoader.TestRecord t2 = InjectorConfigLoader.GetTestRecord(2);
        Assert.Equal(("Taratura 2", 1000, 40.25f, "mm3"), (t2.Name, t2.MotorSpeed, t2.NominalFlow, t2.ResultUnit));
        Assert.Equal("PreInjectionCoil1", InjectorConfigLoader.GetTestRecord(3).Name); // past the last: record 0

        InjectorConfigLoader.InjectionParameters p = InjectorConfigLoader.GetInjectionParameters(0);
        Assert.Equal(("PIL_A.csv", "R2"), (p.Name, p.Release));
        Assert.Equal((10, 18, 33, 7, 1), (p.rslopeup, p.tslopeup, p.rcnfstop, p.cam1, p.HighVoltage));
        Assert.Equal(bridge1, InjectorConfigLoader.GetPrimaryBridgeParam());
        Assert.Equal(bridge2, InjectorConfigLoader.GetSecondaryBridgeParam());
        Assert.Equal(50, InjectorConfigLoader.GetInjectionParameters(1).rslopeup);

        Ipc600.MeasRes limits = InjectorConfigLoader.BuildMeasResult();
        Assert.Equal(((byte)2, 0.4f, 0.9f, 1.1f, 1.6f), (limits.number_of_coil, limits.min_coil1, limits.max_coil1, limits.min_coil2, limits.max_coil2));

        Assert.Equal(2, InjectorConfigLoader.FindTestIndex("Flow Nominale"));
        Assert.Equal(1, InjectorConfigLoader.FindTestIndex("T3"));
        Assert.Equal(-1, InjectorConfigLoader.FindTestIndex("Flow 1"));
    }

    [Fact]
    public void OneCoilInjectorNeedsOnlyTheFirstPilotingFile()
    {
        WriteParameters("C10.csv", "CLASSE SOLENOIDE,PIL_C.csv\nCLASSE SOLENOIDE COIL2,MISSING.csv\nCODICE DEVICE,0x05\n" +
                                   "TIPO ATTUATORE,SOLENOID 80V\nMIN R COIL1,0.3\nMAX R COIL1,0.6\nID PROVA,Flow\nTEST,1\n");
        WritePiloting("PIL_C.csv", 1);

        Assert.Equal("Ok", InjectorConfigLoader.LoadInjectorFiles("Delphi\\C10.csv", Serial));
        Ipc600.MeasRes limits = InjectorConfigLoader.BuildMeasResult();
        Assert.Equal(((byte)1, 0.3f, 0.6f, 0f), (limits.number_of_coil, limits.min_coil1, limits.max_coil1, limits.min_coil2));
    }

    [Fact]
    public void RefusesAnotherDeviceCodeAndReportsMissingFiles()
    {
        WriteParameters("other.csv", "CLASSE SOLENOIDE,PIL_A.csv\nCODICE DEVICE,0x07\nTIPO ATTUATORE,SOLENOID 80V\n");
        Assert.Equal(StringResources.GetString(5368), InjectorConfigLoader.LoadInjectorFiles("Delphi\\other.csv", Serial));

        string missing = InjectorConfigLoader.LoadInjectorFiles("Delphi\\absent.csv", Serial);
        Assert.Contains("absent.csv", missing);
        Assert.NotEqual("Ok", missing);

        // the parameter file is fine but its piloting file is not there
        WriteParameters("nopil.csv", "CLASSE SOLENOIDE,NOPIL.csv\nCODICE DEVICE,0x05\nTIPO ATTUATORE,SOLENOID 80V\n");
        Assert.Contains("NOPIL.csv", InjectorConfigLoader.LoadInjectorFiles("Delphi\\nopil.csv", Serial));
    }
}
