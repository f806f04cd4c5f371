/*
 * Global container slot, null until FrontPlugin's constructor sets it.
 */
using Ninject;

namespace Plugin.Extension;

public static class ServiceProvider
{
    public static IKernel Container { get; set; }
}
