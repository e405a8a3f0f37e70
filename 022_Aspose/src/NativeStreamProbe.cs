/*
 * Picks a byte accessor: it tries a SecureByteString and keeps it only if a write, read and clear
 * round trip passes. Otherwise it disposes that instance and returns a new ByteBuffer2.
 */
using System;
using System.Threading;

internal static class NativeStreamProbe
{
    public static IByteAccessor GetOrCreateDefault()
    {
        return CreateResilientlyImpl() ?? new ByteBuffer2();
    }

    private static IByteAccessor CreateResilientlyImpl()
    {
        SecureByteString unmanaged = null;
        try
        {
            unmanaged = new SecureByteString();
            if (!IsValid(unmanaged))
            {
                unmanaged.Dispose();
                return null;
            }

            return unmanaged;
        }
        catch (Exception ex) when (!IsAsyncException(ex))
        {
            // Any exception other than a thread abort or interrupt lands here and is treated like
            // a failed check, which falls back to ByteBuffer2.
            unmanaged?.Dispose();
            return null;
        }
    }

    private static bool IsAsyncException(Exception ex)
    {
        return ex is ThreadAbortException || ex is ThreadInterruptedException;
    }

    private static bool IsValid(IByteAccessor decoder)
    {
        byte[] correctbytes = { 0x00, 0x82, 0xFF };
        for (int i = 0; i < correctbytes.Length; i++)
        {
            byte correctbyte = correctbytes[i];
            decoder.UpdateByte(i, ref correctbyte);
        }
        // Clear must report 3 after the three writes, and its second call below must report 0.
        if (decoder.Clear() != correctbytes.Length)
        {
            return false;
        }

        for (int i = 0; i < correctbytes.Length; ++i)
        {
            byte nextbyte;
            decoder.TryReadByte(i, out nextbyte);
            if (nextbyte != correctbytes[i])
            {
                return false;
            }
        }

        decoder.Clear();
        if (decoder.Clear() != 0)
        {
            return false;
        }

        return true;
    }
}
