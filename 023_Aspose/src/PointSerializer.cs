/*
 * Serializes a point record by writing its two values in order, then returns true.
 */
using System.IO;

internal sealed class PointSerializer : ValueSerializer
{
	public PointSerializer()
	{
	}

	internal override bool NU8iFd(RecordBase4 d, Stream v)
	{
		PointRecord value = (PointRecord) d;
		var stream = new BinaryWriter(v);
		stream.Write(value.d());
		stream.Write(value.v());
		return true;
	}
}
