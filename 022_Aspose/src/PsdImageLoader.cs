/*
 * Builds an image from a header, an optional colour palette, and a run of blocks read until the
 * stream ends. A block is parsed by its reader when aur.kyz finds one. Otherwise it must start
 * with byte 33, or reading stops. All blocks, the palette, the first ejg block, and whether the
 * last byte equals 59 go to cqg.scb.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal sealed partial class PsdImageLoader : CodecBase, IImageLoader
{
	public Image Load(StreamContainer stream, LoadOptions loadOptions)
	{
		acg header = acg.ikq(stream, false);
		IColorPalette colorPalette = null;
		bool hasPalette = header.adbj();
		if (hasPalette)
		{
			colorPalette = NoOpHandler.uim(stream, header.adbg());
		}
		List<cwj> list = new List<cwj>();
		ejg firstControl = null;
		bool hasTerminator = false;
		for (;;)
		{
			bool atEnd = stream.Position >= stream.Length;
			if (atEnd)
			{
				break;
			}
			// A single remaining byte is not parsed as a block; it is only compared with 59, and
			// the loop then ends at the stream's end.
			bool atLastByte = stream.Position == stream.Length - 1L;
			if (atLastByte)
			{
				hasTerminator = (stream.ReadByte() == 59);
			}
			else
			{
				bva blockReader = aur.kyz(stream.Stream);
				bool noReader = blockReader == null;
				if (noReader)
				{
					byte[] array = new byte[2];
					bool isInvalid = stream.Read(array) != 2 || array[0] != 33;
					if (isInvalid)
					{
						break;
					}
					// The second byte read becomes the record's kind, with the data that follows
					// it.
					byte[] data = BlockFactory.lzk(BlockKind.None).__n915599dbca2d436094b6f9e7(stream);
					ByteBlockRecord item = new ByteBlockRecord(array[1], data);
					list.Add(item);
				}
				else
				{
					cwj block = blockReader.__n034d2e41f7bbac2f97748ed3(stream, colorPalette);
					// Only the first ejg block is kept; later ones are still added to the list.
					bool isFirstControl = block is ejg && firstControl == null;
					if (isFirstControl)
					{
						firstControl = (block as ejg);
					}
					list.Add(block);
				}
			}
		}
		cqg image = cqg.scb(header, list.ToArray(), colorPalette, hasTerminator, firstControl);
		bool hasFilter = loadOptions != null && loadOptions.abbq() != null;
		if (hasFilter)
		{
			image.__nad714ea2db7934319cba3dda(loadOptions.abbq());
		}
		// rvs runs on the pages only when oe.gjg() returns 0.
		bool isZeroMode = oe.gjg() == 0;
		if (isZeroMode)
		{
			rvs(image.Pages);
		}
		return image;
	}
}
