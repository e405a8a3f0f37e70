/*
 * Parses a fixed binary layout into point-set fields: Reset reads two 3D points, a vertex count
 * followed by that many 2D points, two matrices, two integers, two doubles and a final integer, in
 * that order. The constructor records the buffer length that bounds the vertex count and creates
 * the point objects and vertex list that Reset fills.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadPointSetObject : ByteStreamReader3
{
	private Cad3DPoint firstPoint;
	private Cad3DPoint secondPoint;
	private List<Cad2DPoint> vertices;
	private Matrix4 firstHandle;
	private Matrix4 secondHandle;
	private int flagOne;
	private int flagTwo;
	private double scaleOne;
	private double scaleTwo;
	private int mode;
	private readonly int dataLength;
	public CadPointSetObject(byte[] data)
		: base(data)
	{
		// A null buffer gives length zero, which later caps the vertex count at zero.
		this.dataLength = data != null ? data.Length : 0;
		SetOwner((RecordKind2)27);
		SetFirstPoint(new Cad3DPoint());
		SetSecondPoint(new Cad3DPoint());
		SetVertices(new List<Cad2DPoint>());
	}
	public Cad3DPoint GetFirstPoint()
	{
		return this.firstPoint;
	}
	public void SetFirstPoint(Cad3DPoint value)
	{
		this.firstPoint = value;
	}
	public Cad3DPoint GetSecondPoint()
	{
		return this.secondPoint;
	}
	public void SetSecondPoint(Cad3DPoint value)
	{
		this.secondPoint = value;
	}
	public List<Cad2DPoint> GetVertices()
	{
		return this.vertices;
	}
	public void SetVertices(List<Cad2DPoint> value)
	{
		this.vertices = value;
	}
	public Matrix4 GetFirstHandle()
	{
		return this.firstHandle;
	}
	public void SetFirstHandle(Matrix4 value)
	{
		this.firstHandle = value;
	}
	public Matrix4 GetSecondHandle()
	{
		return this.secondHandle;
	}
	public void SetSecondHandle(Matrix4 value)
	{
		this.secondHandle = value;
	}
	public int GetFlagOne()
	{
		return this.flagOne;
	}
	public void SetFlagOne(int value)
	{
		this.flagOne = value;
	}
	public int GetFlagTwo()
	{
		return this.flagTwo;
	}
	public void SetFlagTwo(int value)
	{
		this.flagTwo = value;
	}
	public double GetScaleOne()
	{
		return this.scaleOne;
	}
	public void SetScaleOne(double value)
	{
		this.scaleOne = value;
	}
	public double GetScaleTwo()
	{
		return this.scaleTwo;
	}
	public void SetScaleTwo(double value)
	{
		this.scaleTwo = value;
	}
	public int GetMode()
	{
		return this.mode;
	}
	public void SetMode(int value)
	{
		this.mode = value;
	}
	/// <summary>
	/// Reset appends to the existing vertex list rather than replacing it, so a second call keeps
	/// the first call's vertices.
	/// </summary>
	public override void Reset()
	{
		GetFirstPoint().X = ReadDouble();
		GetFirstPoint().Y = ReadDouble();
		GetFirstPoint().Z = ReadDouble();
		GetSecondPoint().X = ReadDouble();
		GetSecondPoint().Y = ReadDouble();
		GetSecondPoint().Z = ReadDouble();
		int num = ReadInt32();
		// Each vertex takes 16 bytes, so a 100-byte buffer allows at most 6 vertices and a stored
		// count of 1000 is cut to 6; a negative count reads none.
		int maxVertices = this.dataLength / (2 * sizeof(double));
		if (num > maxVertices)
		{
			num = maxVertices;
		}
		for (int i = 0; i < num; i++)
		{
			Cad2DPoint item = new Cad2DPoint();
			item.X = ReadDouble();
			item.Y = ReadDouble();
			GetVertices().Add(item);
		}
		SetFirstHandle(ReadMatrix4());
		SetSecondHandle(ReadMatrix4());
		SetFlagOne(ReadInt32());
		SetFlagTwo(ReadInt32());
		SetScaleOne(ReadDouble());
		SetScaleTwo(ReadDouble());
		SetMode(ReadInt32());
	}
}
