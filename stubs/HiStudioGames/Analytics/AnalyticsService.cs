// Stands in for the HiStudioGames SDK: analytics, printing each event.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HiStudioGames.Analytics
{
    public static class AnalyticsService
    {
        public static void LogEvent(string name, IDictionary<string, object> parameters = null)
        {
            string args = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("[Analytics] " + name + (args.Length > 0 ? " (" + args + ")" : string.Empty));
        }
    }
}
