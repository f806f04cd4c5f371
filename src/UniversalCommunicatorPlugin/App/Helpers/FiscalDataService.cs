using Newtonsoft.Json;
using System;
using System.IO;
using UniversalCommunicatorClientLibrary.Models;

namespace UniversalCommunicatorPlugin.App.Helpers
{
    internal interface IFiscalDataService
    {
        SaleResponse Get(Guid orderId);
        void Save(Guid orderId, SaleResponse fiscalData);
    }

    internal class FiscalDataService : IFiscalDataService
    {
        public SaleResponse Get(Guid orderId)
        {
            var path = GetPath(orderId);
            return File.Exists(path) ? JsonConvert.DeserializeObject<SaleResponse>(File.ReadAllText(path)) : null;
        }

        public void Save(Guid orderId, SaleResponse fiscalData) => File.WriteAllText(GetPath(orderId), JsonConvert.SerializeObject(fiscalData));

        private static string GetPath(Guid orderId)
        {
            var directory = Directory.CreateDirectory(Path.Combine(PluginContext.IntegrationService.GetConfigsDirectoryPath(), "FiscalData"));
            return Path.Combine(directory.FullName, $"{orderId}.json");
        }
    }
}
