// Stands in for the HiStudioGames SDK: analytics, printing each event.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HiStudioGames.Analytics
{
    public static class AnalyticsService
    {
        public static void LogEvent(string name, IDictionary<string, object> parameters)
        {
            Console.WriteLine("[Analytics] " + name + " (" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + ")");
        }
    }
}
