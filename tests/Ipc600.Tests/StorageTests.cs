using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ipc600;
using LiteDB;
using Xunit;

// LiteDbStore on its own database file, named as the window names it: "Filename=" + <Data folder> + "TorlalorDb.db4o"
public class StorageTests : IDisposable
{
    private readonly string root = Path.Combine(Path.GetTempPath(), "ipc600-db-" + Guid.NewGuid().ToString("N"));
    private readonly string connstr, dbFile;

    public StorageTests()
    {
        string data = Path.Combine(root, "Data") + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(data);
        dbFile = data + "TorlalorDb.db4o";
        connstr = "Filename=" + dbFile;
    }

    public void Dispose() { Directory.Delete(root, true); }

    private List<T> Stored<T>(string collection = null)
    {
        using (LiteDatabase db = new LiteDatabase(connstr))
            return (collection == null ? db.GetCollection<T>() : db.GetCollection<T>(collection)).FindAll().ToList();
    }

    // handles this process holds on the database file
    private int OpenHandles() => Directory.GetFiles("/proc/self/fd").Count(fd => new FileInfo(fd).LinkTarget == dbFile);

    [Fact]
    public void AFailedSaveOrLoadLeavesTheDatabaseFileClosed()
    {
        LiteDbStore store = new LiteDbStore(connstr);
        store.SavePressureTorqueRecord(new T3T4 { family = "FAM_A" });
        using (LiteDatabase db = new LiteDatabase(connstr))
        {
            db.GetCollection(StringResources.GetString(1088)).Insert(new BsonDocument { ["serial"] = "SN-1", ["currdatetime"] = "not a date" });
            db.GetCollection("HistoryData").Insert(new BsonDocument { ["_id"] = 1, ["t3t4"] = "not a record" });
        }

        Assert.False(store.SaveIdentity("SN-2"));
        Assert.Equal(0, OpenHandles());
        store.SavePressureTorqueRecord(new T3T4 { Id = 1, family = "FAM_B" }); // a new family under a taken Id
        Assert.Equal(0, OpenHandles());
        List<HistoryData> history = null;
        Assert.NotEqual("", store.LoadHistoryData(ref history));
        Assert.Equal(0, OpenHandles());
        store.SaveInjectorItems(new List<InjectorItems> { new InjectorItems { Id = 7 }, new InjectorItems { Id = 7 } });
        Assert.Equal(0, OpenHandles());
    }

    [Fact]
    public void CustomReportAndZeroCableHaveDefaultsThenKeepWhatIsSaved()
    {
        LiteDbStore store = new LiteDbStore(connstr);
        CustomReport report = store.LoadCustomReport();
        Assert.Equal(("Company name", "Address", "Notes"), (report.name, report.address, report.note));
        ZeroCable zero = store.LoadZeroCable();
        Assert.Equal(((byte)2, 0f, 0f), (zero.number_of_coil, zero.zero_cable1, zero.zero_cable2));

        store.SaveCustomReport("Officina Rossi", "Via Roma 1", "first");
        store.SaveZeroCable(1, 0.5f, 0.25f);
        report = store.LoadCustomReport();
        Assert.Equal(("Officina Rossi", "Via Roma 1", "first"), (report.name, report.address, report.note));
        zero = store.LoadZeroCable();
        Assert.Equal(((byte)1, 0.5f, 0.25f), (zero.number_of_coil, zero.zero_cable1, zero.zero_cable2));
    }

    // LiteDB's Update needs the record's _id: CustomReport and ZeroCable must carry an Id
    [Fact]
    public void CustomReportAndZeroCableSavedAgainReplaceTheirRecord()
    {
        LiteDbStore store = new LiteDbStore(connstr);
        store.SaveCustomReport("Officina Rossi", "Via Roma 1", "first");
        store.SaveZeroCable(1, 0.5f, 0.25f);
        store.SaveCustomReport("Officina Bianchi", "Via Po 2", "second");
        store.SaveZeroCable(2, 0.75f, 0.125f);

        CustomReport report = store.LoadCustomReport();
        Assert.Equal(("Officina Bianchi", "Via Po 2", "second"), (report.name, report.address, report.note));
        ZeroCable zero = store.LoadZeroCable();
        Assert.Equal(((byte)2, 0.75f, 0.125f), (zero.number_of_coil, zero.zero_cable1, zero.zero_cable2));
        Assert.Single(Stored<CustomReport>());
        Assert.Single(Stored<ZeroCable>());
    }

