/*
 * Reads and writes EMF+ image objects: a header holding the graphics version and a 32-bit image
 * type, then a payload handed to the bitmap or metafile helper chosen by that type. A null image
 * starts a new object and reads the header. A non-null image skips the header and passes its
 * existing ImageData on, so the helper can continue that payload. Writing always emits the header
 * and then dispatches on the same type.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusImageIO {
	public static EmfPlusImage ReadImage(EmfPlusImage image, int size, int dataSize, BinaryReader reader, ReadContext context) {
		EmfPlusImage result;
		if (image == null) {
			result = new EmfPlusImage();
			result.Version = EmfPlusVersionCodec.ReadGraphicsVersion(reader);
			result.Type = (EmfPlusImageDataType) reader.ReadInt32();
		} else
			result = image;

		EmfPlusBaseImageData data;
		int remaining;
		int dataRemaining;
		var current = result.ImageData;
		// On a fresh read the version and type fields are already consumed, so both byte budgets
		// shrink by 8. For example, a size of 100 leaves 92.
		if (image == null) {
			// A new image has no earlier payload to continue.
			current = null;
			remaining = size - 8;
			dataRemaining = dataSize - 8;
		} else {
			remaining = size;
			dataRemaining = size;
		}

		switch (result.Type) {
			case EmfPlusImageDataType.ImageDataTypeUnknown:
				data = null;
				// The unknown type has no parser, so its bytes are skipped to keep the reader
				// aligned on the next record, and ImageData ends up null.
				reader.BaseStream.Seek(remaining, SeekOrigin.Current);
				break;
			case EmfPlusImageDataType.ImageDataTypeBitmap:
				data = EmfPlusBitmapHelper.ReadBitmap((EmfPlusBitmap) current, remaining, dataRemaining, reader, context);
				break;
			case EmfPlusImageDataType.ImageDataTypeMetafile:
				data = EmfPlusMetafileIO.ReadMetafileRecord((EmfPlusMetafile) current, remaining, dataRemaining, reader, context);
				break;
			// Any other type value aborts the read with an EmfException naming that type.
			default: throw new EmfException(StringDecoder.DecodeString(312940024) + result.Type.ToString());
		}

		result.ImageData = data;
		return result;
	}

	public static void WriteImage(EmfPlusImage image, BinaryWriter writer, ConfigHolder config) {
		EmfPlusVersionCodec.WriteGraphicsVersion(image.Version, writer);
		writer.Write((int) image.Type);
		switch (image.Type) {
			case EmfPlusImageDataType.ImageDataTypeUnknown:
				// Only the header is written for unknown images, and the config is flagged
				// Unsupported instead of failing.
				config.Value = ContextState.Unsupported;
				break;
			case EmfPlusImageDataType.ImageDataTypeBitmap:
				EmfPlusBitmapHelper.WriteBitmap((EmfPlusBitmap) image.ImageData, writer, config);
				break;
			case EmfPlusImageDataType.ImageDataTypeMetafile:
				EmfPlusMetafileIO.WriteMetafileRecord((EmfPlusMetafile) image.ImageData, writer, config);
				break;
			default: throw new EmfException(StringDecoder.DecodeString(312940024) + image.Type.ToString());
		}
	}
}
