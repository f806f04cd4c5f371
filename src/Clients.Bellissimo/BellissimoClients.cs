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

public abstract class BellissimoClient
{
    protected readonly IAppCache _cache;
    protected readonly IBellissimoConfig _config;

    protected BellissimoClient(IAppCache cache, IBellissimoConfig config)
    {
        _cache = cache;
        _config = config;
    }

    protected T Download<T>(string path) => JsonConvert.DeserializeObject<T>(new WebClient { BaseAddress = _config.Address, Encoding = Encoding.UTF8 }.DownloadString(path));
}

public class MenuItemsClient : BellissimoClient, IMenuItemsClient
{
    public MenuItemsClient(IAppCache cache, IBellissimoConfig config) : base(cache, config)
    {
    }

    public List<ProductDto> GetMenuItems() => _cache.GetOrAdd(nameof(BellissimoCacheKeys.BellissimoMenu), () => Download<List<ProductDto>>("menu"));

    public ProductDto GetProduct(Guid productId) => GetMenuItems().FirstOrDefault(q => q.Id == productId);
}

public class OrganizationClient : BellissimoClient, IOrganizationClient
{
    public OrganizationClient(IAppCache cache, IBellissimoConfig config) : base(cache, config)
    {
    }

    public OrganizationDto GetOrganization() => _cache.GetOrAdd(nameof(BellissimoCacheKeys.BellissimoOrganization), () =>
    {
        try
        {
            return Download<OrganizationDto>($"organization?terminalId={_config.TerminalId}");
        }
        catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
        {
            return null;
        }
    });
}
