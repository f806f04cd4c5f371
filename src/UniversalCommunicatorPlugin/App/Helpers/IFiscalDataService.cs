using System;
using UniversalCommunicatorClientLibrary.Models;

namespace UniversalCommunicatorPlugin.App.Helpers
{
    internal interface IFiscalDataService
    {
        SaleResponse Get(Guid orderId);
        void Save(Guid orderId, SaleResponse fiscalData);
    }
}
