// Stand-in for the Universal Communicator service, the fiscal module's server: it keeps the shift and its receipts.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using UniversalCommunicatorClientLibrary.Models;

namespace Stubs
{
    public class UniversalCommunicatorServer : StubServer
    {
        private const string TerminalId = "UC0000000001";
        private bool _shiftOpen;
        private long _receiptSeq;

        public List<SaleRequest> Receipts { get; } = new List<SaleRequest>();

        public UniversalCommunicatorServer() : base(UniversalCommutatorConfig.Default.Address)
        {
        }

        protected override (int status, string answer) Answer(HttpListenerRequest request, string body)
        {
            switch (request.Url.AbsolutePath)
            {
                case "/zreport/open" when _shiftOpen:
                    return (409, "Смена уже открыта");
                case "/zreport/open":
                    _shiftOpen = true;
                    Receipts.Clear();
                    return (200, "{}");
                case "/zreport/close" when !_shiftOpen:
                case "/sale" when !_shiftOpen:
                    return (409, "Смена не открыта");
                case "/zreport/close":
                    _shiftOpen = false;
                    return (200, JsonConvert.SerializeObject(new { ReceiptCount = Receipts.Count, Total = Receipts.Sum(Total) }));
                case "/sale":
                    var sale = JsonConvert.DeserializeObject<SaleRequest>(body);
                    if (sale.SaleParams.ReceivedCash + sale.SaleParams.ReceivedCard != Total(sale))
                    {
                        return (400, "Сумма оплат не равна сумме чека");
                    }
                    Receipts.Add(sale);
                    _receiptSeq++;
                    var sign = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(_receiptSeq + body));
                    var response = new SaleResponse { ReceiptSeq = _receiptSeq, TerminalId = TerminalId, DateTime = DateTime.Now, FiscalSign = BitConverter.ToString(sign, 0, 6).Replace("-", "") };
                    return (200, JsonConvert.SerializeObject(response));
                default:
                    return (404, "Неизвестный запрос");
            }
        }

        private static long Total(SaleRequest sale) => sale.SaleParams.Items.Sum(q => q.Price - q.Discount - q.Other);
    }
}
