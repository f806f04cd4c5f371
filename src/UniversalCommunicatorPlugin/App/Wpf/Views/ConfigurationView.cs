using Ninject;
using Resto.Front.Api.UI;
using System.Windows;
using System.Windows.Controls;
using UniversalCommunicatorClientLibrary.Models;
using UniversalCommunicatorPlugin.App.Helpers;

namespace UniversalCommunicatorPlugin.App.Wpf.Views
{
    internal class ConfigurationView : Window
    {
        private readonly StackPanel _panel = new StackPanel { Margin = new Thickness(10) };

        private ConfigurationView(UniversalCommutatorConfig config)
        {
            Title = "Конфигурация Universal Communicator";
            SizeToContent = SizeToContent.WidthAndHeight;
            var address = AddTextBox("Адрес Universal Communicator", config.Address);
            var bellissimoAddress = AddTextBox("Адрес Bellissimo EPOS", config.BellissimoAddress);
            var terminalId = AddTextBox("Терминал", config.TerminalId);
            var save = new Button { Content = "Сохранить" };
            save.Click += (sender, e) =>
            {
                config.Address = address.Text;
                config.BellissimoAddress = bellissimoAddress.Text;
                config.TerminalId = terminalId.Text;
                UniversalCommunicatorConfigHelper.Save(config);
                Close();
            };
            _panel.Children.Add(save);
            Content = _panel;
        }

        public static ConfigurationView Generator(IViewManager viewManager) => new ConfigurationView(PluginContext.Container.Get<UniversalCommutatorConfig>());

        private TextBox AddTextBox(string caption, string text)
        {
            var textBox = new TextBox { Text = text, MinWidth = 300 };
            _panel.Children.Add(new Label { Content = caption });
            _panel.Children.Add(textBox);
            return textBox;
        }
    }
}
