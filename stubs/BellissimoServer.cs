// Stand-in for the Bellissimo EPOS service: answers from its JSON data file, read again on each request.
using Newtonsoft.Json.Linq;
using System.IO;
using System.Net;
using UniversalCommunicatorClientLibrary.Models;

namespace Stubs
{
    public class BellissimoServer : StubServer
    {
        private readonly string _dataPath;

        public BellissimoServer(string dataPath) : base(UniversalCommutatorConfig.Default.BellissimoAddress)
        {
            _dataPath = dataPath;
        }

        protected override (int status, string answer) Answer(HttpListenerRequest request, string body)
        {
            var data = JObject.Parse(File.ReadAllText(_dataPath));
            switch (request.Url.AbsolutePath)
            {
                case "/menu":
                    return (200, data["menu"].ToString());
                case "/organization":
                    var organization = data["organizations"][request.QueryString["terminalId"]];
                    return organization == null ? (404, "Терминал не найден") : (200, organization.ToString());
                default:
                    return (404, "Неизвестный запрос");
            }
        }
    }
}
