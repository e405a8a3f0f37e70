/*
 * Abstract contract: wrap a Stream, and apply options to an IndexTableWriter.
 */
using System.IO;

internal abstract class FormatBase
{
    [PortingFlag(true)]
    internal abstract Stream WrapStream(Stream stream);

    [PortingFlag(true)]
    internal abstract void ApplyOptions(IndexTableWriter stream);
}
