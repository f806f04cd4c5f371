/*
 * Builds a fiscal SaleRequest from a front-office order using Bellissimo organization and menu
 * data. GetSaleRequest takes the company details from the organization and expands each order item
 * into sale lines through the GetSaleItem overloads. It then adds card and cash totals and
 * requires that the payments equal the lines' net total. Money becomes hundredths and quantities
 * thousandths via TryToUInt32Parse. A missing organization or product record, an order without
 * payments, or a total mismatch ends the conversion with an exception.
 */
using Clients.Bellissimo.Interfaces;
using Clients.Bellissimo.Models;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using System;
using System.Collections.Generic;
using System.Linq;
using UniversalCommunicatorClientLibrary.Models;

namespace UniversalCommunicatorPlugin.App.Helpers
{
    class OrderConverter : IOrderConverter
    {
        private readonly IMenuItemsClient _menu;
        private readonly IOrganizationClient _organization;
        private readonly IBellissimoConfig _bellissimoConfig;
        public OrderConverter(IMenuItemsClient menu, IOrganizationClient organization, IBellissimoConfig bellissimoConfig)
        {
            _menu = menu;
            _organization = organization;
            _bellissimoConfig = bellissimoConfig;
        }
        public SaleRequest GetSaleRequest(ref IOrder order, bool isForce = false)
        {
            // The organization is fetched on every conversion; a null result stops it, with the
            // configured terminal id in the message.
            var organization = _organization.GetOrganization()
                ?? throw new ArgumentNullException("Организация", $"Для теминала {_bellissimoConfig.TerminalId} не удалось получить данные по организации из сервиса Беллисимо");

            if (order.Payments.Count == 0)
            {
                throw new ArgumentNullException("Тип оплаты", "К заказу не был добавлен ни один из типов оплаты");
            }

            // Only in forced mode, and only when every payment is cash (cash count equals payment
            // count), must the order pass the fiscal time window for its order type. Any card or
            // other payment skips the check.
            if (isForce)
            {
                var deniedPaymentsCount = order.Payments.Count(q => q.Type.Kind == PaymentTypeKind.Cash);
                if (deniedPaymentsCount == order.Payments.Count)
                {
                    if (!CheckAvailableTime(ref order, ref organization))
                        throw new ArgumentException("Заказ не был фискализирован", "TimeException");
                }
            }

            var result = new SaleRequest() { CompanyInn = organization.Inn, CompanyName = organization.Name, CompanyAddress = organization.Address, SaleParams = new SaleParams() };
            result.SaleParams.Items = new List<SaleItem>();

            foreach (var rootItem in order.Items)
            {
                result.SaleParams.Items.AddRange(GetSaleItem(in rootItem));
            }

            // Sums are multiplied by 100, so 12.5 paid by card becomes 1250. Payments of any other
            // kind add to neither total.
            result.SaleParams.ReceivedCard = (order.Payments.Where(x => x.Type.Kind == PaymentTypeKind.Card).Sum(x => x.Sum) * 100).TryToUInt32Parse();
            result.SaleParams.ReceivedCash = (order.Payments.Where(x => x.Type.Kind == PaymentTypeKind.Cash).Sum(x => x.Sum) * 100).TryToUInt32Parse();

            // A line with a discount below zero gets it folded into the price: price 1000 with
            // discount -200 becomes price 1200 and discount 0.
            foreach (var item in result.SaleParams.Items.Where(q => q.Discount < 0))
            {
                item.Price = item.Price - item.Discount;
                item.Discount = 0;
            }

            // Both sides are in hundredths. Lines priced 1500 and 800, with discount 300 and no
            // Other, give 2000, so cash 1000 plus card 1000 passes and any other total throws.
            var paymentSum = result.SaleParams.ReceivedCash + result.SaleParams.ReceivedCard;
            var itemsSum = result.SaleParams.Items.Sum(q => q.Price) - result.SaleParams.Items.Sum(q => q.Discount) - result.SaleParams.Items.Sum(q => q.Other);

            if (paymentSum != itemsSum)
            {
                throw new ArgumentNullException("Чек", "Типы оплат должны полностью покрывать стоимость заказа");
            }

            return result;
        }
        private ProductDto GetProduct(Guid productId)
        {
            return _menu.GetProduct(productId);
        }
        /// <summary>
        /// Amount is scaled by 1000 and prices by 100. For example, 2.5 units at cost 30.00 with
        /// result 27.00 give Amount 2500, Price 3000 and Discount 300. Vat is derived from the full
        /// Price and the VAT percent, before the discount.
        /// </summary>
        private SaleItem GetSaleItem(string name, decimal amount, string barcode, string ikpu, decimal fullPrice, decimal resultPrice, decimal? vatPercent)
        {
            var item = new SaleItem()
            {
                Amount = (amount * 1000).TryToUInt32Parse(),
                Barcode = barcode,
                Name = name,
                Price = (fullPrice * 100).TryToUInt32Parse(),
                VatPercent = vatPercent.TryToUInt32Parse(),
                ClassCode = ikpu,
                Discount = ((fullPrice - resultPrice) * 100).TryToUInt32Parse()
            };
            item.Vat = item.Price.GetVatSumm(item.VatPercent).TryToUInt32Parse();
            return item;
        }

