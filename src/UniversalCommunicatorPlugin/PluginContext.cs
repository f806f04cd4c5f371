/*
 * Plug-in-wide shortcuts that read the host's API services and the shared container on every
 * access, so later assignments are seen.
 */
using Ninject;
using Resto.Front.Api;

namespace UniversalCommunicatorPlugin;

internal static class PluginContext
{
    public static IOperationService Operations => Resto.Front.Api.PluginContext.Operations;
    public static INotificationService Notifications => Resto.Front.Api.PluginContext.Notifications;
    public static IIntegrationService IntegrationService => Resto.Front.Api.PluginContext.Integration;
    public static IKernel Container => Plugin.Extension.ServiceProvider.Container;
}
