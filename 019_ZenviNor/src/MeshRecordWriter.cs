/*
 * Writes a header record's first value to the stream, adds a second value only when its flags
 * exceed 4, and reports success.
 */
using System.IO;

internal sealed class MeshRecordWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        var header = (HeaderRecord2)record;
        var output = new BinaryWriter(stream);
        output.Write(header.GetFlags7());
        if (header.GetFlags() > 4u)
        {
            output.Write(header.GetOffset16());
        }

        return true;
    }
}
