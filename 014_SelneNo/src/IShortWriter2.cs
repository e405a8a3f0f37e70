/*
 * Writes count shorts taken from any IList<short>, beginning at offset in that list.
 */
using System.Collections.Generic;

internal interface IShortWriter2
{
    void Write(IList<short> buffer, int offset, int count);
}
