/// <summary>
/// Reads one element record from a binary stream into a struct. The fields come in this order: a
/// flagged header, an origin matrix, an extent point, a kind and flags read as two 32-bit integers,
/// and then a run of sub-records. The Label entry found among those sub-records fills Label.
/// </summary>
internal struct ElementRecord3 : RecordBase6
{
    private FlaggedRecord page;
    public Matrix3x3 Origin;
    public Point3D4 Extent;
    public ZenviNor.FileFormats.Dgn.V8.Model.Structs.RalnonoType Kind;
    public uint Flags;
    public string Label;
    public ColorTable2[] Points;

    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public ElementRecord3 Read(System.IO.BinaryReader reader)
    {
        FlaggedRecord header = default(FlaggedRecord);
        // The header is read first because its value is passed to ReadRecords below, and the
        // sub-record run depends on it.
        SetPage(header.ReadFrom(reader));
        Matrix3x3 matrix = default(Matrix3x3);
        Origin = matrix.ReadMatrix(reader);
        Point3D4 point = default(Point3D4);
        Extent = point.ReadFrom(reader);
        Kind = (ZenviNor.FileFormats.Dgn.V8.Model.Structs.RalnonoType)(int)reader.ReadUInt32();
        Flags = reader.ReadUInt32();
        Points = RecordReader7.ReadRecords(reader, GetPage(), false);
        Label = RecordReader7.FindValue(Points, NameKey2.Label);
        // Because this is a struct, the caller gets a copy and must use the returned value.
        return this;
    }
}
