namespace UniversalCommunicatorClientLibrary.Models
{
    public class UniversalCommutatorConfig
    {
        public string Address { get; set; }
        public string BellissimoAddress { get; set; }
        public string TerminalId { get; set; }

        public static UniversalCommutatorConfig Default => new()
        {
            Address = "http://localhost:5010/",
            BellissimoAddress = "http://localhost:5011/",
            TerminalId = "1"
        };
    }
}
