// Stand-in for iikoFront's plug-in API (Resto.Front.Api): the members that the plug-in uses.
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.UI;
using System;
using System.Collections.Generic;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        /// <summary>
        /// Writable fields here, set by FrontHost; in iikoFront the host fills them and plug-ins
        /// can only read them.
        /// </summary>
        public static IOperationService Operations;
        public static INotificationService Notifications;
        public static IIntegrationService Integration;
    }

    public interface IOperationService
    {
        IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager, IReceiptPrinter)> callback);
        IDisposable AddButtonToClosedOrderScreen(string caption, Action<(IOrder, IViewManager, IReceiptPrinter)> callback, string iconGeometry);
        void AddNotificationMessage(string message, string source, TimeSpan timeout);
        void AddErrorMessage(string message, string source, TimeSpan timeout);
    }

    public interface INotificationService
    {
        IObservable<(IReceiptPrinter, IViewManager)> CafeSessionOpening { get; }
        IObservable<(IReceiptPrinter, IViewManager)> CafeSessionClosing { get; }
    }

    public interface IIntegrationService
    {
        string GetConfigsDirectoryPath();
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
    }

    public interface IReceiptPrinter
    {
    }
}

namespace Resto.Front.Api.Data.Orders
{
    public interface IOrder
    {
        Guid Id { get; }
        int Number { get; }
        IReadOnlyList<IOrderRootItem> Items { get; }
        IReadOnlyList<IPaymentItem> Payments { get; }
    }

    public interface IDeliveryOrder : IOrder
    {
        IOrderType OrderType { get; }
    }

    public interface IOrderType
    {
        OrderServiceTypes OrderServiceType { get; }
    }

    public interface IOrderRootItem
    {
    }

    public interface IOrderCompoundItemComponent
    {
        IProduct Product { get; }
        decimal Cost { get; }
        decimal ResultSum { get; }
        decimal? TaxPercent { get; }
    }

    public interface IOrderModifierItem : IOrderCompoundItemComponent
    {
        decimal Amount { get; }
    }

    public interface IOrderProductItem : IOrderRootItem, IOrderModifierItem
    {
        IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; }
    }

    public interface IOrderCompoundItem : IOrderRootItem
    {
        decimal Amount { get; }
        IOrderCompoundItemComponent PrimaryComponent { get; }
        IOrderCompoundItemComponent SecondaryComponent { get; }
        IReadOnlyList<IOrderModifierItem> CommonModifiers { get; }
    }

    public interface IProduct
    {
        Guid Id { get; }
        string Name { get; }
    }
}

namespace Resto.Front.Api.Data.Payments
{
    public interface IPaymentItem
    {
        IPaymentType Type { get; }
        decimal Sum { get; }
    }

    public interface IPaymentType
    {
        PaymentTypeKind Kind { get; }
    }

    public enum PaymentTypeKind
    {
        Cash,
        Card
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public enum OrderServiceTypes
    {
        DeliveryByCourier,
        DeliveryPickUp
    }
}
