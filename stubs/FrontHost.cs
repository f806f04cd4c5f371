// Stand-in for iikoFront, the host program: it loads the plug-in, keeps its buttons and subscriptions,
// prints and keeps every notification and error, and turns commands from standard input into the host's events.
using Newtonsoft.Json.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reflection;

namespace Stubs
{
    public class FrontHost : IOperationService, INotificationService, IIntegrationService
    {
        private readonly string _configsDirectory;

        public FrontHost(string configsDirectory)
        {
            _configsDirectory = configsDirectory;
            PluginContext.Operations = this;
            PluginContext.Notifications = this;
            PluginContext.Integration = this;
        }

        public IFrontPlugin Plugin { get; private set; }
        public List<string> Messages { get; } = new List<string>();
        public Dictionary<string, Action<(IViewManager vm, IReceiptPrinter printer)>> PluginsMenuButtons { get; } = new Dictionary<string, Action<(IViewManager vm, IReceiptPrinter printer)>>();
        public Dictionary<string, Action<(IOrder order, IViewManager vm, IReceiptPrinter printer)>> ClosedOrderScreenButtons { get; } = new Dictionary<string, Action<(IOrder order, IViewManager vm, IReceiptPrinter printer)>>();
        public Subject<(IReceiptPrinter printer, IViewManager vm)> Opening { get; } = new Subject<(IReceiptPrinter printer, IViewManager vm)>();
        public Subject<(IReceiptPrinter printer, IViewManager vm)> Closing { get; } = new Subject<(IReceiptPrinter printer, IViewManager vm)>();
        public IObservable<(IReceiptPrinter printer, IViewManager vm)> CafeSessionOpening => Opening;
        public IObservable<(IReceiptPrinter printer, IViewManager vm)> CafeSessionClosing => Closing;

        public string GetConfigsDirectoryPath() => _configsDirectory;

        public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback) => AddButton(PluginsMenuButtons, caption, callback);

        public IDisposable AddButtonToClosedOrderScreen(string caption, Action<(IOrder order, IViewManager vm, IReceiptPrinter printer)> callback, string iconGeometry) => AddButton(ClosedOrderScreenButtons, caption, callback);

        private static IDisposable AddButton<T>(Dictionary<string, T> buttons, string caption, T callback)
        {
            buttons.Add(caption, callback);
            return Disposable.Create(() => buttons.Remove(caption));
        }

        public void AddNotificationMessage(string message, string source, TimeSpan timeout) => Show($"notification: {message}");

        public void AddErrorMessage(string message, string source, TimeSpan timeout) => Show($"error: {message}");

        private void Show(string line)
        {
            Messages.Add(line);
            Console.WriteLine(line);
        }

        public void Load(string pluginPath)
        {
            Type[] types;
            try
            {
                types = Assembly.LoadFrom(pluginPath).GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types;
            }
            Plugin = (IFrontPlugin)Activator.CreateInstance(types.First(q => typeof(IFrontPlugin).IsAssignableFrom(q)));
        }

        public void Run(string command)
        {
            var words = command.Split(new[] { ' ' }, 3);
            switch (words[0])
            {
                case "open":
                    Opening.OnNext((null, null));
                    break;
                case "close":
                    Closing.OnNext((null, null));
                    break;
                case "menu":
                    PluginsMenuButtons[command.Substring(5)]((null, null));
                    break;
                case "order":
                    ClosedOrderScreenButtons[words[2]]((ReadOrder(words[1]), null, null));
                    break;
                default:
                    throw new ArgumentException($"unknown command: {command}");
            }
        }

        public static Order ReadOrder(string path)
        {
            var json = JObject.Parse(File.ReadAllText(path));
            return json[nameof(DeliveryOrder.OrderServiceType)] == null ? json.ToObject<Order>() : json.ToObject<DeliveryOrder>();
        }

        public static UniversalCommunicatorServer StartServers()
        {
            new BellissimoServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bellissimo.json")).Start();
            var fiscalService = new UniversalCommunicatorServer();
            fiscalService.Start();
            return fiscalService;
        }

        private static void Main(string[] args)
        {
            StartServers();
            var host = new FrontHost(Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "configs")).FullName);
            host.Load(args[0]);
            Console.WriteLine($"loaded {host.Plugin.GetType().FullName}");
            string command;
            while ((command = Console.ReadLine()) != null)
            {
                try
                {
                    host.Run(command);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"host: {e.Message}");
                }
            }
            host.Plugin.Dispose();
            Console.WriteLine("unloaded");
        }
    }
}
