/*
 * Plain data record with only auto-implemented properties and no logic. Double readings sit beside
 * integer maxima for the SCV and NCV t3 and t4 values, and peak pressure has integer minimum and
 * maximum bounds.
 */
using System;

namespace Ipc600
{
    public class T3T4
    {
        public int Id { get; set; }
        public string family { get; set; }
        public double p1 { get; set; }
        public double p2 { get; set; }

        public double SCV_t3 { get; set; }
        public double SCV_t4 { get; set; }

        public double NCV_t3 { get; set; }
        public double NCV_t4 { get; set; }

        public int maxSCV_t3 { get; set; }
        public int maxSCV_t4 { get; set; }

        public int maxNCV_t3 { get; set; }
        public int maxNCV_t4 { get; set; }

        public double range_p1 { get; set; }
        public double range_p2 { get; set; }

        public int peak_pressure { get; set; }

        public int min_peak_pressure { get; set; }
        public int max_peak_pressure { get; set; }

        public double p_torque { get; set; }

        public double p_rated { get; set; }

        public String serial { get; set; }

        public String old_code { get; set; }

        /// <summary>
        /// Kept as text rather than DateTime, so its format is whatever the setter supplies.
        /// </summary>
        public String currdatetime { get; set; }
    }
}
