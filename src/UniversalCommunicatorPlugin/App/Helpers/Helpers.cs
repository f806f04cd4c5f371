/*
 * Bellissimo settings read live from the shared config, rounding and VAT arithmetic, a check of
 * the current time against Bellissimo's weekday windows, and a per-order JSON file in the host's
 * configs folder that holds the fiscal reply.
 */
using Clients.Bellissimo.Interfaces;
using Clients.Bellissimo.Models;
using Newtonsoft.Json;
using Resto.Front.Api.Data.Orders;
using System;
using System.Collections.Generic;
using System.IO;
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

    /// <summary>
    /// Read on each access, so values saved from the configuration window apply at once.
    /// </summary>
    public string Address => _config.BellissimoAddress;
    public string TerminalId => _config.TerminalId;
}

internal static class DecimalExtensions
{
    /// <summary>
    /// Half away from zero: 2.5 gives 3, -2.5 gives -3; the nullable overload treats null as 0.
    /// </summary>
    public static long TryToUInt32Parse(this decimal value) => (long)Math.Round(value, MidpointRounding.AwayFromZero);

    public static long TryToUInt32Parse(this decimal? value) => (value ?? 0).TryToUInt32Parse();

    /// <summary>
    /// VAT inside a gross price: 6000000 at 12 gives 72000000/112 = 642857.14; the product is taken
    /// in long first.
    /// </summary>
    public static decimal GetVatSumm(this long price, long vatPercent) => price * vatPercent / (100m + vatPercent);
}

internal static class BellissimoAcceptFiscalDayHelper
{
    /// <summary>
    /// Bounds are inclusive at both ends; an empty list gives false.
    /// </summary>
    public static bool AcceptFiscalChequeToday(IEnumerable<FiscalTimeDto> times) => times.Any(q => q.Day == DateTime.Now.DayOfWeek && q.From <= DateTime.Now.TimeOfDay && DateTime.Now.TimeOfDay <= q.To);
}

internal interface IFiscalDataService
{
    SaleResponse Get(Guid orderId);
    void Save(Guid orderId, SaleResponse fiscalData);
}

internal class FiscalDataService : IFiscalDataService
{
    public SaleResponse Get(Guid orderId) => File.Exists(GetPath(orderId)) ? JsonConvert.DeserializeObject<SaleResponse>(File.ReadAllText(GetPath(orderId))) : null;

    public void Save(Guid orderId, SaleResponse fiscalData) => File.WriteAllText(GetPath(orderId), JsonConvert.SerializeObject(fiscalData));

    private static string GetPath(Guid orderId) => Path.Combine(PluginContext.IntegrationService.GetConfigsDirectoryPath(), $"fiscal_{orderId}.json");
}
