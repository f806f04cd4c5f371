using Newtonsoft.Json;
using System;
using System.IO;
using UniversalCommunicatorClientLibrary.Models;

namespace UniversalCommunicatorPlugin.App.Helpers;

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
