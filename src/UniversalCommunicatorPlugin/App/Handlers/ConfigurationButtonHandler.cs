/*
 * Adds two buttons to the front-office plugins menu: one opens the configuration dialog and the
 * other refreshes cached Bellissimo organization and menu data. The button registrations go into
 * the disposables passed in, so they last as long as that container; this class's own Dispose does
 * nothing. The cache and both Bellissimo clients are resolved from the plugin container when the
 * handler is built.
 */
using Clients.Bellissimo.Interfaces;
using LazyCache;
using Ninject;
using Resto.Front.Api.UI;
using Serilog;
using System;
using System.Reactive.Disposables;
using System.Windows;
using UniversalCommunicatorPlugin.App.Extensions;
using UniversalCommunicatorPlugin.App.Wpf.Views;

namespace UniversalCommunicatorPlugin.App.Handlers
{
    internal class ConfigurationButtonHandler : IDisposable
    {
        private readonly ILogger _logger;
        private readonly IAppCache _cache;
        private readonly IMenuItemsClient _menu;
        private readonly IOrganizationClient _organization;

        public ConfigurationButtonHandler(CompositeDisposable disposables,ILogger logger)
        {
            PluginContext.Operations.AddButtonToPluginsMenu("Конфигурация Universal Communicator", this.ShowConfigurationView).DisposeWith(disposables);

            PluginContext.Operations.AddButtonToPluginsMenu("Синхронизация данных Bellissimo EPOS (UC)", this.UpdateBellissimoData).DisposeWith(disposables);
            _logger = logger;
            _cache = PluginContext.Container.Get<IAppCache>();
            _menu = PluginContext.Container.Get<IMenuItemsClient>();
            _organization = PluginContext.Container.Get<IOrganizationClient>();
        }

        /// <summary>
        /// Removes the organization and menu cache entries and calls both clients' getters. Success
        /// shows a 30-second notice. Any exception from those calls is shown to the cashier for two
        /// minutes but is not logged.
        /// </summary>
        private void UpdateBellissimoData((IViewManager, IReceiptPrinter) obj)
        {
            try
            {
                _cache.Remove(nameof(BellissimoCacheKeys.BellissimoOrganization));
                _menu.GetMenuItems();
                _cache.Remove(nameof(BellissimoCacheKeys.BellissimoMenu));
                _organization.GetOrganization();
                PluginContext.Operations.AddNotificationMessage("Данные Bellissimo успешно обновлены", TimeSpan.FromSeconds(30));
            }catch(Exception e)
            {
                PluginContext.Operations.AddErrorMessage($"Данные Bellissimo не удалось обновить: {e.Message}", TimeSpan.FromMinutes(2));
            }
        }

        private void ShowConfigurationView((IViewManager, IReceiptPrinter) arg)
        {
            try
            {
                // Going through the WPF dispatcher runs the dialog on the UI thread whatever
                // thread the menu callback comes in on, and ShowDialog blocks until it closes.
                // Item1 is the view manager handed to the view's Generator, and failures are only
                // logged.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ConfigurationView.Generator(arg.Item1).ShowDialog();
                });
            }
            catch (Exception e)
            {
                _logger.Error(e, e.Message);
            }
        }



        public void Dispose()
        {
        }
    }
}
