/*
 * Reads and writes an EMF+ tint effect as two consecutive Int32 values, hue then amount; both
 * methods must keep this order.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal static class EmfPlusTintEffectSerializer
{
	public static EmfPlusTintEffect ReadTintEffect(BinaryReader reader)
	{
		EmfPlusTintEffect result = new EmfPlusTintEffect();
		result.Hue = reader.ReadInt32();
		result.Amount = reader.ReadInt32();
		return result;
	}

	public static void WriteTintEffect(EmfPlusTintEffect effect, BinaryWriter writer)
	{
		writer.Write(effect.Hue);
		writer.Write(effect.Amount);
	}
}
