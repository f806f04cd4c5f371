// The host's plain order classes, so that the host stand-in reads a closed order from a JSON file.
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stubs
{
    public class Order : IOrder
    {
        public Guid Id { get; set; }
        public int Number { get; set; }
        public List<OrderLine> Products { get; set; } = new List<OrderLine>();
        public List<OrderCompound> Compounds { get; set; } = new List<OrderCompound>();
        public List<Payment> Payments { get; set; } = new List<Payment>();
        public IReadOnlyList<IOrderRootItem> Items => Products.Concat<IOrderRootItem>(Compounds).ToList();
        IReadOnlyList<IPaymentItem> IOrder.Payments => Payments;
    }

    public class DeliveryOrder : Order, IDeliveryOrder, IOrderType
    {
        public OrderServiceTypes OrderServiceType { get; set; }
        public IOrderType OrderType => this;
    }

    public class OrderLine : IOrderProductItem, IOrderModifierItem, IOrderCompoundItemComponent, IProduct
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public decimal Amount { get; set; }
        public decimal Cost { get; set; }
        public decimal ResultSum { get; set; }
        public decimal? TaxPercent { get; set; }
        public List<OrderLine> AssignedModifiers { get; set; } = new List<OrderLine>();
        public IProduct Product => this;
        IReadOnlyList<IOrderModifierItem> IOrderProductItem.AssignedModifiers => AssignedModifiers;
    }

    public class OrderCompound : IOrderCompoundItem
    {
        public decimal Amount { get; set; }
        public OrderLine PrimaryComponent { get; set; }
        public OrderLine SecondaryComponent { get; set; }
        public List<OrderLine> CommonModifiers { get; set; } = new List<OrderLine>();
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
}
