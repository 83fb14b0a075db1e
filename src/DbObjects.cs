/*
 * Plain property-bag records: key entries, per-channel injector test results, pump test-phase
 * results, identity and license-expiry entries, and history entries that wrap a T3T4 value. None
 * of them holds logic. Under LiteDB's default mapping, each public get/set property is stored
 * under its own name, so renaming a property changes what existing stored documents map back to.
 */
using LiteDB;
using System;

namespace Ipc600
{
    public class keyObjet
    {
        public int id_key_type { get; set; }
        public string key_type { get; set; }
        public string key_sn { get; set; }
    }
    public class InjectorItems
    {
        public int Id { get; set; }
        public string Manufacturer { get; set; }
        public string injector_code { get; set; }
        public DateTime currdatetime { get; set; }
        /// <summary>
        /// A byte channel limits channel numbers to the range 0 to 255.
        /// </summary>
        public byte channel { get; set; }
        public string testName { get; set; }
        public string data { get; set; }
        public string result { get; set; }
        public float data_result { get; set; }
        public float correction { get; set; }
        public string newcode { get; set; }
        public int time_correction { get; set; }
        public int response_time { get; set; }
        public float inj_temp { get; set; }
        public float tank_temp { get; set; }
    }
    public class PumpItems
    {
        public int Id { get; set; }
        public string Manufacturer { get; set; }
        public DateTime currdatetime { get; set; }
        public string pump_code { get; set; }
        public string testName { get; set; }
        public byte testPhase { get; set; }
        public string data { get; set; }
        public string result { get; set; }
        public float data_result { get; set; }
        public double ntc_temp { get; set; }
    }
    public class Identity
    {
        /// <summary>
        /// With an ObjectId key, LiteDB fills in a new id on insert when the value is left empty,
        /// instead of using the int keys the test records use.
        /// </summary>
        public LiteDB.ObjectId Id { get; set; }
        public DateTime currdatetime { get; set; }
        public string serial { get; set; }
    }

    public class DataExpLicense
    {
        public LiteDB.ObjectId Id { get; set; }
        public DateTime ExpdateTime { get; set; }
        public string id_device { get; set; }
    }

    public class HistoryData
    {
        public int Id { get; set; }
        public T3T4 t3t4 { get; set; }
    }

}
