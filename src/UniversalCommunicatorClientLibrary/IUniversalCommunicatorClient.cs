using UniversalCommunicatorClientLibrary.Models;

namespace UniversalCommunicatorClientLibrary
{
    public interface IUniversalCommunicatorClient
    {
        bool OpenZReport();
        bool CloseZReport();
        SaleResponse Sale(SaleRequest request);
    }
}
