using Clients.Bellissimo.Interfaces;
using UniversalCommunicatorClientLibrary.Models;

namespace UniversalCommunicatorPlugin.App.Helpers
{
    internal class BellissimoConfig : IBellissimoConfig
    {
        private readonly UniversalCommutatorConfig _config;

        public BellissimoConfig(UniversalCommutatorConfig config)
        {
            _config = config;
        }

        public string Address => _config.BellissimoAddress;
        public string TerminalId => _config.TerminalId;
    }
}
