/*
 * Derives an image format from the codec's runtime type name by dropping its last 7 characters and
 * parsing the rest as an ImageFormat2 name, case-sensitively. Names that are too short or match no
 * member throw DataException3.
 */
using System;

internal sealed class CodecFormatResolver : CodecResolverBase
{
	internal CodecFormatResolver(DirectoryBase codec)
	{
		this.codec = codec;
	}

	internal ImageFormat2 GetFormat()
	{
		string name = this.codec.GetType().Name;
		bool flag = name.Length < 7;
		if (flag)
		{
			throw new DataException3(name + "Image");
		}
		string text = name.Substring(0, name.Length - 7);
		bool flag2 = !Enum.IsDefined(typeof(ImageFormat2), text);
		if (flag2)
		{
			throw new DataException3(name + "Image");
		}
		return (ImageFormat2)Enum.Parse(typeof(ImageFormat2), text);
	}
}
