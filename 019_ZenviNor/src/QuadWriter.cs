/*
 * Writes a PackedColor5 as red, green, blue and reserved, in that order.
 */
using System.IO;

internal sealed class QuadWriter : EntityWriterBase
{
	internal override void WriteTo(BinaryWriter a, ShallowCloneable value)
	{
		PackedColor5 color = (PackedColor5)value;
		a.Write(color.GetRed());
		a.Write(color.GetGreen());
		a.Write(color.GetBlue());
		a.Write(color.GetReserved());
	}
}