    // A bench's database written before these classes had an Id: LiteDB gave each record an ObjectId _id.
    [Fact]
    public void RecordsStoredWithoutAnIdStillLoadAndUpdate()
    {
        using (LiteDatabase db = new LiteDatabase(connstr))
        {
            db.GetCollection("CustomReport").Insert(new BsonDocument { ["name"] = "Officina Rossi", ["address"] = "Via Roma 1", ["note"] = "first" });
            db.GetCollection("ZeroCable").Insert(new BsonDocument { ["number_of_coil"] = 1, ["zero_cable1"] = 0.5, ["zero_cable2"] = 0.25 });
        }
        LiteDbStore store = new LiteDbStore(connstr);
        Assert.Equal("Officina Rossi", store.LoadCustomReport().name);
        Assert.Equal(((byte)1, 0.5f), (store.LoadZeroCable().number_of_coil, store.LoadZeroCable().zero_cable1));

        store.SaveZeroCable(2, 0.75f, 0.125f);
        Assert.Equal(((byte)2, 0.75f), (store.LoadZeroCable().number_of_coil, store.LoadZeroCable().zero_cable1));
    }

    [Fact]
    public void T3T4ReferenceIsFoundByFamilyAndUpdatedAndHistoryKept()
    {
        LiteDbStore store = new LiteDbStore(connstr);
        string notFound = StringResources.GetString(1331);
        Assert.Equal(notFound, store.FindPressureTorqueRecordByFamily("FAM_A").family); // empty collection

        store.SavePressureTorqueRecord(new T3T4 { family = "FAM_A", SCV_t3 = 14, maxNCV_t4 = 24, serial = "S1" });
        store.SavePressureTorqueRecord(new T3T4 { family = "FAM_B", SCV_t3 = 114 });
        store.SavePressureTorqueRecord(new T3T4 { family = "FAM_A", SCV_t3 = 15, maxNCV_t4 = 25, serial = "S2" });
        store.AddHistoryData(new HistoryData { t3t4 = new T3T4 { family = "FAM_A", serial = "S1" } });
        store.AddHistoryData(new HistoryData { t3t4 = new T3T4 { family = "FAM_A", serial = "S2" } });

        T3T4 a = store.FindPressureTorqueRecordByFamily("FAM_A");
        Assert.Equal(("FAM_A", 15.0, 25, "S2"), (a.family, a.SCV_t3, a.maxNCV_t4, a.serial));
        Assert.Equal(114.0, store.FindPressureTorqueRecordByFamily("FAM_B").SCV_t3);
        Assert.Equal(notFound, store.FindPressureTorqueRecordByFamily("FAM_C").family);
        Assert.Equal(2, Stored<T3T4>().Count);

        List<HistoryData> history = null;
        Assert.Equal("", store.LoadHistoryData(ref history));
        Assert.Equal(new[] { "S1", "S2" }, history.Select(h => h.t3t4.serial));
    }

    [Fact]
    public void ItemsIdentityAndLicenceExpiryAreStored()
    {
        LiteDbStore store = new LiteDbStore(connstr);
        store.SaveInjectorItems(new List<InjectorItems> { new InjectorItems { injector_code = "E3-1", data_result = 1.5f }, new InjectorItems { injector_code = "E3-2" } });
        store.SavePumpItems(new List<PumpItems> { new PumpItems { pump_code = "P-9", testPhase = 3 } });
        Assert.Equal(new[] { "E3-1", "E3-2" }, Stored<InjectorItems>().Select(i => i.injector_code));
        Assert.Equal(1.5f, Stored<InjectorItems>()[0].data_result);
        Assert.Equal(("P-9", (byte)3), (Stored<PumpItems>().Single().pump_code, Stored<PumpItems>().Single().testPhase));

        Assert.True(store.SaveIdentity("SN-1"));
        Assert.True(store.SaveIdentity("SN-2"));
        Assert.Equal("SN-2", Stored<Identity>(StringResources.GetString(1088)).Single().serial);

        string savedLic = LicenseReader.lic;
        DateTime savedExp = LicenseReader.exp;
        try
        {
            LicenseReader.lic = "DEVICE-1";
            LicenseReader.exp = new DateTime(2030, 1, 31);
            store.SaveDataExpLicense();
            LicenseReader.lic = "DEVICE-2";
            LicenseReader.exp = new DateTime(2031, 6, 30);
            store.SaveDataExpLicense();
        }
        finally
        {
            LicenseReader.lic = savedLic;
            LicenseReader.exp = savedExp;
        }
        DataExpLicense expiry = Stored<DataExpLicense>().Single();
        Assert.Equal(("DEVICE-2", new DateTime(2031, 6, 30)), (expiry.id_device, expiry.ExpdateTime.Date));
    }
}
