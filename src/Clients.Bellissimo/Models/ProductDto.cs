using System;

namespace Clients.Bellissimo.Models
{
    public class ProductDto
    {
        public Guid Id { get; set; }
        public string PackageCode { get; set; }
        public string Ikpu { get; set; }
    }
}
