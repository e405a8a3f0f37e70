/*
 * Reads and writes EMF+ bitmap objects whose data may be split across several records. The first
 * record reads a 20-byte header and starts a buffer sized for the whole object; later records
 * append to the buffer kept in state under the current object id. Once ReadFrom reports the buffer
 * complete, the data is decoded as pixel or compressed image data.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusBitmapIO
{
	public static EmfPlusBitmap ReadBitmap(EmfPlusBitmap bitmap, int size, int totalSize, BinaryReader reader, EmfPlusObjectState state)
	{
		bool continued = false;
		EmfPlusBitmap emfPlusBitmap;
		int dataSize;
		ByteBuffer2 buffer;
		if (bitmap == null)
		{
			emfPlusBitmap = new EmfPlusBitmap();
			emfPlusBitmap.Width = reader.ReadInt32();
			emfPlusBitmap.Height = reader.ReadInt32();
			emfPlusBitmap.Stride = reader.ReadInt32();
			emfPlusBitmap.PixelFormat = (EmfPlusPixelFormat)reader.ReadInt32();
			emfPlusBitmap.Type = (EmfPlusBitmapDataType)reader.ReadInt32();
			// Both sizes drop the five 4-byte header fields: size 100 leaves 80 data bytes in this
			// record.
			dataSize = size - 20;
			buffer = new ByteBuffer2(totalSize - 20);
		}
		else
		{
			emfPlusBitmap = bitmap;
			dataSize = size;
			buffer = state.GetGraphicsObjects()[(int)state.GetCurrentObjectId()];
			continued = true;
		}
		long position = reader.BaseStream.Position;
		// A true result decodes the collected bytes; otherwise the partial buffer is stored back
		// for the next record.
		if (buffer.ReadFrom(dataSize, reader))
		{
			emfPlusBitmap.BitmapData = emfPlusBitmap.Type switch
			{
				EmfPlusBitmapDataType.BitmapDataTypePixel => new EmfPlusBitmapReader(emfPlusBitmap).ReadBitmapData(new MemoryStream(buffer.GetBuffer())), 
				EmfPlusBitmapDataType.BitmapDataTypeCompressed => CompressedImageIO.CreateCompressedImage(buffer.GetBuffer()), 
				_ => throw new EmfException(StringTable.GetString(1522682830) + emfPlusBitmap.Type), 
			};
			if (continued)
			{
				// A finished continued object no longer needs its buffer entry.
				state.GetGraphicsObjects().Remove((int)state.GetCurrentObjectId());
			}
		}
		else
		{
			state.GetGraphicsObjects()[(int)state.GetCurrentObjectId()] = buffer;
		}
		// The record must consume exactly dataSize bytes after the header, whichever branch ran.
		if (position + dataSize != reader.BaseStream.Position)
		{
			throw new EmfException(StringTable.GetString(1522682870));
		}
		return emfPlusBitmap;
	}

	public static void WriteBitmap(EmfPlusBitmap bitmap, BinaryWriter writer, RecordWriteContext context)
	{
		writer.Write(bitmap.Width);
		writer.Write(bitmap.Height);
		writer.Write(bitmap.Stride);
		writer.Write((int)bitmap.PixelFormat);
		writer.Write((int)bitmap.Type);
		switch (bitmap.Type)
		{
		case EmfPlusBitmapDataType.BitmapDataTypePixel:
			// Pixel bitmaps only set context.ColorMode here; this method writes no pixel bytes.
			context.ColorMode = BitmapStorageKind.Pixel;
			break;
		case EmfPlusBitmapDataType.BitmapDataTypeCompressed:
			CompressedImageIO.WriteCompressedImage(bitmap.BitmapData as EmfPlusCompressedImage, writer);
			break;
		default:
			throw new EmfException(StringTable.GetString(1522682830) + bitmap.Type);
		}
	}
}
