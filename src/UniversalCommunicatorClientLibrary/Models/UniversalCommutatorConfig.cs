/*
 * Base addresses of both services plus the terminal id; Default builds a fresh local-host instance
 * on every read.
 */
namespace UniversalCommunicatorClientLibrary.Models;

public class UniversalCommutatorConfig
{
    public string Address;
    public string BellissimoAddress;
    public string TerminalId;

    public static UniversalCommutatorConfig Default => new()
    {
        Address = "http://localhost:5010/",
        BellissimoAddress = "http://localhost:5011/",
        TerminalId = "1"
    };
}
