using System;
using System.Collections.Generic;

namespace UniversalCommunicatorClientLibrary.Models
{
    public class SaleRequest
    {
        public string CompanyInn { get; set; }
        public string CompanyName { get; set; }
        public string CompanyAddress { get; set; }
        public SaleParams SaleParams { get; set; }
    }

    public class SaleParams
    {
        public List<SaleItem> Items { get; set; }
        public long ReceivedCash { get; set; }
        public long ReceivedCard { get; set; }
    }

    public class SaleItem
    {
        public string Name { get; set; }
        public string Barcode { get; set; }
        public string ClassCode { get; set; }
        public long Amount { get; set; }
        public long Price { get; set; }
        public long Discount { get; set; }
        public long Other { get; set; }
        public long Vat { get; set; }
        public long VatPercent { get; set; }
    }

    public class SaleResponse
    {
        public long ReceiptSeq { get; set; }
        public string TerminalId { get; set; }
        public DateTime DateTime { get; set; }
        public string FiscalSign { get; set; }
    }
}
