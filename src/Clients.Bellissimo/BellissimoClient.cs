using Clients.Bellissimo.Interfaces;
using LazyCache;
using Newtonsoft.Json;
using System.Net;
using System.Text;

namespace Clients.Bellissimo
{
    public abstract class BellissimoClient
    {
        protected readonly IAppCache _cache;
        protected readonly IBellissimoConfig _config;

        protected BellissimoClient(IAppCache cache, IBellissimoConfig config)
        {
            _cache = cache;
            _config = config;
        }

        protected T Download<T>(string path)
        {
            using (var client = new WebClient { BaseAddress = _config.Address, Encoding = Encoding.UTF8 })
            {
                return JsonConvert.DeserializeObject<T>(client.DownloadString(path));
            }
        }
    }
}
