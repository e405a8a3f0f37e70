/*
 * Writes a position record's width to the stream, followed by its offset only when its size
 * exceeds 4, and then returns true.
 */
using System.IO;

internal sealed class ImageHeaderWriter : BinarySerializer
{
	public ImageHeaderWriter()
	{
	}

	internal override bool WriteHeader(ParentState state, Stream stream)
	{
		ExtendedPosition position = (ExtendedPosition)state;
		// The BinaryWriter is left undisposed, so the caller's stream stays open afterwards.
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		binaryWriter.Write(position.GetWidth());
		// The offset is written only when GetSize() exceeds 4.
		if (position.GetSize() > 4u)
		{
			binaryWriter.Write(position.GetOffset());
		}
		return true;
	}
}
