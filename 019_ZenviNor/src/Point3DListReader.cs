/*
 * Reads a count-prefixed list of 3D points from a byte array.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using System.Collections.Generic;

internal class Point3DListReader : ByteStreamReader3
{
	private List<Cad3DPoint> points;

	public Point3DListReader(byte[] data) : base(data)
	{
		SetOwner(RecordKind2.PointList);
		points = new List<Cad3DPoint>();
	}

	public List<Cad3DPoint> GetPoints()
	{
		return points;
	}

	public void SetPoints(List<Cad3DPoint> value)
	{
		points = value;
	}

	public override void Reset()
	{
		// Reads an Int32 count, then X, Y and Z doubles for each point, appending to the existing
		// list. A zero or negative count adds nothing.
		int count = ReadInt32();
		int index = 0;
		while (index < count)
		{
			var point = new Cad3DPoint();
			point.X = ReadDouble();
			point.Y = ReadDouble();
			point.Z = ReadDouble();
			GetPoints().Add(point);
			index++;
		}
	}
}
