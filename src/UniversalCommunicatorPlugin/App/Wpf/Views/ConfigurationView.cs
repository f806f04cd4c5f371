/*
 * Builds a window of three text boxes for the communicator address, Bellissimo address and
 * terminal id, filled from the container's config. Save writes the boxes into that same config
 * object, persists it with UniversalCommunicatorConfigHelper and closes the window; closing it any
 * other way changes nothing.
 */
using Ninject;
using Resto.Front.Api.UI;
using System.Windows;
using System.Windows.Controls;
using UniversalCommunicatorClientLibrary.Models;
using UniversalCommunicatorPlugin.App.Helpers;

namespace UniversalCommunicatorPlugin.App.Wpf.Views;

internal class ConfigurationView : Window
{
    public static ConfigurationView Generator(IViewManager viewManager)
    {
        var config = PluginContext.Container.Get<UniversalCommutatorConfig>();
        var address = new TextBox { Text = config.Address };
        var bellissimoAddress = new TextBox { Text = config.BellissimoAddress };
        var terminalId = new TextBox { Text = config.TerminalId };
        var save = new Button { Content = "Сохранить" };
        var view = new ConfigurationView
        {
            Title = "Конфигурация Universal Communicator",
            SizeToContent = SizeToContent.WidthAndHeight,
            Content = new StackPanel { Children = { address, bellissimoAddress, terminalId, save } }
        };
        save.Click += (sender, e) =>
        {
            // The config is the container's shared instance, so everything holding it sees the new
            // values immediately.
            config.Address = address.Text;
            config.BellissimoAddress = bellissimoAddress.Text;
            config.TerminalId = terminalId.Text;
            UniversalCommunicatorConfigHelper.Save(config);
            view.Close();
        };
        return view;
    }
}
