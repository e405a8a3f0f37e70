/*
 * Supplies a char buffer, preferring SecureCharBuffer. It falls back to ByteBuffer when the secure
 * buffer cannot be created or fails a write, read and clear self-test.
 */
using System;
using System.Threading;

internal static class SafeProviderFactory
{
    public static CharBufferBase Create()
    {
        return TryCreateSecure() ?? new ByteBuffer();
    }

    private static CharBufferBase TryCreateSecure()
    {
        SecureCharBuffer buffer = null;
        try
        {
            buffer = new SecureCharBuffer();
            if (!IsWorking(buffer))
            {
                // A buffer that fails the self-test is disposed before the fallback is used.
                buffer.Dispose();
                return null;
            }
            return buffer;
        }
        catch (Exception ex) when (!IsCritical(ex))
        {
            buffer?.Dispose();
            return null;
        }
    }

    private static bool IsCritical(Exception ex)
    {
        return ex is ThreadAbortException || ex is ThreadInterruptedException;
    }

    private static bool IsWorking(CharBufferBase buffer)
    {
        // The sample covers zero, a high-bit value and the maximum byte. The test requires a
        // length of 3 after writing, each byte to read back unchanged, and a length of 0 after
        // Clear.
        byte[] sample = new byte[] { 0, 130, 255 };
        for (int i = 0; i < sample.Length; i++)
        {
            byte value = sample[i];
            buffer.WriteByte(i, ref value);
        }
        if (buffer.GetLength() != sample.Length)
        {
            return false;
        }
        for (int i = 0; i < sample.Length; i++)
        {
            byte value;
            buffer.ReadByte(i, out value);
            if (value != sample[i])
            {
                return false;
            }
        }
        buffer.Clear();
        if (buffer.GetLength() != 0)
        {
            return false;
        }
        return true;
    }
}
