using Clients.Bellissimo.Models;

namespace Clients.Bellissimo.Interfaces
{
    public interface IOrganizationClient
    {
        OrganizationDto GetOrganization();
    }
}