        /// <summary>
        /// A product item yields its own line followed by one line per assigned modifier. A
        /// compound item yields primary and secondary component lines, both carrying the compound
        /// item's Amount, then its common modifiers. Any other item kind yields nothing. Each
        /// product looked up must exist in the Bellissimo menu, otherwise the conversion throws.
        /// </summary>
        private IEnumerable<SaleItem> GetSaleItem(in IOrderRootItem rootItem)
        {
            if (rootItem is IOrderProductItem orderProductItem)
            {
                var result = new List<SaleItem>();

                var menuItem = GetProduct(orderProductItem.Product.Id)
                    ?? throw new ArgumentNullException("Позиция", $"Не удалось получить данные для {orderProductItem.Product.Name} из сервиса Беллисимо");

                result.Add(GetSaleItem(orderProductItem.Product.Name, orderProductItem.Amount, menuItem.PackageCode, menuItem.Ikpu, orderProductItem.Cost, orderProductItem.ResultSum, orderProductItem.TaxPercent));
                if (orderProductItem.AssignedModifiers.Any())
                {
                    // Select is lazy, but AddRange enumerates it at once, so a missing modifier
                    // product throws here, within GetSaleRequest's loop.
                    result.AddRange(orderProductItem.AssignedModifiers.Select(item =>
                    {
                        menuItem = GetProduct(item.Product.Id)
                        ?? throw new ArgumentNullException("Позиция", $"Не удалось получить данные для {item.Product.Name} из сервиса Беллисимо");
                        return GetSaleItem(item.Product.Name, item.Amount, menuItem.PackageCode, menuItem.Ikpu, item.Cost, item.ResultSum, item.TaxPercent);
                    }));
                }
                return result;
            }
            else if (rootItem is IOrderCompoundItem compoundItem)
            {
                var result = new List<SaleItem>();

                if (compoundItem.PrimaryComponent is not null)
                {
                    var primaryComponent = GetProduct(compoundItem.PrimaryComponent.Product.Id)
                    ?? throw new ArgumentNullException("Позиция", $"Не удалось получить данные для {compoundItem.PrimaryComponent.Product.Name} из сервиса Беллисимо");

                    result.Add(GetSaleItem(compoundItem.PrimaryComponent.Product.Name, compoundItem.Amount,primaryComponent.PackageCode, primaryComponent.Ikpu, compoundItem.PrimaryComponent.Cost, compoundItem.PrimaryComponent.ResultSum, compoundItem.PrimaryComponent.TaxPercent));
                }

                if (compoundItem.SecondaryComponent is not null)
                {
                    var secondaryComponent = GetProduct(compoundItem.SecondaryComponent.Product.Id)
                        ?? throw new ArgumentNullException("Позиция", $"Не удалось получить данные для {compoundItem.SecondaryComponent.Product.Name} из сервиса Беллисимо");

                    result.Add(GetSaleItem(compoundItem.SecondaryComponent.Product.Name, compoundItem.Amount, secondaryComponent.PackageCode, secondaryComponent.Ikpu, compoundItem.SecondaryComponent.Cost, compoundItem.SecondaryComponent.ResultSum, compoundItem.SecondaryComponent.TaxPercent));
                }

                if (compoundItem.CommonModifiers.Count > 0)
                {
                    result.AddRange(compoundItem.CommonModifiers.Select(item =>
                    {
                        var menuItem = GetProduct(item.Product.Id) ?? throw new ArgumentNullException("Позиция", $"Не удалось получить данные для {item.Product.Name} из сервиса Беллисимо");
                        return GetSaleItem(item.Product.Name, item.Amount, menuItem.PackageCode, menuItem.Ikpu, item.Cost, item.ResultSum, item.TaxPercent);
                    }));
                }

                return result;
            }
            return Enumerable.Empty<SaleItem>();
        }

        /// <summary>
        /// Pick-up delivery orders use the pick-up fiscal times, other delivery orders use the
        /// delivery times, and all non-delivery orders use the dine-in times. The helper's verdict
        /// on the chosen list is returned unchanged.
        /// </summary>
        private bool CheckAvailableTime(ref IOrder order, ref OrganizationDto organization)
        {
            if (order is IDeliveryOrder deliveryOrder)
            {
                if (deliveryOrder.OrderType.OrderServiceType == Resto.Front.Api.Data.Organization.OrderServiceTypes.DeliveryPickUp)
                {
                    return BellissimoAcceptFiscalDayHelper.AcceptFiscalChequeToday(organization.PickUpFiscalTimes);
                }
                return BellissimoAcceptFiscalDayHelper.AcceptFiscalChequeToday(organization.DeliveryFiscalTimes);
            }
            return BellissimoAcceptFiscalDayHelper.AcceptFiscalChequeToday(organization.DineInFiscalTimes);
        }

    }

}
