/*
 * Writes a float pair's horizontal value and then its vertical value.
 */
using System.IO;

internal sealed class PairWriter3 : BinaryWritableBase
{
	internal override void WriteTo(KindedBase value, BinaryWriter writer)
	{
		FloatPairValue2 pair = (FloatPairValue2)value;
		writer.Write(pair.GetHorizontal());
		writer.Write(pair.GetVertical());
	}
}
