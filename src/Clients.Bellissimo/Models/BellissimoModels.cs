using System;
using System.Collections.Generic;

namespace Clients.Bellissimo.Models
{
    public class ProductDto
    {
        public Guid Id { get; set; }
        public string PackageCode { get; set; }
        public string Ikpu { get; set; }
    }

    public class OrganizationDto
    {
        public string Inn { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public List<FiscalTimeDto> DineInFiscalTimes { get; set; }
        public List<FiscalTimeDto> DeliveryFiscalTimes { get; set; }
        public List<FiscalTimeDto> PickUpFiscalTimes { get; set; }
    }

    public class FiscalTimeDto
    {
        public DayOfWeek Day { get; set; }
        public TimeSpan From { get; set; }
        public TimeSpan To { get; set; }
    }
}
