/*
 * Fills CmxColor values from the active reader of a NestedStreamContext and stores finished colors
 * in the buffer's color table. Write reads a model code, then reads the color as four packed bytes
 * for CMYK and CMYK255 or as three bytes for any other model. WriteWithHeader reads either the
 * model or the packed value, depending on its tag, and WriteWithTag files a color under the key
 * given in flags.
 */
using SelneNo.FileFormats.Cmx;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxColorSerializer : CmxRecordReader2, IRecordWriter<CmxColor>
{
	public void WriteWithTag(NestedStreamContext io, CmxColor cmxColor, ushort flags)
	{
		io.GetBuffer().GetColors()[flags] = cmxColor;
	}

	public void Write(NestedStreamContext io, CmxColor cmxColor)
	{
		// Only the low 8 bits of the 16-bit field are kept; 0x0103 becomes 3.
		byte colorModel = (byte)io.GetActiveWriter().ReadInt16();
		cmxColor.ColorModel = ColorConversion3.GetColorModel(colorModel);
		if (cmxColor.ColorModel == global::SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.CMYK || cmxColor.ColorModel == global::SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.CMYK255)
		{
			ReadPackedValue(io, cmxColor);
		}
		else
		{
			ReadRgbValue(io, cmxColor);
		}
	}

	public void WriteWithHeader(NestedStreamContext io, CmxColor value, byte colorModel, int i)
	{
		// Any tag other than 1 or 2 reads nothing and leaves value unchanged.
		switch (colorModel)
		{
		case 1:
			byte model = io.GetActiveWriter().ReadByte();
			value.ColorModel = ColorConversion3.GetColorModel(model);
			// Skips the byte after the model byte, so this case uses two bytes in all.
			io.GetActiveStream().Seek(1L, System.IO.SeekOrigin.Current);
			break;
		case 2:
			ReadPackedValue(io, value);
			break;
		}
	}

	internal static void ReadPackedValue(NestedStreamContext io, CmxColor value)
	{
		byte[] value2 = io.GetActiveWriter().ReadBytes(4);
		// BitConverter reads the four bytes in the machine's byte order.
		value.Value = System.BitConverter.ToUInt32(value2, 0);
	}

	internal static void ReadRgbValue(NestedStreamContext io, CmxColor value)
	{
		byte b = io.GetActiveWriter().ReadByte();
		byte b2 = io.GetActiveWriter().ReadByte();
		byte b3 = io.GetActiveWriter().ReadByte();
		// Bytes 0x10, 0x20, 0x30 give 0x302010, and the top byte stays zero.
		value.Value = b | ((uint)b2 << 8) | ((uint)b3 << 16);
	}
}
