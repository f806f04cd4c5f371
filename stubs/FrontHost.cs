// Stand-ins for iikoFront (the host; orders come from JSON files) and, on one HttpListener, the Universal Communicator
// service (it keeps the shift and its receipts) and the Bellissimo EPOS service (its answers are in bellissimo.json).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UniversalCommunicatorClientLibrary.Models;

namespace Stubs;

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
    public List<string> Messages { get; } = new();
    public Dictionary<string, Action<IOrder>> Buttons { get; } = new();
    /// <summary>
    /// Session events fire only when raised by hand, with a null printer and view manager.
    /// </summary>
    public Subject<(IReceiptPrinter, IViewManager)> Opening { get; } = new();
    public Subject<(IReceiptPrinter, IViewManager)> Closing { get; } = new();
    public IObservable<(IReceiptPrinter, IViewManager)> CafeSessionOpening => Opening;
    public IObservable<(IReceiptPrinter, IViewManager)> CafeSessionClosing => Closing;

    public string GetConfigsDirectoryPath() => _configsDirectory;

    /// <summary>
    /// Callbacks here get a null view manager and printer, whereas iikoFront passes live ones;
    /// buttons are only kept in Buttons, keyed by caption.
    /// </summary>
    public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager, IReceiptPrinter)> callback) => AddButton(caption, order => callback((null, null)));

    public IDisposable AddButtonToClosedOrderScreen(string caption, Action<(IOrder, IViewManager, IReceiptPrinter)> callback, string iconGeometry) => AddButton(caption, order => callback((order, null, null)));

    private IDisposable AddButton(string caption, Action<IOrder> callback)
    {
        Buttons.Add(caption, callback);
        return Disposable.Create(() => Buttons.Remove(caption));
    }

    /// <summary>
    /// Messages only go to Messages and the console, ignoring source and timeout; iikoFront shows
    /// them on screen.
    /// </summary>
    public void AddNotificationMessage(string message, string source, TimeSpan timeout) => Show("notification: " + message);

    public void AddErrorMessage(string message, string source, TimeSpan timeout) => Show("error: " + message);

    private void Show(string line)
    {
        Messages.Add(line);
        Console.WriteLine(line);
    }

    public void Load(string pluginPath) => Plugin = (IFrontPlugin)Activator.CreateInstance(Assembly.LoadFrom(pluginPath).GetExportedTypes().First(typeof(IFrontPlugin).IsAssignableFrom));

    public static Order ReadOrder(string path)
    {
        var json = JObject.Parse(File.ReadAllText(path));
        return json["OrderServiceType"] == null ? json.ToObject<Order>() : json.ToObject<DeliveryOrder>();
    }

    private static void Main(string[] args)
    {
        new Servers();
        var host = new FrontHost(Directory.CreateDirectory("configs").FullName);
        host.Load(args[0]);
        for (string command; (command = Console.ReadLine()) != null;)
        {
            var words = command.Split(new[] { ' ' }, 3);
            try
            {
                if (command == "open" || command == "close")
                {
                    (command == "open" ? host.Opening : host.Closing).OnNext((null, null));
                }
                else
                {
                    host.Buttons[words[0] == "order" ? words[2] : command.Substring(5)](words[0] == "order" ? ReadOrder(words[1]) : null);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("host: " + e.Message);
            }
        }
        host.Plugin.Dispose();
    }
}

public class Order : IOrder
{
    public Guid Id { get; set; }
    public int Number { get; set; }
    public List<OrderLine> Products { get; set; }
    public List<OrderCompound> Compounds { get; set; }
    public List<Payment> Payments { get; set; }
    public IReadOnlyList<IOrderRootItem> Items => Products.Concat<IOrderRootItem>(Compounds).ToList();
    IReadOnlyList<IPaymentItem> IOrder.Payments => Payments;
}

public class DeliveryOrder : Order, IDeliveryOrder, IOrderType
{
    public OrderServiceTypes OrderServiceType { get; set; }
    public IOrderType OrderType => this;
}

public class OrderLine : IOrderProductItem, IProduct
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public decimal Amount { get; set; }
    public decimal Cost { get; set; }
    public decimal ResultSum { get; set; }
    public decimal? TaxPercent { get; set; }
    public List<OrderLine> AssignedModifiers { get; set; } = new();
    public IProduct Product => this;
    IReadOnlyList<IOrderModifierItem> IOrderProductItem.AssignedModifiers => AssignedModifiers;
}

public class OrderCompound : IOrderCompoundItem
{
    public decimal Amount { get; set; }
    public OrderLine PrimaryComponent { get; set; }
    public OrderLine SecondaryComponent { get; set; }
    public List<OrderLine> CommonModifiers { get; set; }
    IOrderCompoundItemComponent IOrderCompoundItem.PrimaryComponent => PrimaryComponent;
    IOrderCompoundItemComponent IOrderCompoundItem.SecondaryComponent => SecondaryComponent;
    IReadOnlyList<IOrderModifierItem> IOrderCompoundItem.CommonModifiers => CommonModifiers;
}

public class Payment : IPaymentItem, IPaymentType
{
    public PaymentTypeKind Kind { get; set; }
    public decimal Sum { get; set; }
    public IPaymentType Type => this;
}

public class Servers
{
    private long _receiptSeq;

    public Servers()
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(UniversalCommutatorConfig.Default.Address);
        listener.Prefixes.Add(UniversalCommutatorConfig.Default.BellissimoAddress);
        listener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                var context = listener.GetContext();
                var (status, answer) = Answer(context.Request, new StreamReader(context.Request.InputStream).ReadToEnd());
                context.Response.StatusCode = status;
                context.Response.Close(Encoding.UTF8.GetBytes(answer), false);
            }
        });
    }

    public List<SaleRequest> Receipts { get; private set; }

    private (int, string) Answer(HttpListenerRequest request, string body)
    {
        switch (request.Url.AbsolutePath)
        {
            case "/menu":
            case "/organization":
                var answer = JObject.Parse(File.ReadAllText("bellissimo.json"))[request.Url.PathAndQuery.Substring(1)];
                return answer == null ? (404, "") : (200, answer.ToString());
            case "/zreport/open" when Receipts != null:
                return (409, "Смена уже открыта");
            case "/zreport/open":
                Receipts = new();
                return (200, "{}");
            case "/zreport/close" when Receipts != null:
                var shift = JsonConvert.SerializeObject(new { ReceiptCount = Receipts.Count, Total = Receipts.Sum(Total) });
                Receipts = null;
                return (200, shift);
            case "/sale" when Receipts != null:
                var sale = JsonConvert.DeserializeObject<SaleRequest>(body);
                if (sale.SaleParams.ReceivedCash + sale.SaleParams.ReceivedCard != Total(sale))
                {
                    return (400, "Оплата не равна сумме чека");
                }
                Receipts.Add(sale);
                var response = new SaleResponse { ReceiptSeq = ++_receiptSeq, TerminalId = "UC1", DateTime = DateTime.Now, FiscalSign = body.GetHashCode().ToString("X8") };
                return (200, JsonConvert.SerializeObject(response));
            default:
                return (409, "Смена не открыта");
        }
    }

    private static long Total(SaleRequest sale) => sale.SaleParams.Items.Sum(q => q.Price - q.Discount - q.Other);
}
