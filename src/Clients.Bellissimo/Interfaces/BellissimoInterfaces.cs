/*
 * Contracts for the menu and organization lookups and for the address and terminal settings they
 * read; BellissimoClient uses the name of each cache-key member as the key.
 */
using Clients.Bellissimo.Models;
using System;
using System.Collections.Generic;

namespace Clients.Bellissimo.Interfaces;

public interface IMenuItemsClient
{
    List<ProductDto> GetMenuItems();
    ProductDto GetProduct(Guid productId);
}

public interface IOrganizationClient
{
    OrganizationDto GetOrganization();
}

public interface IBellissimoConfig
{
    string Address { get; }
    string TerminalId { get; }
}

public enum BellissimoCacheKeys
{
    BellissimoOrganization,
    BellissimoMenu
}
