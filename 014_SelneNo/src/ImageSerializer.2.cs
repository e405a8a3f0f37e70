/*
 * Writes a nullable image as a presence flag, an 8-byte end position and the saved image bytes.
 * Reading loads the image from the current position and then jumps to that end position. The end
 * position is the stream length after saving, so the image must be the last thing in the stream at
 * that point.
 */
using SelneNo;

internal sealed class ImageSerializer : ISerializer
{
	public ImageSerializer()
	{
	}

	public void Serialize(object value, System.IO.BinaryWriter writer)
	{
		writer.Write(value != null);
		if (value == null)
		{
			return;
		}
		var image = (SelneNo.Image)value;
		System.IO.Stream baseStream = writer.BaseStream;
		long position = baseStream.Position;
		writer.Write(0L);
		image.Save(new SubStream(baseStream, 0L));
		// The stored value is the stream's total length after saving, which readers use as the
		// absolute position just past the image.
		long length = baseStream.Length;
		baseStream.Position = position;
		writer.Write(length);
		baseStream.Position = length;
	}

	public object Deserialize(System.IO.BinaryReader reader)
	{
		if (!reader.ReadBoolean())
		{
			return null;
		}
		long endPosition = reader.ReadInt64();
		System.IO.Stream baseStream = reader.BaseStream;
		try
		{
			return Image.Load(new SubStream(baseStream, 0L));
		}
		catch
		{
			return null;
		}
		finally
		{
			// Runs whether loading succeeds or throws, so the reader always continues after the
			// image bytes.
			baseStream.Position = endPosition;
		}
	}

	public object ReadImage(System.IO.BinaryReader reader, LoadOptions options)
	{
		if (!reader.ReadBoolean())
		{
			return null;
		}
		long endPosition = reader.ReadInt64();
		System.IO.Stream baseStream = reader.BaseStream;
		try
		{
			return Image.Load(new SubStream(baseStream, 0L), options);
		}
		catch
		{
			return null;
		}
		finally
		{
			baseStream.Position = endPosition;
		}
	}
}
