/*
 * Plain data classes holding test results, measurement ranges per coil, and zero-cable values.
 */
using System.Runtime.CompilerServices;
namespace Ipc600
{
    public class TestResult 
    {
        public bool IsChecked { get; set; } 
        public bool IsEnabled { get; set; } 
        public string name { get; set; } 
        public float nominal { get; set; } 
        public float measured { get; set; } 
        public string str_result { get; set; } 
        public float tollerance { get; set; }
        public string units { get; set; }

    }

    /// <summary>
    /// Adds an execute flag and a one-byte id to a test result.
    /// </summary>
    public class Autotest: TestResult {
        public bool execute { get; set; }
        public byte id { get; set; }
    }


    public class MeasRes 
    {
        public byte number_of_coil { get; set; }
        public float min_coil1 { get; set; }
        public float min_coil2 { get; set; }
        public float max_coil1 { get; set; }
        public float max_coil2 { get; set; }

    }

    public class ZeroCable 
    {
        /// <summary>
        /// LiteDB maps a property named Id to the document's _id key, so this holds each stored
        /// ZeroCable's identity.
        /// </summary>
        public LiteDB.ObjectId Id { get; set; }
        public byte number_of_coil { get; set; }
        public float zero_cable1 { get; set; }
        public float zero_cable2 { get; set; }
    }
}
