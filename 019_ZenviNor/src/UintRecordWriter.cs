/*
 * Writes the shared record header, then the record's handle as a 4-byte unsigned value, and
 * reports success; the record must be a HandleReference or the cast throws.
 */
using System.Security.Policy;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security;
using System.Security.Cryptography;


internal sealed class UintRecordWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, System.IO.BinaryWriter writer)
    {
        WriteHeader(record, writer);
        var reference = (HandleReference)record;
        writer.Write((uint)reference.GetHandle());
        return true;
    }
}
