/*
 * Writes an IntegerPoint item as its X value followed by its Y value.
 */
using System.IO;

internal sealed class PairSerializer4 : EntityWriterBase
{
	internal override void WriteTo(BinaryWriter writer, ShallowCloneable item)
	{
		IntegerPoint point = (IntegerPoint)(object)item;
		writer.Write(point.GetX());
		writer.Write(point.GetY());
	}
}
