/*
 * Reads a LineFormat in a fixed order: first a 16-bit style-flag value, then a ShortPoint brush
 * and then a PackedColor5 color reference, each read by its own entity reader.
 */
using System;
using System.IO;

internal sealed class StructuredReader : EntityReader
{
	internal override ShallowCloneable ReadEntity(BinaryReader reader)
	{
		LineFormat lineFormat = new LineFormat();
		ushort value = reader.ReadUInt16();
		// Only a value equal to a declared LineFlags member passes, so a combination of flags that
		// is not itself a member throws ReaderIoError.
		if (Enum.IsDefined(typeof(LineFlags), value))
		{
			lineFormat.SetStyleFlags((LineFlags)value);
		}
		else
		{
			throw new ReaderIoError(ResourceStrings2.GetString(-922804982));
		}
		lineFormat.SetBrush((ShortPoint)(object)new Int16PairReader3().ReadEntity(reader));
		lineFormat.SetColorRef((PackedColor5)(object)new RecordReader4().ReadEntity(reader));
		return lineFormat;
	}
}
