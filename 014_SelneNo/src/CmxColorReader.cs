/*
 * Fills a CmxColor from the loader's reader and stores finished colours in the cache. Encode reads
 * a 16-bit model value and keeps only its low byte. CMYK and CMYK255 then read a 4-byte value;
 * every other model reads 3 bytes. EncodeWithQuality reads only one part of a colour per call,
 * chosen by its count argument. EncodeWithTag puts the colour into the cache slot given by count.
 */
using System;

using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxColorReader : CmxRecordReader, IEncoder<CmxColor>
{
	public void EncodeWithTag(StreamFilterState loader, CmxColor color, ushort count)
	{
		loader.GetCache().brxo()[count] = color;
	}

	public void Encode(StreamFilterState loader, CmxColor color)
	{
		// The model comes from a 16-bit read cast to byte, so 0x0102 becomes model byte 0x02.
		byte modelFromFlags = (byte)loader.GetReader().ReadInt16();

		color.ColorModel = ColorModelConverter.GetColorModel(modelFromFlags);

		if (color.ColorModel == ColorModels.CMYK || color.ColorModel == ColorModels.CMYK255)
		{
			ReadPackedColor(loader, color);
		}
		else
		{
			ReadRgbColor(loader, color);
		}
	}

	public void EncodeWithQuality(StreamFilterState loader, CmxColor color, byte count, int len)
	{
		switch (count)
		{
			// Case 1 reads the model from one byte and then skips the byte after it. Case 2 reads
			// the 4-byte value. Any other count reads nothing.
			case 1:
			{
				byte flags = loader.GetReader().ReadByte();

				color.ColorModel = ColorModelConverter.GetColorModel(flags);

				loader.GetStream().Seek(1, System.IO.SeekOrigin.Current);

				break;
			}
			case 2:
			{
				ReadPackedColor(loader, color);
				break;
			}
		}
	}

	internal static void ReadPackedColor(StreamFilterState loader, CmxColor color)
	{
		byte[] rgbaBuffer = loader.GetReader().ReadBytes(4);
		color.Value = System.BitConverter.ToUInt32(rgbaBuffer, 0);
	}

	internal static void ReadRgbColor(StreamFilterState loader, CmxColor color)
	{
		byte g1 = loader.GetReader().ReadByte();
		byte g2 = loader.GetReader().ReadByte();
		byte g3 = loader.GetReader().ReadByte();
		// The first byte read becomes the lowest byte: 0x10, 0x20, 0x30 give 0x00302010.
		color.Value = (uint)g1 | (uint)g2 << 8 | (uint)g3 << 16;
	}
}
