/*
 * Record encoder whose Write ignores the record and leaves the output stream untouched.
 */
using System.IO;

internal sealed class EmptyStreamWriter : RecordEncoder
{
    internal override void Write(BoxRecord record, Stream output)
    {
    }
}
