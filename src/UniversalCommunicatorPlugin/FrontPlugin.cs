using Clients.Bellissimo;
using Clients.Bellissimo.Interfaces;
using LazyCache;
using Ninject;
using Plugin.Extension;
using Resto.Front.Api;
using Serilog;
using System.IO;
using System.Reactive.Disposables;
using UniversalCommunicatorClientLibrary;
using UniversalCommunicatorClientLibrary.Models;
using UniversalCommunicatorPlugin.App;
using UniversalCommunicatorPlugin.App.Handlers;
using UniversalCommunicatorPlugin.App.Helpers;

namespace UniversalCommunicatorPlugin
{
    public class FrontPlugin : IFrontPlugin
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public FrontPlugin()
        {
            var config = UniversalCommunicatorConfigHelper.Load();
            var logger = new LoggerConfiguration()
                .Enrich.FromLogContext()
                .WriteTo.File(Path.Combine(PluginContext.IntegrationService.GetConfigsDirectoryPath(), "logs", "UniversalCommunicatorPlugin.log"),
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj} {Properties}{NewLine}{Exception}")
                .CreateLogger()
                .DisposeWith(_disposables);

            var kernel = new StandardKernel();
            kernel.Bind<UniversalCommutatorConfig>().ToConstant(config);
            kernel.Bind<IAppCache>().ToConstant(new CachingService());
            kernel.Bind<IBellissimoConfig>().To<BellissimoConfig>();
            kernel.Bind<IMenuItemsClient>().To<MenuItemsClient>();
            kernel.Bind<IOrganizationClient>().To<OrganizationClient>();
            kernel.Bind<IUniversalCommunicatorClient>().To<UniversalCommunicatorClient>();
            kernel.Bind<IOrderConverter>().To<OrderConverter>();
            kernel.Bind<IFiscalDataService>().To<FiscalDataService>();
            ServiceProvider.Container = kernel;

            new CafeSessionHandler(_disposables, logger).DisposeWith(_disposables);
            new ConfigurationButtonHandler(_disposables, logger).DisposeWith(_disposables);
            new ManualSendSaleChequeHandler(_disposables, logger).DisposeWith(_disposables);
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }
    }
}
