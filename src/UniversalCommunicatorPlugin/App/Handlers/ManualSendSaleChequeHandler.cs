/*
 * Adds a button to the closed-order screen that fiscalizes a closed order by hand. On click it
 * looks up saved fiscal data for the order and refuses if there is any. Otherwise it converts the
 * order into a sale request in forced mode, logs that request as JSON, sends it through the client
 * and saves the response under the order id. Any exception along the way is logged and shown to
 * the cashier for two minutes.
 */
using Ninject;
using Resto.Front.Api.UI;
using Serilog;
using System;
using System.Reactive.Disposables;
using UniversalCommunicatorClientLibrary;
using UniversalCommunicatorClientLibrary.Models;
using UniversalCommunicatorPlugin.App.Helpers;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Orders;
using UniversalCommunicatorPlugin.App.Wpf.Views;
using System.Windows;
using Newtonsoft.Json;
using Serilog.Context;
using UniversalCommunicatorPlugin.App.Extensions;

namespace UniversalCommunicatorPlugin.App.Handlers
{
    partial class ManualSendSaleChequeHandler : IDisposable
    {
        private readonly IUniversalCommunicatorClient _client;
        private readonly IFiscalDataService _fiscalDataService;
        private readonly IOrderConverter _orderConverter;
        private readonly ILogger _logger;

        public ManualSendSaleChequeHandler(CompositeDisposable disposables,ILogger logger)
        {
            PluginContext.Operations.AddButtonToClosedOrderScreen("Повтор чека", this.SendFiscalData, "m 392,411.5 c -14.7,-43.6 -29.2,-86.7 -44.2,-131.1 21.6,10.7 42.1,20.8 62.7,31 21.3,-72.8 -33.7,-170.9 -136,-174.7 0,-22.2 0,-44.4 0,-66.6 123.2,-4.4 243.2,124 198.6,272.4 16.2,8.1 32.5,16.2 49.9,24.8 -44.1,14.9 -87.3,29.5 -131,44.2 z M 174,156.3 c 14.7,43.7 29.2,86.8 44.1,131.1 -21.6,-10.7 -42.2,-20.9 -62.8,-31.1 -21.4,76.6 37.2,172 136.2,174.8 0,22.2 0,44.4 0,66.7 C 166.3,501.4 48.3,372.2 92.7,225.2 76.5,217.1 60.1,209 42.8,200.4 87,185.6 130.1,171 174,156.3 Z").DisposeWith(disposables);
            _client = PluginContext.Container.Get<IUniversalCommunicatorClient>();
            _orderConverter = PluginContext.Container.Get<IOrderConverter>();
            _fiscalDataService = PluginContext.Container.Get<IFiscalDataService>();

            _logger = logger;

        }

        private void SendFiscalData((IOrder, IViewManager, IReceiptPrinter) obj)
        {
            var order = obj.Item1;
            try
            {
                // A non-null record means a receipt was already issued for this order; returning
                // here prevents a second sale receipt for it.
                var fiscalData = _fiscalDataService.Get(order.Id);
                if (fiscalData != null)
                {
                    PluginContext.Operations.AddErrorMessage($"Заказ №{order.Number} уже фискализирован, чек №{fiscalData.ReceiptSeq}", TimeSpan.FromSeconds(30));
                    return;
                }

                // Passing true turns on the converter's fiscal-time check for orders paid only in
                // cash. Converter exceptions, such as a missing organization or payments not
                // covering the total, fall to the catch below and nothing is saved.
                var request = _orderConverter.GetSaleRequest(ref order, true);
                // The order number is pushed as a log property only around this call, so the JSON
                // request entry is tagged with it.
                using (LogContext.PushProperty("Order", order.Number))
                {
                    _logger.Information("Отправка чека {Request}", JsonConvert.SerializeObject(request));
                }
                var response = _client.Sale(request);
                // Saving happens only after Sale returns. If Sale throws, nothing is stored and
                // the button can be pressed again for the same order.
                _fiscalDataService.Save(order.Id, response);
                PluginContext.Operations.AddNotificationMessage($"Заказ №{order.Number} фискализирован, чек №{response.ReceiptSeq}", TimeSpan.FromSeconds(30));
            }
            catch (Exception e)
            {
                _logger.Error(e, e.Message);
                PluginContext.Operations.AddErrorMessage($"Не удалось фискализировать заказ №{order.Number}: {e.Message}", TimeSpan.FromMinutes(2));
            }
        }

        public void Dispose()
        {
        }

    }
}
