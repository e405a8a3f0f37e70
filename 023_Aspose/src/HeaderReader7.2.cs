/*
 * Builds a position from the incoming state and reads a 16-bit width. It reads a signed 16-bit
 * offset only when the size exceeds 4, then replaces the caller's state and always returns true.
 */
using System.IO;

internal sealed class HeaderReader7 : HeaderReaderBase
{
	public HeaderReader7()
	{
	}
	internal override bool ReadHeader(ref ParentState state, Stream stream)
	{
		ExtendedPosition position = new ExtendedPosition(state);
		BinaryReader reader = new BinaryReader(stream);
		position.SetWidth(reader.ReadUInt16());
		if (position.GetSize() > 4u)
		{
			position.SetOffset(reader.ReadInt16());
		}
		state = position;
		return true;
	}
}
