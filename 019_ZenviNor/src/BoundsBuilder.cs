/*
 * Reads and writes three doubles in X, Y, Z order through DoubleBitCodec.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class BoundsBuilder : CadObjectBase2
{
	public ScalarValue2 BuildBounds()
	{
		ScalarValue2 result = new ScalarValue2();
		DoubleBitCodec codec = new DoubleBitCodec(buffer, offset);
		result.SetX(codec.ReadDouble());
		result.SetY(codec.ReadDouble());
		result.SetValue(codec.ReadDouble());
		// Storing the codec's end offset lets the next read continue after these three values.
		offset = codec.GetOffset();
		return result;
	}

	public void AddPoint(double x, double y, double z)
	{
		// Writes through the owner, while the static overload writes to the writer it is given.
		DoubleBitCodec codec = new DoubleBitCodec(GetOwner());
		codec.WriteDouble(x);
		codec.WriteDouble(y);
		codec.WriteDouble(z);
	}

	public static void AddPoint(Cad3DPoint point, BitWriter5 writer)
	{
		DoubleBitCodec codec = new DoubleBitCodec(writer);
		codec.WriteDouble(point.X);
		codec.WriteDouble(point.Y);
		codec.WriteDouble(point.Z);
	}
}
