/*
 * Lazily yields voiFv(index) for each index from zero up to the count that voiFd returns.
 */
using System.Collections.Generic;

[XUt]
internal static partial class IndexSequences
{
    public static IEnumerable<int> bioEnum(this uint[] bits)
    {
        int count = bits.voiFd();
        for (int index = 0; index < count; index++)
        {
            yield return bits.voiFv(index);
        }
    }
}
