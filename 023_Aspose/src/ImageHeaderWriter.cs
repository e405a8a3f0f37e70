using System.IO;

internal sealed class ImageHeaderWriter : BinarySerializer
{
	public ImageHeaderWriter()
	{
	}

	internal override bool WriteHeader(ParentState state, Stream stream)
	{
		ExtendedPosition position = (ExtendedPosition)state;
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		binaryWriter.Write(position.GetWidth());
		// The offset is written only when jpw exceeds 4.
		if (position.jpw() > 4u)
		{
			binaryWriter.Write(position.GetOffset());
		}
		return true;
	}
}
