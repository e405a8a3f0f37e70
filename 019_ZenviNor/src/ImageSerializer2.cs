/*
 * Reads and writes an image link: a packed target handle, an Int32 image data type, and then a
 * payload whose codec is chosen by that type.
 */
using System.IO;

internal static class ImageSerializer2
{
	public static LinkHolder ReadImage(LinkHolder holder, int length, int size, BinaryReader reader, DecoderTables3 tables)
	{
		LinkHolder result;
		ChunkBase current;
		int dataLength, dataSize;
		// With no holder, the header is read here and both length and size are reduced by 8 before
		// decoding, so a length of 100 leaves 92. With a holder, its primary link is reused as the
		// object to fill.
		if (holder == null)
		{
			result = new LinkHolder();
			result.SetTarget(PackedHandleSerializer.ReadPackedHandle(reader));
			result.SetSecondaryLink((ImageDataType)reader.ReadInt32());
			current = null;
			dataLength = length - 8;
			dataSize = size - 8;
		}
		else
		{
			result = holder;
			current = holder.GetPrimaryLink();
			dataLength = length;
			dataSize = length;
		}
		ImageDataType dataType = result.GetSecondaryLink();
		ChunkBase data;
		switch (dataType)
		{
			case ImageDataType.ImageDataTypeUnknown:
			{
				data = null;
				// Unknown data is skipped by seeking past it and is stored as null.
				reader.BaseStream.Seek((long)dataLength, SeekOrigin.Current);
				break;
			}
			case ImageDataType.ImageDataTypeBitmap:
			{
				data = ImageCodec2.ReadBitmap((TextStyle5)current, dataLength, dataSize, reader, tables);
				break;
			}
			case ImageDataType.ImageDataTypeMetafile:
			{
				data = ChunkIO.ReadChunk((ChunkInfo3)current, dataLength, dataSize, reader, tables);
				break;
			}
			default:
			{
				throw new BlockFormatException(ResourceStrings2.GetString(-923686079) + result.GetSecondaryLink().ToString());
			}
		}
		result.SetPrimaryLink(data);
		return result;
	}

	public static void WriteImage(LinkHolder holder, BinaryWriter writer, ResourceHolder7 resources)
	{
		PackedHandleSerializer.WritePackedHandle(holder.GetTarget(), writer);
		writer.Write((int)holder.GetSecondaryLink());
		ImageDataType dataType = holder.GetSecondaryLink();
		switch (dataType)
		{
			// Values outside the three known types leave the switch and reach the exception below
			// it.
			default:
			{
				break;
			}
			case ImageDataType.ImageDataTypeUnknown:
			{
				// The unknown type writes no payload and sets the image codec to empty.
				resources.ImageResource = CodecKind.Empty;
				return;
			}
			case ImageDataType.ImageDataTypeBitmap:
			{
				ImageCodec2.WriteBitmap((TextStyle5)holder.GetPrimaryLink(), writer, resources);
				return;
			}
			case ImageDataType.ImageDataTypeMetafile:
			{
				ChunkIO.WriteChunk((ChunkInfo3)holder.GetPrimaryLink(), writer, resources);
				return;
			}
		}
		throw new BlockFormatException(ResourceStrings2.GetString(-923686079) + holder.GetSecondaryLink().ToString());
	}
}
