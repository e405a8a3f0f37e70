/*
 * Streams elements lazily, calling ReadElement once per step until it returns null, which ends the
 * sequence.
 */
using ZenviNor.FileFormats.Dgn.DgnElements;

internal sealed partial class DgnElementReader
{
    internal System.Collections.Generic.IEnumerable<DgnElement> ReadElements()
    {
        DgnElement element;
        while ((element = ReadElement()) != null)
        {
            yield return element;
        }
    }
}
