/*
 * Persists settings and records in a LiteDB file. Every method opens a new LiteDatabase from the
 * stored connection string, works on one typed collection, and disposes the database when the
 * method ends. Identity, license, report and zero-cable data are kept as single-record
 * collections: if any document exists, the first one is changed and written back, otherwise one is
 * inserted. T3T4 records are matched by family, while history, injector and pump items are only
 * appended. Errors are caught and logged with a resource-string prefix, so most methods give
 * callers no sign of failure.
 */
using System;
using Ipc600;

internal class LiteDbStore {
    /// <summary>
    /// Only the connection string is held between calls; no database handle stays open, so each
    /// call opens and closes the store on its own.
    /// </summary>
    private string connectionString;
    public LiteDbStore(string connection) {
        connectionString = connection;
    }
    public bool SaveIdentity(string serial) {
        bool fl = true;
        try {
            // The using declaration disposes the database at the end of the try block, on both the
            // normal and the exception path.
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            // The collection name and the BsonAutoId kind are both read from resources, so this
            // collection does not use the default name that the other methods get.
            var col = liteDB.GetCollection<Identity>(StringResources.GetString(1088), (LiteDB.BsonAutoId)ResourceAccessor.GetInt(20));//create or return collection
            // Exists followed by ToList queries the collection twice; only list[0] is changed, but
            // Update(list) writes every document in the list back.
            if (col.Query().Exists()){
                var list = col.Query().ToList();
                list[0].serial = serial;
                col.Update(list);
            }else{
                // currdatetime is set only on first insert; later calls replace serial and leave
                // that timestamp as it was.
                col.Insert(new Identity() {serial = serial, currdatetime = DateTime.Now });
            }
        }catch (Exception Ex) {
            // The false return is the only failure signal; the exception itself is only logged.
            fl = false;
            LogSetup.LogError(StringResources.GetString(1113) + Ex.Message);
        }return fl;
    }public void SaveDataExpLicense() {
        try {
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            var col = liteDB.GetCollection<DataExpLicense>();//create or return collection
            if (col.Query().Exists()){
                var list = col.Query().ToList();
                // Values come from the static LicenseReader fields as they are at call time, so
                // those fields must be filled before this is called.
                list[0].id_device = LicenseReader.lic;
                list[0].ExpdateTime = LicenseReader.exp;
                col.Update(list);
            }else{
                col.Insert(new DataExpLicense() { ExpdateTime = LicenseReader.exp, id_device = LicenseReader.lic });
            }
        }catch (Exception Ex) {
            LogSetup.LogError(StringResources.GetString(1109) + Ex.Message);
        }
    }
    //* Report *
    public void SaveCustomReport(string name, string address, string note) {
        try {
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            var col = liteDB.GetCollection<CustomReport>();//create or return collection
            if (col.Query().Exists()){
                var list = col.Query().ToList();
                list[0].name = name;
                list[0].address = address;
                list[0].note = note;
                col.Update(list);
            }else{
                col.Insert(new CustomReport() {name = name, address = address, note = note});
            }
        }catch (Exception Ex) {
            LogSetup.LogError(StringResources.GetString(1447) + Ex.Message);
        }
    }
    public CustomReport LoadCustomReport() {
        // Created before the try, so if the read throws, the caller still gets an object holding
        // only the fields set before the failure.
        var crep = new CustomReport();
        try{
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            var res = liteDB.GetCollection<CustomReport>();//create or return collection
            if (res.Query().Exists()){
                var list = res.Query().ToList();
                crep.name = list[0].name;
                crep.address = list[0].address;
                crep.note = list[0].note;
            }else{
                // When nothing is stored, the defaults come from resources and are returned
                // without being written to the database.
                crep.name = StringResources.GetString(1420);
                crep.address = StringResources.GetString(1434);
                crep.note = StringResources.GetString(1515);
            }
        }
        catch (Exception Ex) {
            LogSetup.LogError(StringResources.GetString(1518) + Ex.Message);
        }
        return crep;
    }
    //* Zero Cable *
    public void SaveZeroCable(byte number_of_coil, float zero_cable1, float zero_cable2) {
        try {
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            var col = liteDB.GetCollection<ZeroCable>();//create or return collection
            if (col.Query().Exists()){
                var list = col.Query().ToList();
                list[0].number_of_coil = number_of_coil;
                list[0].zero_cable1 = zero_cable1;
                list[0].zero_cable2 = zero_cable2;
                col.Update(list);
            }else{
                col.Insert(new ZeroCable() { number_of_coil = number_of_coil, zero_cable1 = zero_cable1, zero_cable2 = zero_cable2 });
            }
        }catch (Exception Ex) {
            LogSetup.LogError(StringResources.GetString(1527) + Ex.Message);
        }
    }
    public ZeroCable LoadZeroCable() {
        // Like LoadCustomReport, the object is returned even when an exception is logged.
        var zcd = new ZeroCable();
        try{
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            var res = liteDB.GetCollection<ZeroCable>();//create or return collection
            if (res.Query().Exists()){
                var list = res.Query().ToList();
                zcd.number_of_coil = list[0].number_of_coil;
                zcd.zero_cable1 = list[0].zero_cable1;
                zcd.zero_cable2 = list[0].zero_cable2;
            }else{
                // Defaults come from resources; both cable values use the same float resource.
                zcd.number_of_coil = (byte)ResourceAccessor.GetInt(4);
                zcd.zero_cable1 = ResourceAccessor.GetFloat(0);
                zcd.zero_cable2 = ResourceAccessor.GetFloat(0);
            }
        }catch (Exception Ex) {
            LogSetup.LogError(StringResources.GetString(1499) + Ex.Message);
        }
        return zcd;
    }
    //* T3T4 *
    public void SavePressureTorqueRecord(T3T4 model) {
        try{
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            // The family field works as the key; the first stored record with an equal family is
            // updated in place.
            var itemscol = liteDB.GetCollection<T3T4>();
            if (itemscol.Query().Exists()){
                var exists = false;
                var list = itemscol.Query().ToList();
                foreach (var item in list) {
                    // The matched database object keeps its own id; model's fields are copied onto
                    // it, so model's id is never used on the update path.
                    if (item.family == model.family){
                        item.p1 = model.p1;
                        item.p2 = model.p2;
                        item.SCV_t3 = model.SCV_t3;
                        item.SCV_t4 = model.SCV_t4;
                        item.NCV_t3 = model.NCV_t3;
                        item.NCV_t4 = model.NCV_t4;
                        item.maxSCV_t3 = model.maxSCV_t3;
                        item.maxSCV_t4 = model.maxSCV_t4;
                        item.maxNCV_t3 = model.maxNCV_t3;
                        item.maxNCV_t4 = model.maxNCV_t4;
                        item.range_p1 = model.range_p1;
                        item.range_p2 = model.range_p2;
                        item.peak_pressure = model.peak_pressure;
                        item.max_peak_pressure = model.max_peak_pressure;
                        item.min_peak_pressure = model.min_peak_pressure;
                        item.p_rated = model.p_rated;
                        item.p_torque = model.p_torque;
                        item.currdatetime = model.currdatetime;
                        item.serial = model.serial;
                        item.old_code = model.old_code;
                        // Update(list) writes the whole loaded list back, including records that
                        // did not change.
                        itemscol.Update(list);
                        exists = true;
                        break;
                    }
                }if (!exists){
                //Not Found family
                    itemscol.Insert(model);
                }
            }else{
                itemscol.Insert(model);
            }
        }
        catch (Exception Ex) {
            LogSetup.LogError(StringResources.GetString(1312) + Ex.Message);
        }
    }
    public T3T4 FindPressureTorqueRecordByFamily(string family) {
        var calibration = new T3T4();
        try {
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            var itemscol = liteDB.GetCollection<T3T4>();
            if (itemscol.Query().Exists()){
                var list = itemscol.Query().ToList();
                var exists = false;
                foreach (var item in list) {
                    if ((item.family == family)){
                        // On a match, the loaded record replaces the placeholder, with all of its
                        // stored fields.
                        calibration = item;
                        exists = true;
                        break;
                    }
                }if (!exists){
                    // On no match, the result is a fresh T3T4 whose family is set to a resource
                    // string, so callers can compare family against that value to spot a miss.
                    calibration.family = StringResources.GetString(1331);
                }
            }else{
                calibration.family = StringResources.GetString(1331);
            }
        }
        catch (Exception Ex) {
            // If the read throws, the placeholder is returned with family unset.
            LogSetup.LogError(StringResources.GetString(1290) + Ex.Message);
        }
        return calibration;
    }
    /// <summary>
    /// Append-only: each call adds one document, with no check for duplicates.
    /// </summary>
    public void AddHistoryData(HistoryData recordData) {
        try{
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            var itemscol = liteDB.GetCollection<HistoryData>();//create or return collection
            itemscol.Insert(recordData);
        }catch (Exception Ex) {
            LogSetup.LogError(StringResources.GetString(1299) + Ex.Message);
        }
    }
    /// <summary>
    /// On success, HD is replaced with every stored HistoryData and an empty string is returned. On
    /// failure, HD is left as passed and the exception message is returned.
    /// </summary>
    public string LoadHistoryData(ref System.Collections.Generic.List<HistoryData> HD) {
        string err = "";
        try {
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            var itemscol = liteDB.GetCollection<HistoryData>();
            HD = itemscol.Query().ToList();
        } catch (Exception Ex){err = Ex.Message;}
        return err;
    }
    public void SaveInjectorItems(System.Collections.Generic.List<InjectorItems> items) {
        try{
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            var itemscol = liteDB.GetCollection<InjectorItems>();//create or return collection
            // Items are inserted one at a time, so if one insert throws, the items before it stay
            // stored and the rest are skipped; repeated calls add duplicates.
            foreach (var item in items){
                itemscol.Insert(item);
            }
        }catch (Exception Ex) {
            LogSetup.LogError(StringResources.GetString(1380) + Ex.Message);
        }
    }
    public void SavePumpItems(System.Collections.Generic.List<PumpItems> items) {
        try{
            using var liteDB = new LiteDB.LiteDatabase(connectionString);
            var itemscol = liteDB.GetCollection<PumpItems>();//create or return collection
            // Same pattern as SaveInjectorItems: each item is a new document, and a failure
            // partway leaves the items already inserted in place.
            foreach (var item in items){
                itemscol.Insert(item);
            }
        }catch (Exception Ex) {
            LogSetup.LogError(StringResources.GetString(1356) + Ex.Message);
        }
    }
}
