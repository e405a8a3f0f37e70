/*
 * Builds a polygon mesh record by reading its fields from a bit stream in a fixed order in the
 * constructor: a handle, three 3D points, two flag bits and, only when the second flag is set, a
 * vertex count followed by that many vertices. Each vertex reads itself from the same reader, so
 * the stream position moves on as the record is parsed.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Cad.CadObjects;

internal class CadPolygonMesh2 : CadEntityData
{
    public long Handle;
    public Cad3DPoint FirstPoint;
    public Cad3DPoint SecondPoint;
    public Cad3DPoint ThirdPoint;
    public bool IsClosed;
    public bool HasVertices;
    public int VertexCount;
    public PointArrayEntity[] Vertices;

    public CadPolygonMesh2(BitStreamReader reader)
    {
        Read(reader);
    }

    private void Read(BitStreamReader reader)
    {
        ReadHandle(reader);
        FirstPoint = new Cad3DPoint();
        reader.Read3DPointInto(FirstPoint);
        SecondPoint = new Cad3DPoint();
        reader.Read3DPointInto(SecondPoint);
        ThirdPoint = new Cad3DPoint();
        reader.Read3DPointInto(ThirdPoint);
        IsClosed = reader.ReadBit();
        HasVertices = reader.ReadBit();
        // When the flag is clear, VertexCount stays 0 and Vertices stays null.
        if (!HasVertices)
        {
            return;
        }
        VertexCount = reader.ReadInt();
        // A negative count is rejected before any list is sized or looped over.
        if (VertexCount < 0)
        {
            throw new InvalidDataException();
        }
        List<PointArrayEntity> vertices = new List<PointArrayEntity>();
        for (int i = 0; i < VertexCount; i++)
        {
            vertices.Add(new PointArrayEntity(reader));
        }
        Vertices = vertices.ToArray();
    }

    /// <summary>
    /// This is virtual so a derived record can read its handle differently, and Read calls it
    /// first, before the points.
    /// </summary>
    protected virtual void ReadHandle(BitStreamReader reader)
    {
        Handle = reader.ReadInt();
    }
}
