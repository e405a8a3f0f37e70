/// <summary>
/// Holds one fixed-layout binary record of a class index, a kind, sizes, handles, coordinates and
/// nested packed values, filled by Read from a BinaryReader. Read consumes the fields strictly in
/// declaration order and reads the nested FlagSet16, PackedOptions2, Point2D6, PackedFlags47 and
/// SmallPackedFlags values through their own readers. Reordering either the fields or the reads
/// changes which bytes each field gets. The primitive fields alone take 148 bytes.
/// </summary>
internal struct DimensionRecord3
{
    public uint ClassIndex;

    public ObjectKind4 Kind;

    public int ExtendedDataSize;

    public int ReactorCount;

    public int XdataSize;

    public uint OwnerHandle;

    public uint FirstReactorHandle;

    public uint SoftOwnerHandle;

    public uint HardOwnerHandle;

    public uint LayerHandle;

    public double Coordinate1;

    public double Coordinate2;

    public double Coordinate3;

    public double Coordinate4;

    public double Coordinate5;

    public FlagSet16 Transform;

    public PackedOptions2 Vector;

    public Point2D6 FirstPoint;

    public Point2D6 SecondPoint;

    public long Ticks;

    public uint ColorHandle;

    public int Mode;

    public uint Index1;

    public uint Index2;

    public int Count;

    public uint Reference1;

    public uint Reference2;

    public int Style;

    public uint Id;

    public double Weight;

    public PackedFlags47 Extrusion;

    public double Value1;

    public double Value2;

    public SmallPackedFlags Options;

    /// <summary>
    /// Because this is a struct method, it fills the copy it is called on and returns that copy, so
    /// callers keep the result, as in new DimensionRecord3().Read(reader).
    /// </summary>
    public DimensionRecord3 Read(System.IO.BinaryReader reader)
    {
        this.ClassIndex = reader.ReadUInt32();
        // The kind is cast from the raw integer with no range check, so undefined values pass
        // through.
        this.Kind = (ObjectKind4)reader.ReadInt32();
        this.ExtendedDataSize = reader.ReadInt32();
        this.ReactorCount = reader.ReadInt32();
        this.XdataSize = reader.ReadInt32();
        this.OwnerHandle = reader.ReadUInt32();
        this.FirstReactorHandle = reader.ReadUInt32();
        this.SoftOwnerHandle = reader.ReadUInt32();
        this.HardOwnerHandle = reader.ReadUInt32();
        this.LayerHandle = reader.ReadUInt32();
        this.Coordinate1 = reader.ReadDouble();
        this.Coordinate2 = reader.ReadDouble();
        this.Coordinate3 = reader.ReadDouble();
        this.Coordinate4 = reader.ReadDouble();
        this.Coordinate5 = reader.ReadDouble();
        this.Transform = new FlagSet16().Read(reader);
        this.Vector = new PackedOptions2().Read(reader);
        this.FirstPoint = new Point2D6().ReadFrom(reader);
        this.SecondPoint = new Point2D6().ReadFrom(reader);
        // Read as a raw Int64, with no conversion.
        this.Ticks = reader.ReadInt64();
        this.ColorHandle = reader.ReadUInt32();
        this.Mode = reader.ReadInt32();
        this.Index1 = reader.ReadUInt32();
        this.Index2 = reader.ReadUInt32();
        this.Count = reader.ReadInt32();
        this.Reference1 = reader.ReadUInt32();
        this.Reference2 = reader.ReadUInt32();
        this.Style = reader.ReadInt32();
        this.Id = reader.ReadUInt32();
        this.Weight = reader.ReadDouble();
        this.Extrusion = new PackedFlags47().ReadFrom(reader);
        this.Value1 = reader.ReadDouble();
        this.Value2 = reader.ReadDouble();
        this.Options = new SmallPackedFlags().Read(reader);
        return this;
    }
}
