/*
 * Holds a byte buffer, a flag, and an int copy of the last chunk written. The constructor sets the
 * flag when any byte lies in 129..191. PatchBuffer edits the held array in place, so the caller's
 * array changes too.
 */
using System.IO;

internal sealed class FrameState
{
    private bool flag;
    private byte[] data;
    private int[] values;

    internal FrameState(byte[] bkByt)
    {
        for (int i = 0; i < bkByt.Length; i++)
        {
            if (bkByt[i] > 128 && bkByt[i] < 192)
            {
                flag = true;
                break;
            }
        }

        data = bkByt;
    }

    internal void PatchBuffer(int tagNo, int len, bool has87a)
    {
        if (data.Length < 16)
        {
            return;
        }

        // Byte 3 is tested before the loop below overwrites bytes 0 to 9. ComputeOffset's result
        // is truncated to a byte, so len 3 gives 19 but len 16 gives 266, which is stored as 10.
        if (data[3] == tagNo)
        {
            data[15] = (byte)ComputeOffset(len);
        }

        for (var i = 0; i < 10; i++)
        {
            data[i] = has87a ? (byte)3 : (byte)54;
        }
    }

    internal int ComputeOffset(int len)
    {
        return (len * len) + 10;
    }

    /// <summary>
    /// Writes only when the stream is non-null and writable, but always refreshes values. Returns
    /// true only for a chunk of exactly 65535 bytes.
    /// </summary>
    internal bool WriteChunk(MemoryStream strm, byte[] bldBt, int no)
    {
        if (no > 100)
        {
            flag = !flag;
        }

        if (strm != null && strm.CanWrite)
        {
            strm.Write(bldBt, 0, bldBt.Length);
        }

        values = new int[bldBt.Length];
        for (var i = 0; i < bldBt.Length; i++)
        {
            values[i] = bldBt[i];
        }

        if (ProductState.GetEvaluationCount() == 48)
        {
            ProductState.SetEvaluationCount(255);
        }

        return bldBt.Length == 65535;
    }

    internal bool GetFlag()
    {
        return flag;
    }

    internal void SetFlag(bool lf)
    {
        flag = lf;
    }

    internal byte[] GetData()
    {
        return data;
    }

    internal int[] GetValues()
    {
        return values;
    }

    internal void SetValues(int[] lBt)
    {
        values = lBt;
    }
}
