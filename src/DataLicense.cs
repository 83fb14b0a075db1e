/*
 * Holds a license record: a code, id and software name with a license expiry date, and pairs of a
 * serial-number string with an expiry date for several coder kinds, plus a parameter string and a
 * revision.
 */
using System;

namespace Ipc600
{
    public class DataLicense
    {
        public String Code, id;
        public String SWName;
        public DateTime ExipedDateLic;
        public String CoderSN;
        public DateTime ExiredDateCoder;

        public String QRcoderSN;
        public DateTime ExiredDateQRCoder;
        public String IICcoderSN;
        public DateTime ExiredDateIICCoder;
        public String IQAcoderSN;
        public DateTime ExiredDateIQACoder;
        public String ISAcoderSN;
        public DateTime ExiredDateISACoder;
        public String RFUcoderSN;
        public DateTime ExiredDateRFUCoder;
        public string num_parameter;
        public string revision;
        /// <summary>
        /// Leaves every string null and every DateTime at its default, so revision also stays null
        /// unless a caller sets it.
        /// </summary>
        public DataLicense()
        {

        }
        /// <summary>
        /// Copies each argument into the field of the same name. Revision is not a parameter but is
        /// set to a fixed string, so every record built through this constructor carries the same
        /// revision.
        /// </summary>
        public DataLicense(String Code, String id, String SWName, DateTime ExipedDateLic,String CoderSN, DateTime ExiredDateCoder, String QRcoderSN, DateTime ExiredDateQRCoder,
            String IICcoderSN, DateTime ExiredDateIICCoder, String IQAcoderSN, DateTime ExiredDateIQACoder, String ISAcoderSN, DateTime ExiredDateISACoder,
            String RFUcoderSN, DateTime ExiredDateRFUCoder, string num_parameter)
        {
            this.Code = Code;
            this.id = id;
            this.SWName = SWName;
            this.ExipedDateLic = ExipedDateLic;
            this.CoderSN = CoderSN;
            this.ExiredDateCoder = ExiredDateCoder;
            this.QRcoderSN = QRcoderSN;
            this.ExiredDateQRCoder = ExiredDateQRCoder;
            this.IICcoderSN = IICcoderSN;
            this.ExiredDateIICCoder = ExiredDateIICCoder;
            this.IQAcoderSN = IQAcoderSN;
            this.ExiredDateIQACoder = ExiredDateIQACoder;
            this.ISAcoderSN = ISAcoderSN;
            this.ExiredDateISACoder = ExiredDateISACoder;
            this.RFUcoderSN = RFUcoderSN;
            this.ExiredDateRFUCoder = ExiredDateRFUCoder;
            this.num_parameter = num_parameter;
            this.revision = "2.0.0.2";
        }
    }
}
