/// <summary>
/// Writes a shape, cast to ShortPair2, as its first then second value through a BinaryWriter on the
/// stream, and always reports success.
/// </summary>
internal sealed class ImageDataSerializer : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 shape, global::System.IO.Stream stream)
	{
		ShortPair2 pair = (ShortPair2)(object)shape;
		global::System.IO.BinaryWriter binaryWriter = new global::System.IO.BinaryWriter(stream);
		binaryWriter.Write(pair.GetFirst());
		binaryWriter.Write(pair.GetSecond());
		return true;
	}
}
