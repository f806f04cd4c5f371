/*
 * Adds a disposable to a CompositeDisposable so it is disposed with the whole group.
 */
using System;
using System.Reactive.Disposables;

namespace UniversalCommunicatorPlugin.App;

internal static class DisposableExtensions
{
    public static void DisposeWith(this IDisposable disposable, CompositeDisposable disposables) => disposables.Add(disposable);
}
