/*
 * Plain data classes stored through db4o by ReportWriter: a header with serial, id and creation
 * time, and an item wrapping one list of test results.
 */
using System;
using System.Collections.Generic;
using Db4objects.Db4o;

namespace Ipc600
{
    public class HeaderReport
    {
        public string serial { get; set; }

        public string id { get; set; }

        public DateTime curr_data { get; set; }
    }

    public class ItemReport
    {
        public DateTime data_report { get; set; }

        public string device_code { get; set; }

        public string release_param { get; set; }

        public List<TestResult> report_data { get; set; }
    }
}
