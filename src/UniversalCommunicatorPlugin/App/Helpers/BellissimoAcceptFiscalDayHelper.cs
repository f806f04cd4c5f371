using Clients.Bellissimo.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UniversalCommunicatorPlugin.App.Helpers
{
    internal static class BellissimoAcceptFiscalDayHelper
    {
        public static bool AcceptFiscalChequeToday(IEnumerable<FiscalTimeDto> times)
        {
            var now = DateTime.Now;
            return times.Any(q => q.Day == now.DayOfWeek && q.From <= now.TimeOfDay && now.TimeOfDay <= q.To);
        }
    }
}
