/*
 * Argument and disposal guards that throw from separate [DoesNotReturn] helpers. Through their
 * attributes, nullable flow analysis treats d's argument as non-null after d returns, and the
 * condition passed to c or t as false after either returns.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZenbeMex
{
    internal static class AFs
    {
        public static void d([NotNull] object d, string v)
        {
            if (d == null)
                ThrowArgumentNull(v);
        }

        [DoesNotReturn]
        private static void ThrowArgumentNull(string d)
        {
            throw new ArgumentNullException(d);
        }

        public static void c([DoesNotReturnIf(true)] bool d, object v)
        {
            if (d)
                ThrowObjectDisposed(v);
        }

        public static void t([DoesNotReturnIf(true)] bool d, Type v)
        {
            if (d)
                ThrowTypeDisposed(v);
        }

        [DoesNotReturn]
        private static void ThrowObjectDisposed(object d)
        {
            // The exception carries the full name of v's runtime type, or null when v is null.
            throw new ObjectDisposedException(d?.GetType().FullName);
        }

        [DoesNotReturn]
        private static void ThrowTypeDisposed(Type d)
        {
            throw new ObjectDisposedException(d?.FullName);
        }
    }
}
