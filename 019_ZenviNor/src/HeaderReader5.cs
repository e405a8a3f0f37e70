/*
 * Reads a record header: a 16-bit code that must be a defined CodeKind, then a 16-bit index only
 * when the holder's flags exceed 4.
 */
using System;
using System.IO;

internal sealed class HeaderReader5 : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		ValueHolder9 holder = new ValueHolder9(record);
		BinaryReader reader = new BinaryReader(stream);
		ushort code = reader.ReadUInt16();
		// An undefined code returns false and leaves the ref record unchanged.
		if (!Enum.IsDefined(typeof(CodeKind), (object)code))
		{
			return false;
		}
		holder.SetTarget((CodeKind)code);
		// The flags are read after SetTarget, so the code just read decides whether an index
		// follows.
		if (holder.GetFlags() > 4u)
		{
			holder.SetIndex(reader.ReadInt16());
		}
		record = holder;
		return true;
	}
}
