/// <summary>
/// Reads and writes an optional 3D point as one flag bit. Only when the bit is clear do X, Y and
/// the third coordinate follow as doubles through DoubleBitCodec; a set bit reads back as null.
/// </summary>
internal class Point3dCodec : CadObjectBase2
{
	public virtual ScalarValue2 ReadPoint()
	{
		ScalarValue2 result = null;
		BitBuffer bits = bitBuffer;
		long position = bitPosition;
		bitPosition = position + 1;
		if (!bits[position])
		{
			result = new ScalarValue2();
			DoubleBitCodec codec = new DoubleBitCodec(bitBuffer, bitPosition);
			result.SetX(codec.ReadDouble());
			result.SetY(codec.ReadDouble());
			result.SetValue(codec.ReadDouble());
			bitPosition = codec.GetOffset();
		}
		return result;
	}

	public virtual void WritePoint(ScalarValue2 point)
	{
		// A null point and an all-zero point both write only the set bit.
		if (point != null && (point.GetX() != 0.0 || point.GetY() != 0.0 || point.GetValue() != 0.0))
		{
			DoubleBitCodec codec = new DoubleBitCodec(GetOwner());
			GetOwner().WriteBit(false);
			codec.WriteDoubles(new double[] { point.GetX(), point.GetY(), point.GetValue() });
		}
		else
		{
			GetOwner().WriteBit(true);
		}
	}
}
