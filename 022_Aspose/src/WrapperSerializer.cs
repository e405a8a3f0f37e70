/*
 * Serializes a solid fill brush as a presence flag followed, when present, by its color through
 * the registered RgbColor serializer. Reading follows the same order and rebuilds the brush. A
 * non-null object must be a SolidFillBrush, or the cast throws.
 */
using System.IO;

internal sealed class WrapperSerializer : IBinarySerializer
{
	public void WriteObject(object obj, BinaryWriter binaryWriter)
	{
		binaryWriter.Write(obj != null);
		if (obj == null)
		{
			return;
		}
		IBinarySerializer serializer = FormatterRegistry.Resolve(typeof(RgbColor));
		serializer.WriteObject(((SolidFillBrush)obj).GetBrush(), binaryWriter);
	}

	public object ReadObject(BinaryReader binaryReader)
	{
		if (!binaryReader.ReadBoolean())
		{
			return null;
		}
		IBinarySerializer serializer = FormatterRegistry.Resolve(typeof(RgbColor));
		RgbColor color = (RgbColor)serializer.ReadObject(binaryReader);
		return new SolidFillBrush(color);
	}
}
