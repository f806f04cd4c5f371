using Resto.Front.Api;
using System;

namespace UniversalCommunicatorPlugin.App.Extensions
{
    internal static class OperationServiceExtensions
    {
        private const string Source = "UniversalCommunicatorPlugin";

        public static void AddNotificationMessage(this IOperationService operations, string message, TimeSpan timeout)
        {
            operations.AddNotificationMessage(message, Source, timeout);
        }

        public static void AddErrorMessage(this IOperationService operations, string message, TimeSpan timeout)
        {
            operations.AddErrorMessage(message, Source, timeout);
        }
    }
}
