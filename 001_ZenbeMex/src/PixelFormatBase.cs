/*
 * An abstract image-format record with public fields for size, stride, resolution, alignment,
 * offset and compression; subclasses supply a kind code and a payload. DepthFromCode maps codes 0,
 * 1, 3 and 4 to 8, 16, 32 and 32. ToString renders every field plus a label for the kind.
 */
using System;

internal abstract class PixelFormatBase
{
	public int Width;

	public int Height;

	public int Stride;

	public int Dpi;

	public int Alignment;

	public int Offset;

	public bool IsCompressed;

	public abstract int Kind();

	public abstract object Payload();

	public abstract void Kind(object value);

	protected PixelFormatBase()
	{
	}

	public static int DepthFromCode(int code)
	{
		// Code 2 and any other unlisted value throw ArgumentException; for example, 1 gives 16,
		// and 3 and 4 both give 32.
		return code switch
		{
			0 => 8, 
			1 => 16, 
			3 => 32, 
			4 => 32, 
			_ => throw new ArgumentException(), 
		};
	}

	public override string ToString()
	{
		string text = string.Empty;
		// Kinds outside 0, 1, 3 and 4 leave the label empty instead of throwing, unlike
		// DepthFromCode.
		switch (Kind())
		{
		case 0:
			text = StringTable2.Lookup(-2076509162);
			break;
		case 1:
			text = StringTable2.Lookup(-2076509126);
			break;
		case 3:
			text = StringTable2.Lookup(-2076509130);
			break;
		case 4:
			text = StringTable2.Lookup(-2076509152);
			break;
		}
		return StringTable2.Lookup(-2076509092) + Width.ToString() + StringTable2.Lookup(-2076897292) + Height.ToString() + StringTable2.Lookup(-2076509063) + Stride.ToString() + StringTable2.Lookup(-2076509079) + Dpi.ToString() + StringTable2.Lookup(-2076509031) + IsCompressed.ToString() + StringTable2.Lookup(-2076509044) + Alignment.ToString() + StringTable2.Lookup(-2076508996) + Offset.ToString() + StringTable2.Lookup(-2076509011) + text;
	}
}
