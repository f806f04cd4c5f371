using Clients.Bellissimo.Interfaces;
using Clients.Bellissimo.Models;
using LazyCache;
using System;
using System.Net;

namespace Clients.Bellissimo
{
    public class OrganizationClient : BellissimoClient, IOrganizationClient
    {
        public OrganizationClient(IAppCache cache, IBellissimoConfig config) : base(cache, config)
        {
        }

        public OrganizationDto GetOrganization()
        {
            return _cache.GetOrAdd(nameof(BellissimoCacheKeys.BellissimoOrganization), () =>
            {
                try
                {
                    return Download<OrganizationDto>($"organization?terminalId={Uri.EscapeDataString(_config.TerminalId)}");
                }
                catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }
            });
        }
    }
}
