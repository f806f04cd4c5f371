/*
 * xUnit tests that load the built plug-in into a FrontHost with a fresh configs folder and drive
 * it through the host's buttons and session subjects. They check the host's messages and the sales
 * recorded by the shared Servers. Orders come from order.json and Bellissimo answers from
 * bellissimo.json in the working folder.
 */
using Ninject;
using Plugin.Extension;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Stubs;
using System;
using System.IO;
using System.Linq;
using UniversalCommunicatorClientLibrary.Models;
using UniversalCommunicatorPlugin.App.Helpers;
using Xunit;

namespace UniversalCommunicatorPlugin.Tests;

public class PluginTests
{
    /// <summary>
    /// Static, so one HttpListener on the fixed default addresses serves all tests, even though
    /// xUnit builds a new class instance for each test.
    /// </summary>
    private static readonly Servers Servers = new();
    private readonly FrontHost _host = new(Directory.CreateDirectory(Guid.NewGuid().ToString()).FullName);

    public PluginTests()
    {
        _host.Load(typeof(FrontPlugin).Assembly.Location);
        // Close then open, so each test is expected to begin with a newly opened, empty shift and
        // no messages.
        _host.Closing.OnNext((null, null));
        _host.Opening.OnNext((null, null));
        _host.Messages.Clear();
    }

    private string Press(Order order, string caption = "Повтор чека")
    {
        _host.Buttons[caption](order);
        return _host.Messages.Last();
    }

    [Fact]
    public void StartAddsAndDisposeRemovesTheHandlers()
    {
        Assert.True(_host.Buttons.Count == 3 && _host.Opening.HasObservers && _host.Closing.HasObservers);
        _host.Plugin.Dispose();
        Assert.False(_host.Buttons.Any() || _host.Opening.HasObservers || _host.Closing.HasObservers);
    }

    [Fact]
    public void CafeSessionClosesAndOpensTheShift()
    {
        // The second open must fail because the server answers 409 while a shift is open.
        _host.Closing.OnNext((null, null));
        _host.Opening.OnNext((null, null));
        _host.Opening.OnNext((null, null));
        Assert.Equal(new[] { "notification: Смена успешно закрыта", "notification: Смена успешно открыта", "error: Произошел сбой при открытии смены" }, _host.Messages);
    }

    [Fact]
    public void SyncFetchesBellissimoData()
    {
        const string sync = "Синхронизация данных Bellissimo EPOS (UC)";
        Assert.Equal("notification: Данные Bellissimo успешно обновлены", Press(null, sync));
        // Port 1 has no listener; because the config object is shared, the change applies without
        // reloading.
        ServiceProvider.Container.Get<UniversalCommutatorConfig>().BellissimoAddress = "http://localhost:1/";
        Assert.StartsWith("error: Данные Bellissimo не удалось", Press(null, sync));
    }

    [Fact]
    public void RepeatChequeFiscalizesOnce()
    {
        var receipt = Press(FrontHost.ReadOrder("order.json")).Split('№').Last();
        Assert.Equal($"error: Заказ №101 уже фискализирован, чек №{receipt}", Press(FrontHost.ReadOrder("order.json")));
        var sale = Servers.Receipts.Single().SaleParams;
        // Per item: Amount Price Discount Vat Barcode ClassCode, then ReceivedCash; non-zero Vat
        // equals GetVatSumm of Price at 12 percent, rounded, so 6000000 gives 642857.
        Assert.Equal("1000 6000000 600000 642857 P1 1,1000 500000 0 0 P2 2,1000 4000000 0 428571 P3 3,1000 4200000 0 450000 P4 4,1000 1000000 0 0 P5 5,5100000",
            string.Join(",", sale.Items.Select(q => $"{q.Amount} {q.Price} {q.Discount} {q.Vat} {q.Barcode} {q.ClassCode}")) + $",{sale.ReceivedCash}");
    }

    [Fact]
    public void RepeatChequeFollowsTheRules()
    {
        var order = FrontHost.ReadOrder("order.json");
        order.Payments.Clear();
        Assert.Contains("ни один из типов оплаты", Press(order));
        order.Payments.Add(new Payment { Kind = PaymentTypeKind.Cash });
        Assert.Contains("Заказ не был фискализирован", Press(new DeliveryOrder { Products = order.Products, Compounds = order.Compounds, Payments = order.Payments, OrderServiceType = OrderServiceTypes.DeliveryPickUp }));
        // The cash payment added above has Sum 0, so coverage fails until 163000 is paid; the
        // first item then carries the new 66000 sum as Price 6600000.
        order.Products[0].ResultSum = 66000;
        Assert.Contains("полностью покрывать", Press(order));
        order.Payments[0].Sum = 163000;
        Assert.StartsWith("notification", Press(order));
        var item = Servers.Receipts[0].SaleParams.Items[0];
        Assert.Equal("6600000 0", $"{item.Price} {item.Discount}");
        order.Id = order.Products[0].Id = Guid.NewGuid();
        Assert.Contains("данные для Пепперони", Press(order));
    }

    [Fact]
    public void ConfigLoadFallsBackToBaseAndDefault()
    {
        var saved = Path.Combine(_host.GetConfigsDirectoryPath(), "universalcommunicator_config.xml");
        var baseConfig = Path.Combine(Path.GetDirectoryName(typeof(FrontPlugin).Assembly.Location), "base.universalcommunicator_config.xml");
        // The next File.ReadAllText shows that Load, with neither file present, is expected to
        // write Default to the saved path.
        File.Delete(saved);
        Assert.Equal(UniversalCommutatorConfig.Default.Address, UniversalCommunicatorConfigHelper.Load().Address);
        File.WriteAllText(baseConfig, File.ReadAllText(saved).Replace(">1<", ">base<"));
        File.Delete(saved);
        Assert.Equal("base", UniversalCommunicatorConfigHelper.Load().TerminalId);
        File.Delete(baseConfig);
        // The base file is gone too, yet base must remain, read from the saved file that the
        // previous Load wrote.
        Assert.Equal("base", UniversalCommunicatorConfigHelper.Load().TerminalId);
    }
}
