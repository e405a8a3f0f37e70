/*
 * Encoder whose override ignores the record and the stream, writing nothing.
 */
using System.IO;

internal sealed class EmptyWriter : RecordEncoder
{
    public EmptyWriter()
    {
    }

    internal override void pUkiFd(BoxRecord record, Stream stream)
    {
    }
}
