using Resto.Front.Api.Data.Orders;
using UniversalCommunicatorClientLibrary.Models;

namespace UniversalCommunicatorPlugin.App.Helpers
{
    internal interface IOrderConverter
    {
        SaleRequest GetSaleRequest(ref IOrder order, bool isForce = false);
    }
}
