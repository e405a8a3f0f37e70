using System.Collections.Generic;

using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Reads a list of 3D points from binary data.
/// </summary>
internal class Point3DListReader : BinaryBufferReader
{
    private List<CadPoint> points;

    /// <summary>
    /// Initializes a new instance of the <see cref="Point3DListReader"/> class.
    /// </summary>
    /// <param name="data">The data.</param>
    public Point3DListReader(byte[] data)
        : base(data)
    {
        // Marks the data as a point list before any read.
        SetOwner(BinaryRecordType.PointList);
        points = new List<CadPoint>();
    }

    /// <summary>
    /// Gets the point values.
    /// </summary>
    public List<CadPoint> GetPoints()
    {
        return points;
    }

    /// <summary>
    /// Sets the point values.
    /// </summary>
    public void SetPoints(List<CadPoint> value)
    {
        points = value;
    }

    /// <summary>
    /// Reads the points.
    /// </summary>
    public override void Initialize()
    {
        // The leading 32-bit count controls how many triples follow; a value of zero or less reads
        // nothing further.
        int count = this.ReadInt32();

        for (int i = 0; i < count; i++)
        {
            // Each point takes 24 bytes as X, Y, Z doubles in that order, so a count of 3 consumes
            // 76 bytes including the count.
            CadPoint point = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
            point.GetXSource().SetValue(this.ReadDouble());
            point.GetYSource().SetValue(this.ReadDouble());
            point.GetZAttribute().SetValue(this.ReadDouble());
            // Points are appended, so calling this twice accumulates both reads in the same list.
            this.GetPoints().Add(point);
        }
    }
}
