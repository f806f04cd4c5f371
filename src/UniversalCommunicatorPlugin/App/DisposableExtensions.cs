using System;
using System.Reactive.Disposables;

namespace UniversalCommunicatorPlugin.App;

internal static class DisposableExtensions
{
    public static T DisposeWith<T>(this T disposable, CompositeDisposable disposables) where T : IDisposable
    {
        disposables.Add(disposable);
        return disposable;
    }
}
