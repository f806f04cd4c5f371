/*
 * Reads the menu and the organization record from the Bellissimo HTTP service as JSON. Each result
 * is kept under its own cache key, so later calls reuse the first result. GetProduct searches that
 * cached menu instead of calling the service.
 */
using Clients.Bellissimo.Interfaces;
using Clients.Bellissimo.Models;
using LazyCache;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Clients.Bellissimo;

public class BellissimoClient : IMenuItemsClient, IOrganizationClient
{
    private readonly IAppCache _cache;
    private readonly IBellissimoConfig _config;

    public BellissimoClient(IAppCache cache, IBellissimoConfig config)
    {
        _cache = cache;
        _config = config;
    }

    public List<ProductDto> GetMenuItems() => _cache.GetOrAdd(nameof(BellissimoCacheKeys.BellissimoMenu), () => Download<List<ProductDto>>("menu"));

    /// <summary>
    /// Gives null when no menu item has the id.
    /// </summary>
    public ProductDto GetProduct(Guid productId) => GetMenuItems().FirstOrDefault(q => q.Id == productId);

    public OrganizationDto GetOrganization() => _cache.GetOrAdd(nameof(BellissimoCacheKeys.BellissimoOrganization), () =>
    {
        try
        {
            return Download<OrganizationDto>($"organization?terminalId={_config.TerminalId}");
        }
        catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
        {
            // A 404 becomes a null organization; other web errors still throw.
            return null;
        }
    });

    private T Download<T>(string path) => JsonConvert.DeserializeObject<T>(new WebClient { BaseAddress = _config.Address, Encoding = Encoding.UTF8 }.DownloadString(path));
}
