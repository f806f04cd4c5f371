using Clients.Bellissimo.Interfaces;
using Clients.Bellissimo.Models;
using Resto.Front.Api.Data.Orders;
using System;
using System.Collections.Generic;
using System.Linq;
using UniversalCommunicatorClientLibrary.Models;

namespace UniversalCommunicatorPlugin.App.Helpers;

internal interface IOrderConverter
{
    SaleRequest GetSaleRequest(ref IOrder order, bool isForce = false);
}

internal class BellissimoConfig : IBellissimoConfig
{
    private readonly UniversalCommutatorConfig _config;

    public BellissimoConfig(UniversalCommutatorConfig config) => _config = config;

    public string Address => _config.BellissimoAddress;
    public string TerminalId => _config.TerminalId;
}

internal static class DecimalExtensions
{
    public static long TryToUInt32Parse(this decimal value) => (long)Math.Round(value, MidpointRounding.AwayFromZero);

    public static long TryToUInt32Parse(this decimal? value) => (value ?? 0).TryToUInt32Parse();

    public static decimal GetVatSumm(this long price, long vatPercent) => price * vatPercent / (100m + vatPercent);
}

internal static class BellissimoAcceptFiscalDayHelper
{
    public static bool AcceptFiscalChequeToday(IEnumerable<FiscalTimeDto> times) => times.Any(q => q.Day == DateTime.Now.DayOfWeek && q.From <= DateTime.Now.TimeOfDay && DateTime.Now.TimeOfDay <= q.To);
}
