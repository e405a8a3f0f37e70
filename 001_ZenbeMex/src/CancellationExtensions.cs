using System;
using System.Threading;

/// <summary>Internal extensions for <see cref="CancellationToken"/></summary>
internal static class CancellationExtensions
{
    // Register on a CancellationToken with the given callback and state; the registration is disposed by the caller
    internal static CancellationTokenRegistration RegisterCallback(this CancellationToken source, Action<object> callback, object state)
    {
        // If the token is already cancelled, the callback runs right away on the calling thread.
        return source.Register(callback, state);
    }
}
