using System;

namespace UniversalCommunicatorClientLibrary.Models
{
    public class SaleResponse
    {
        public long ReceiptSeq { get; set; }
        public string TerminalId { get; set; }
        public DateTime DateTime { get; set; }
        public string FiscalSign { get; set; }
    }
}
