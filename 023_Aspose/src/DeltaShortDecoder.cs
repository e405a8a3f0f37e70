/*
 * Expands variable-length encoded differences into 16-bit values by adding each difference to the
 * running total. The output holds two bytes per value, high byte first, and its size comes from
 * the count DeltaDecoder reports.
 */
using System;

internal sealed class DeltaShortDecoder
{
    /// <summary>
    /// Decodes a delta-encoded sequence of 16-bit values.
    /// </summary>
    /// <param name="data">Encoded bytes.</param>
    /// <returns>The decoded values, two big-endian bytes each.</returns>
    public static byte[] DecodeDeltas(byte[] data)
    {
        var tempInputBytes = new DeltaDecoder(data);
        var output = new byte[tempInputBytes.GetCount() * 2];
        Int16 prev = 0;

        //loop over the output
        for (int i = 0; i < output.Length; i += 2)
        {
            Int16 val;
            byte firstValue = tempInputBytes.ReadByte();

            if (firstValue < 238)
            {
                val = firstValue;
            }
            else if (firstValue >= 248 && firstValue <= 255)
            {
                val = tempInputBytes.ReadByte();
                // Lead bytes 248 to 255 add positive bands of 238, so 248 followed by 10 gives 10
                // + 1*238 = 248.
                val = (Int16)(val + ((firstValue - 248 + 1) * 238));
            }
            else if (firstValue >= 239 && firstValue <= 247)
            {
                val = tempInputBytes.ReadByte();
                // Lead bytes 239 to 247 give negatives starting at band zero, so 239 followed by 5
                // gives -5 and 240 followed by 5 gives -243.
                val = (Int16)(-1 * (val + ((firstValue - 239) * 238)));
            }
            else
            {
                //firstValue == 238
                val = tempInputBytes.ReadInt16();
            }

            val += prev;
            prev = val;
            output[i] = (byte)(val >> 8);
            output[i + 1] = (byte)val;
        }

        return output;
    }
}
