/*
 * Writes a SingleArrayHolder record as its code, followed by its two value arrays in a fixed
 * order, using BinaryArrayHelper.
 */
using System.IO;

internal sealed class RecordSerializer19 : BinaryWritableBase
{
	internal override void WriteTo(KindedBase record, BinaryWriter writer)
	{
		SingleArrayHolder holder = (SingleArrayHolder)(object)record;
		writer.Write(holder.GetCode());
		BinaryArrayHelper.WriteSingleArray(holder.GetValues(), writer);
		BinaryArrayHelper.WriteSingleArray(holder.GetValues2(), writer);
	}
}
