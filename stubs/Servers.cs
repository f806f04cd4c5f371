// Stand-in for the two servers that the plug-in calls, one HttpListener on both addresses: the Universal Communicator
// service (the fiscal module's server: it keeps the shift and its receipts) and the Bellissimo EPOS service (it answers from bellissimo.json).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UniversalCommunicatorClientLibrary.Models;

namespace Stubs
{
    public class Servers
    {
        private bool _shiftOpen;
        private long _receiptSeq;

        public Servers()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(UniversalCommutatorConfig.Default.Address);
            listener.Prefixes.Add(UniversalCommutatorConfig.Default.BellissimoAddress);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    var (status, answer) = Answer(context.Request, new StreamReader(context.Request.InputStream).ReadToEnd());
                    context.Response.StatusCode = status;
                    context.Response.Close(Encoding.UTF8.GetBytes(answer), false);
                }
            }) { IsBackground = true }.Start();
        }

        public List<SaleRequest> Receipts { get; } = new();

        private (int, string) Answer(HttpListenerRequest request, string body)
        {
            switch (request.Url.AbsolutePath)
            {
                case "/menu":
                case "/organization":
                    var data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bellissimo.json")));
                    var answer = request.QueryString["terminalId"] == null ? data["menu"] : data["organizations"][request.QueryString["terminalId"]];
                    return answer == null ? (404, "Терминал не найден") : (200, answer.ToString());
                case "/zreport/open" when _shiftOpen:
                    return (409, "Смена уже открыта");
                case "/zreport/open":
                    _shiftOpen = true;
                    Receipts.Clear();
                    return (200, "{}");
                case "/zreport/close" when _shiftOpen:
                    _shiftOpen = false;
                    return (200, JsonConvert.SerializeObject(new { ReceiptCount = Receipts.Count, Total = Receipts.Sum(Total) }));
                case "/sale" when _shiftOpen:
                    var sale = JsonConvert.DeserializeObject<SaleRequest>(body);
                    if (sale.SaleParams.ReceivedCash + sale.SaleParams.ReceivedCard != Total(sale))
                    {
                        return (400, "Оплата не равна сумме чека");
                    }
                    Receipts.Add(sale);
                    var response = new SaleResponse { ReceiptSeq = ++_receiptSeq, TerminalId = "UC1", DateTime = DateTime.Now, FiscalSign = (_receiptSeq + body).GetHashCode().ToString("X8") };
                    return (200, JsonConvert.SerializeObject(response));
                default:
                    return (409, "Смена не открыта");
            }
        }

        private static long Total(SaleRequest sale) => sale.SaleParams.Items.Sum(q => q.Price - q.Discount - q.Other);
    }
}
