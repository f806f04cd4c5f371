/*
 * Field-only shapes of the Bellissimo JSON replies that Newtonsoft fills: menu products, and an
 * organization with three lists of weekday time windows, one per service kind.
 */
using System;
using System.Collections.Generic;

namespace Clients.Bellissimo.Models;

public class ProductDto
{
    public Guid Id;
    public string PackageCode;
    public string Ikpu;
}

public class OrganizationDto
{
    public string Inn;
    public string Name;
    public string Address;
    public List<FiscalTimeDto> DineInFiscalTimes;
    public List<FiscalTimeDto> DeliveryFiscalTimes;
    public List<FiscalTimeDto> PickUpFiscalTimes;
}

public class FiscalTimeDto
{
    public DayOfWeek Day;
    public TimeSpan From;
    public TimeSpan To;
}
