/*
 * Picks the byte store: a NativeByteStore is built and put through a round-trip self-test. If the
 * test fails or construction throws, the store is disposed and a ByteBuffer2 is returned instead.
 * Thread abort and interrupt exceptions are not caught.
 */
using System;
using System.Diagnostics.Contracts;
using System.Threading;

internal static class ByteStoreFactory
{
    [Pure]
    public static IBitReader Create()
    {
        return CreateFromNativeStore() ?? new ByteBuffer2();
    }

    [Pure]
    private static IBitReader CreateFromNativeStore()
    {
        NativeByteStore nativeStore = null;
        try
        {
            nativeStore = new NativeByteStore();
            if (!AssertStoreIsValid(nativeStore))
            {
                nativeStore.Dispose();
                return null;
            }

            return nativeStore;
        }
        catch (Exception ex) when (!EHandled(ex))
        {
            nativeStore?.Dispose();
            return null;
        }
    }

    [Pure]
    private static bool EHandled(Exception exception)
    {
        return exception is ThreadAbortException || exception is ThreadInterruptedException;
    }

    /// <summary>
    /// Three known bytes go in through ReadAhead at indexes 0 to 2. Flush must then report 3,
    /// ReadByte must return each byte at its index, and the second of two consecutive Flush calls
    /// must report 0.
    /// </summary>
    [Pure]
    private static bool AssertStoreIsValid(IBitReader store)
    {
        var bytes = new byte[] { 0x00, 0x82, 0xFF };
        for (int i = 0; i < bytes.Length; ++i)
        {
            var b = bytes[i];
            store.ReadAhead(i, ref b);
        }

        if (store.Flush() != bytes.Length)
            return false;

        for (int i = 0; i < bytes.Length; ++i)
        {
            store.ReadByte(i, out var b);
            if (b != bytes[i])
                return false;
        }

        store.Flush();
        if (store.Flush() != 0)
            return false;

        return true;
    }
}
