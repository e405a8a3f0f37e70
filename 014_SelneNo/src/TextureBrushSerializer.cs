/*
 * Reads and writes texture brush data: two 32-bit fields, flags then wrap mode, followed by
 * optional data whose layout the flags select.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class TextureBrushSerializer
{
	public TextureBrushSerializer()
	{
	}

	public static EmfPlusTextureBrushData ReadTextureBrush(int a, BinaryReader b)
	{
		EmfPlusTextureBrushData emfPlusTextureBrushData = new EmfPlusTextureBrushData
		{
			BrushDataFlags = (EmfPlusBrushDataFlags)b.ReadInt32(), 
			WrapMode = (EmfPlusWrapMode)b.ReadInt32()
		};
		// a is the whole data size and the two fixed fields take 8 bytes, so a=40 leaves 32 bytes
		// for the optional data.
		int num = a - 8;
		emfPlusTextureBrushData.OptionalData = TextureBrushCodec.ReadTextureBrushOptionalData(emfPlusTextureBrushData.BrushDataFlags, num, b);
		return emfPlusTextureBrushData;
	}

	public static void WriteTextureBrush(EmfPlusTextureBrushData a, BinaryWriter b, RecordWriteContext c)
	{
		b.Write((int)a.BrushDataFlags);
		b.Write((int)a.WrapMode);
		TextureBrushCodec.WriteTextureBrushOptionalData(a.OptionalData, a.BrushDataFlags, b, c);
	}
}
