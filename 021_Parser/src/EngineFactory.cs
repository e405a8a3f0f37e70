/*
 * Chooses the byte-buffer implementation. It builds an EngineProbe and runs a short write, read
 * and clear self-test on it. It returns the probe only if the test passes and otherwise returns a
 * plain ByteBuffer.
 */
using System;
using System.Threading;

static class EngineFactory
{
    public static IByteBuffer GetSupportedEngine()
    {
        return TryCreateProbe() ?? ((IByteBuffer)new ByteBuffer());
    }

    private static IByteBuffer TryCreateProbe()
    {
        EngineProbe probe = null;
        try
        {
            probe = new EngineProbe();
            if (Verify(probe))
            {
                return probe;
            }

            probe.Dispose();
            return null;
        }
        catch (Exception ex) when (!IsCriticalException(ex))
        {
            probe?.Dispose();
            return null;
        }
    }

    private static bool IsCriticalException(Exception exception)
    {
        return exception is ThreadAbortException || exception is ThreadInterruptedException;
    }

    private static bool Verify(IByteBuffer buffer)
    {
        // Writes three known values at indices 0 to 2, expects a count of 3 and identical
        // read-back, then expects Clear to bring the count to 0.
        byte[] array = new byte[3] { 0, 130, 255 };
        for (int i = 0; i < array.Length; i++)
        {
            byte val = array[i];
            buffer.SetByte(i, ref val);
        }

        if (buffer.GetCount() != array.Length)
        {
            return false;
        }

        for (int j = 0; j < array.Length; j++)
        {
            buffer.TryReadByte(j, out var value);
            if (value != array[j])
            {
                return false;
            }
        }

        buffer.Clear();
        if (buffer.GetCount() != 0)
        {
            return false;
        }

        return true;
    }
}
