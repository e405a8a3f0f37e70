/*
 * Resolves a reference-type value generically; the parameterless Resolve returns an IDisposable.
 */
using System;

internal interface IResolver
{
    T Resolve<T>(T value) where T : class;

    IDisposable Resolve();
}
