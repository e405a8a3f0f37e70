using System;

internal static class UnsafeByteCopy
{
    /// <summary>
    /// Copies a block of bytes from one array into another.
    /// </summary>
    /// <returns>
    /// If <paramref name="from"/> or <paramref name="to"/> is <c>null</c>,
    /// then method throws an exception.
    /// </returns>
    /// <returns>
    /// If <paramref name="fromIndex"/> or <paramref name="toIndex"/> or <paramref name="count"/> less than 0 or beyond the range of array,
    /// then method throws an exception.
    /// </returns>
    public static unsafe void CopyBlock(byte[] from, int fromIndex, byte[] to, int toIndex, int count)
    {
        if (from == null || to == null)
        {
            throw new ArgumentException();
        }

        if (fromIndex < 0 || toIndex < 0 || count < 0)
        {
            throw new ArgumentException();
        }

        if (from.Length - fromIndex < count || to.Length - toIndex < count)
        {
            throw new ArgumentException();
        }

        // The checks above keep both pointers inside their arrays. The copy moves count/4 ints and
        // then the count%4 tail bytes, so a count of 10 gives 2 ints (8 bytes) and 2 single bytes.
        fixed (byte* pFrom = from)
        fixed (byte* pTo = to)
        {
            var pFromInt = (int*)(pFrom + fromIndex);
            var pToInt = (int*)(pTo + toIndex);

            var countInt = count / 4;

            for (var i = 0; i < countInt; i++)
            {
                *pToInt = *pFromInt;
                pToInt++;
                pFromInt++;
            }

            if (count % 4 != 0)
            {
                // The tail starts right after the last whole int copied.
                var pFromSmall = (byte*)((int*)(pFrom + fromIndex) + count / 4);
                var pToSmall = (byte*)((int*)(pTo + toIndex) + count / 4);

                for (var i = 0; i < count % 4; i++)
                {
                    *pToSmall = *pFromSmall;
                    pFromSmall++;
                    pToSmall++;
                }
            }
        }
    }
}
