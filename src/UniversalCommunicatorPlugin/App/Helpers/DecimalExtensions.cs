using System;

namespace UniversalCommunicatorPlugin.App.Helpers
{
    internal static class DecimalExtensions
    {
        public static long TryToUInt32Parse(this decimal value)
        {
            return (long)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        public static long TryToUInt32Parse(this decimal? value)
        {
            return (value ?? 0).TryToUInt32Parse();
        }

        public static decimal GetVatSumm(this long price, long vatPercent)
        {
            return price * vatPercent / (100m + vatPercent);
        }
    }
}
