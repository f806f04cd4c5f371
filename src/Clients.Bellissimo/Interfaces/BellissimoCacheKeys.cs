namespace Clients.Bellissimo.Interfaces
{
    public enum BellissimoCacheKeys
    {
        BellissimoOrganization,
        BellissimoMenu
    }
}
