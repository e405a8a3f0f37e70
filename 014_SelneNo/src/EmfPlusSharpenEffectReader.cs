/*
 * Reads an EMF+ sharpen effect as two 4-byte floats, radius then amount, from the reader's current
 * position.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class EmfPlusSharpenEffectReader
{
	public static EmfPlusSharpenEffect ReadSharpenEffect(BinaryReader reader)
	{
		EmfPlusSharpenEffect emfPlusSharpenEffect = new EmfPlusSharpenEffect();
		emfPlusSharpenEffect.Radius = reader.ReadSingle();
		emfPlusSharpenEffect.Amount = reader.ReadSingle();
		return emfPlusSharpenEffect;
	}
}
