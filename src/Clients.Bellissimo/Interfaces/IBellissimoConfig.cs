namespace Clients.Bellissimo.Interfaces
{
    public interface IBellissimoConfig
    {
        string Address { get; }
        string TerminalId { get; }
    }
}
