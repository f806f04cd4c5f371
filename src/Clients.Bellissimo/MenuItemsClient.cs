using Clients.Bellissimo.Interfaces;
using Clients.Bellissimo.Models;
using LazyCache;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Clients.Bellissimo
{
    public class MenuItemsClient : BellissimoClient, IMenuItemsClient
    {
        public MenuItemsClient(IAppCache cache, IBellissimoConfig config) : base(cache, config)
        {
        }

        public List<ProductDto> GetMenuItems()
        {
            return _cache.GetOrAdd(nameof(BellissimoCacheKeys.BellissimoMenu), () => Download<List<ProductDto>>("menu"));
        }

        public ProductDto GetProduct(Guid productId)
        {
            return GetMenuItems().FirstOrDefault(q => q.Id == productId);
        }
    }
}
