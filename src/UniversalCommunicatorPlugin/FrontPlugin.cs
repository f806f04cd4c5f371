/*
 * The host constructs this entry point, which registers the plug-in's services in a container and
 * publishes it through ServiceProvider.Container. It then opens a file log in the configs folder
 * and starts the three handlers, all tied to one CompositeDisposable that Dispose releases.
 */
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

namespace UniversalCommunicatorPlugin;

public class FrontPlugin : IFrontPlugin
{
    private readonly CompositeDisposable _disposables = new();

    public FrontPlugin()
    {
        var kernel = new StandardKernel();
        // One loaded instance backs BellissimoConfig, UniversalCommunicatorClient and the
        // configuration window.
        kernel.Bind<UniversalCommutatorConfig>().ToConstant(UniversalCommunicatorConfigHelper.Load());
        kernel.Bind<IAppCache>().ToConstant(new CachingService());
        kernel.Bind<IBellissimoConfig>().To<BellissimoConfig>();
        kernel.Bind<IMenuItemsClient>().To<BellissimoClient>();
        kernel.Bind<IOrganizationClient>().To<BellissimoClient>();
        kernel.Bind<IUniversalCommunicatorClient>().To<UniversalCommunicatorClient>();
        kernel.Bind<IOrderConverter>().To<OrderConverter>();
        kernel.Bind<IFiscalDataService>().To<FiscalDataService>();
        // Has to be set before anything resolves through PluginContext.Container, which reads this
        // static.
        ServiceProvider.Container = kernel;

        var logger = new LoggerConfiguration()
            .Enrich.FromLogContext()
            .WriteTo.File(Path.Combine(PluginContext.IntegrationService.GetConfigsDirectoryPath(), "UniversalCommunicatorPlugin.log"))
            .CreateLogger();
        // Disposing the plug-in thereby also flushes and closes the log file.
        logger.DisposeWith(_disposables);
        new CafeSessionHandler(_disposables, logger);
        new ConfigurationButtonHandler(_disposables, logger);
        new ManualSendSaleChequeHandler(_disposables, logger);
    }

    public void Dispose() => _disposables.Dispose();
}
