// Stand-in for Ninject, which NuGet does not serve here: a small working container with only the members that the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject
{
    public interface IKernel
    {
        BindingToSyntax<T> Bind<T>();
        T Get<T>();
    }

    public class BindingToSyntax<T>
    {
        private readonly StandardKernel _kernel;

        internal BindingToSyntax(StandardKernel kernel)
        {
            _kernel = kernel;
        }

        public void To<TImplementation>() where TImplementation : T => _kernel.Add(typeof(T), () => _kernel.Create(typeof(TImplementation)));

        public void ToConstant(T value) => _kernel.Add(typeof(T), () => value);
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, Lazy<object>> _instances = new Dictionary<Type, Lazy<object>>();

        public BindingToSyntax<T> Bind<T>() => new BindingToSyntax<T>(this);

        public T Get<T>() => (T)Get(typeof(T));

        private object Get(Type type) => _instances[type].Value;

        internal void Add(Type type, Func<object> create) => _instances[type] = new Lazy<object>(create);

        internal object Create(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(q => q.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(q => Get(q.ParameterType)).ToArray());
        }
    }
}
