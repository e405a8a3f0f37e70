/*
 * Holds a 3D position, a scale factor and flags read from a byte stream; Reset rereads all three
 * after the base data.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class Point3DObject : CadExtrusionData
{
	private Cad3DPoint position;

	private double scaleFactor;

	private int flags;

	public Point3DObject(byte[] streamBytes)
		: base(streamBytes)
	{
		SetOwner((RecordKind2)4);
		position = new Cad3DPoint();
	}

	public double GetScaleFactor()
	{
		return scaleFactor;
	}

	public void SetScaleFactor(double value)
	{
		scaleFactor = value;
	}

	public int GetFlags()
	{
		return flags;
	}

	public void SetFlags(int value)
	{
		flags = value;
	}

	public Cad3DPoint GetPosition()
	{
		return position;
	}

	public void SetPosition(Cad3DPoint value)
	{
		position = value;
	}

	public override void Reset()
	{
		base.Reset();
		// Fills the existing position object in place in X, Y, Z order, then reads the scale
		// double and a 32-bit flags value, matching the stream layout.
		GetPosition().X = ReadDouble();
		GetPosition().Y = ReadDouble();
		GetPosition().Z = ReadDouble();
		SetScaleFactor(ReadDouble());
		SetFlags(ReadInt32());
	}
}
