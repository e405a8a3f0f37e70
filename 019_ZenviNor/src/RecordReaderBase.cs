/*
 * Base for record readers. TryReadHeader stores the stream position as the offset, reads a UInt32
 * size and a UInt16 type, and keeps the type only if WmfRecordType defines it.
 */
using System.IO;

internal abstract class RecordReaderBase
{
    internal abstract bool ReadFrom(ref ShapeRecord5 output, Stream reader);

    internal static bool TryReadHeader(ref ShapeRecord5 output, Stream reader)
    {
	    var valid = true;
	    BinaryReader r = new System.IO.BinaryReader(reader);
	    output.SetOffset((uint)reader.Position);

	    var size = r.ReadUInt32();
	    var checker = r.ReadUInt16();
	    if (System.Enum.IsDefined(typeof(WmfRecordType), checker))
	    {
		    output.SetLink((WmfRecordType)checker);
	    }
	    else
	    {
		    // The size is still stored and six bytes are consumed even when the type is unknown.
		    valid = false;
	    }

	    output.SetFlags(size);
	    return valid;
    }
}
