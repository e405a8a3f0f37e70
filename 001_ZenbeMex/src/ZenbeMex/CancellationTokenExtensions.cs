/*
 * Registers a callback and its state object on a token by forwarding to
 * CancellationToken.Register.
 */
using System;
using System.Threading;

namespace ZenbeMex
{
    internal static class CancellationTokenExtensions
    {
        internal static CancellationTokenRegistration RegisterWithState(this CancellationToken token, Action<object> callback, object state)
        {
            return token.Register(callback, state);
        }
    }
}
