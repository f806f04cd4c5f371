// Stand-in for Ninject (not served here): a small working container with the members that the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject;

public interface IKernel
{
    BindingToSyntax<T> Bind<T>();
    T Get<T>();
}

public class BindingToSyntax<T>
{
    private readonly StandardKernel _kernel;

    internal BindingToSyntax(StandardKernel kernel) => _kernel = kernel;

    /// <summary>
    /// Cached per type here, so every Get shares one object; Ninject's To makes a new one per
    /// request.
    /// </summary>
    public void To<TImplementation>() where TImplementation : T => ToMethod(() =>
    {
        var constructor = typeof(TImplementation).GetConstructors().Single();
        return constructor.Invoke(constructor.GetParameters().Select(q => _kernel.Instances[q.ParameterType].Value).ToArray());
    });

    public void ToConstant(T value) => ToMethod(() => value);

    private void ToMethod(Func<object> create) => _kernel.Instances[typeof(T)] = new Lazy<object>(create);
}

public class StandardKernel : IKernel
{
    internal Dictionary<Type, Lazy<object>> Instances { get; } = new();

    public BindingToSyntax<T> Bind<T>() => new BindingToSyntax<T>(this);

    public T Get<T>() => (T)Instances[typeof(T)].Value;
}
