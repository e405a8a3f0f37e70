/*
 * Reads a count-prefixed list of 3D points, each stored as three doubles, from a byte stream
 * marked as belonging to the entities section.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class PointList2 : ByteStreamReader3
{
	private List<Cad3DPoint> points;

	public PointList2(byte[] streamBytes)
		: base(streamBytes)
	{
		SetOwner(RecordKind2.EntitiesSection);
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
		// Points are appended to the current list, which is not cleared first, and a count of zero
		// or less reads nothing.
		int num = ReadInt32();
		for (int i = 0; i < num; i++)
		{
			Cad3DPoint cad3DPoint = new Cad3DPoint();
			cad3DPoint.X = ReadDouble();
			cad3DPoint.Y = ReadDouble();
			cad3DPoint.Z = ReadDouble();
			GetPoints().Add(cad3DPoint);
		}
	}
}
