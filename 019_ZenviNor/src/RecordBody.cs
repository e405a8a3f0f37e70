/*
 * Parses one fixed-layout binary record. Its contents are a flagged header, versions, four
 * offsets, nested flag, point, matrix and table structures, four 64-bit tick values, edges, color
 * and stroke values, and finally child records. ReadFrom fills fields strictly in stream order, so
 * each field's position depends on the byte size of everything read before it. The header is read
 * first and kept for reading the children.
 */
using System.IO;

internal struct RecordBody
{
  /// <summary>
  /// Set only inside ReadFrom through SetHeader, and needed again at the end to read the children.
  /// </summary>
  private FlaggedRecord headerRecord;
  public ushort majorVersion;
  public ushort minorVersion;
  public uint firstOffset;
  public uint secondOffset;
  public uint thirdOffset;
  public uint fourthOffset;
  public CompactFlags palette;
  public PackedFlags7 colorTable;
  public uint checksum;
  public BitFlags4 origin;
  public BitFlags bounds;
  public BitFlags4 pivot;
  public BitFlags4 anchor;
  public double scaleX;
  public double scaleY;
  public double skewX;
  public double skewY;
  public Point3D4 matrix;
  public double rotation;
  public TableHeader pathData;
  public long createdTicks;
  public long modifiedTicks;
  public long thirdTicks;
  public long fourthTicks;
  public double left;
  public double top;
  public double right;
  public double bottom;
  public ulong fileId;
  public Point3D4 clipMatrix;
  public Matrix3x3 gradient;
  public double opacity;
  public double hue;
  public double saturation;
  public Point2D6 shadow;
  public Point3D4 maskMatrix;
  public double blurRadius;
  public double spread;
  public double tolerance;
  public ByteTriplet effect;
  /// <summary>
  /// These two are read only to advance the stream past their bytes; nothing else in the struct
  /// uses them.
  /// </summary>
  private byte reservedByte;
  private int reservedInt;
  public double dashOffset;
  public double dashLength;
  public double miterLimit;
  public double lineWidth;
  public double lineScale;
  public ColorTable2[] children;

  public FlaggedRecord GetHeader()
  {
    return this.headerRecord;
  }

  private void SetHeader(FlaggedRecord value)
  {
    this.headerRecord = value;
  }

  /// <summary>
  /// Mutates this instance and returns a copy of it. If it is called on a readonly field, the
  /// mutation lands on a defensive copy, so only the returned value is reliable.
  /// </summary>
  public RecordBody ReadFrom(
    BinaryReader br)
  {
    // Each nested structure is read through a fresh default instance; the filled value it returns
    // is what gets stored.
    FlaggedRecord flaggedRecord = default(FlaggedRecord);
    this.SetHeader(flaggedRecord.ReadFrom(br));
    this.majorVersion = br.ReadUInt16();
    this.minorVersion = br.ReadUInt16();
    this.firstOffset = br.ReadUInt32();
    this.secondOffset = br.ReadUInt32();
    this.thirdOffset = br.ReadUInt32();
    this.fourthOffset = br.ReadUInt32();

    CompactFlags compactFlags = default(CompactFlags);
    this.palette = compactFlags.ReadFrom(br);
    PackedFlags7 packedFlags = default(PackedFlags7);
    this.colorTable = packedFlags.ReadFrom(br);
    this.checksum = br.ReadUInt32();

    BitFlags4 bitFlags4 = default(BitFlags4);
    this.origin = bitFlags4.Read(br);

    BitFlags bitFlags = default(BitFlags);
    this.bounds = bitFlags.ReadFrom(br);

    BitFlags4 bitFlags4_1 = default(BitFlags4);
    this.pivot = bitFlags4_1.Read(br);

    BitFlags4 bitFlags4_2 = default(BitFlags4);
    this.anchor = bitFlags4_2.Read(br);

    this.scaleX = br.ReadDouble();
    this.scaleY = br.ReadDouble();
    this.skewX = br.ReadDouble();
    this.skewY = br.ReadDouble();

    Point3D4 point3D = default(Point3D4);
    this.matrix = point3D.ReadFrom(br);
    this.rotation = br.ReadDouble();

    TableHeader tableHeader = default(TableHeader);
    this.pathData = tableHeader.Read(br);
    this.createdTicks = br.ReadInt64();
    this.modifiedTicks = br.ReadInt64();
    this.thirdTicks = br.ReadInt64();
    this.fourthTicks = br.ReadInt64();
    this.left = br.ReadDouble();
    this.top = br.ReadDouble();
    this.right = br.ReadDouble();
    this.bottom = br.ReadDouble();
    this.fileId = br.ReadUInt64();
    // The shared Point3D4 local is reset to default before each of its three reads, so each read
    // of matrix, clipMatrix and maskMatrix starts from zeroed fields.
    point3D = default(Point3D4);
    this.clipMatrix = point3D.ReadFrom(br);

    Matrix3x3 matrix3x3 = default(Matrix3x3);
    this.gradient = matrix3x3.ReadMatrix(br);
    this.opacity = br.ReadDouble();
    this.hue = br.ReadDouble();
    this.saturation = br.ReadDouble();

    Point2D6 point2D = default(Point2D6);
    this.shadow = point2D.ReadFrom(br);
    point3D = default(Point3D4);
    this.maskMatrix = point3D.ReadFrom(br);
    this.blurRadius = br.ReadDouble();
    this.spread = br.ReadDouble();
    this.tolerance = br.ReadDouble();

    ByteTriplet byteTriplet = default(ByteTriplet);
    this.effect = byteTriplet.ReadFrom(br);
    this.reservedByte = br.ReadByte();
    this.reservedInt = br.ReadInt32();
    this.dashOffset = br.ReadDouble();
    this.dashLength = br.ReadDouble();
    this.miterLimit = br.ReadDouble();
    this.lineWidth = br.ReadDouble();
    this.lineScale = br.ReadDouble();

    // Children come last and depend on the header from the start of the record. Reading any field
    // out of order would misplace them and everything else.
    this.children = RecordReader7.ReadRecords(br, this.GetHeader(), false);
    return this;
  }
}
