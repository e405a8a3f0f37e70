/*
 * Reads count shorts into any IList<short>, beginning at offset in that list.
 */
using System.Collections.Generic;

internal interface IShortReader
{
    void Read(IList<short> buffer, int offset, int count);
}
