/*
 * Describes a fill as solid, hatched or texture, filled in by one of several readers, and turns it
 * into a brush in CreateHandler. The header readers set the kind, the primary color and the hatch
 * style, while the tile readers switch the kind to Texture with tiling and load bitmap bytes.
 * CreateHandler builds the brush that matches whatever kind the last reader or setter left.
 */
#nullable disable

internal sealed class TileRecord : IConfigurable
{
  private int level;
  private EntryFlags kind;
  private ArgbColor3 layout;
  private ArgbColor3 altLayout;
  private HatchKind flags;
  private Brush3 brush;
  private byte[] tileBytes;
  private WrapMode2 wrapMode;

  /// <summary>
  /// With no read, the record is a solid white fill; the alternate color starts transparent and
  /// only its setter changes it.
  /// </summary>
  internal TileRecord()
  {
    this.kind = EntryFlags.Solid;
    this.layout = ArgbColor3.White;
    this.altLayout = ArgbColor3.Transparent;
    this.flags = HatchKind.Horizontal;
  }

  internal void ReadHeader(ImageDataReader reader)
  {
    this.kind = (EntryFlags) reader.ReadInt16();
    this.layout = reader.ReadRgbColor();
    this.flags = (HatchKind) reader.ReadInt16();
  }

  internal void ReadTileBytes(ImageDataReader reader)
  {
    this.kind = EntryFlags.Texture;
    this.wrapMode = WrapMode2.Tile;
    // The count is the whole stream length, not what remains after the current position.
    this.tileBytes = reader.ReadBytes((int) reader.BaseStream.Length);
  }

  internal void ReadTileRemainder(ImageDataReader reader)
  {
    this.kind = EntryFlags.Texture;
    this.wrapMode = WrapMode2.Tile;
    // Here the count is only what remains from the current position to the end.
    int length = (int) (reader.BaseStream.Length - reader.BaseStream.Position);
    this.tileBytes = ImageFormatDetector.ReadBitmapBytes(reader, length);
  }

  internal void ReadExtended(ExtendedBinaryReader reader)
  {
    this.level = reader.ReadInt32();
    this.kind = (EntryFlags) reader.ReadUInt32();
    this.layout = reader.ReadRgbColor();
    this.flags = (HatchKind) reader.ReadInt32();
  }

  internal void ReadBlock(ExtendedBinaryReader reader)
  {
    // Offsets in the block count from 8 bytes before the current position: at position 108 with
    // offset 24, the bitmap is read from 124.
    int blockStart = (int) reader.BaseStream.Position - 8;
    this.level = reader.ReadInt32();
    this.kind = EntryFlags.Texture;
    this.wrapMode = WrapMode2.Tile;
    // The unnamed integers between level, offset, width and height are read only to advance the
    // stream.
    reader.ReadInt32();
    int offset = reader.ReadInt32();
    int width = reader.ReadInt32();
    reader.ReadInt32();
    int height = reader.ReadInt32();
    reader.BaseStream.Position = (long) (blockStart + offset);
    this.tileBytes = ImageFormatDetector.ReadBitmapBytesWithPalette(reader, width, height);
  }

  internal Brush3 CreateHandler(Transform2 transform)
  {
    switch (this.kind)
    {
      // Null returns null without touching the stored brush.
      case EntryFlags.Null:
        return null;
      case EntryFlags.Solid:
        this.brush = new SolidFill(this.layout);
        break;
      case EntryFlags.Hatched:
        this.brush = new HatchEntityAdapter((HatchStyle2) this.flags, this.layout, this.altLayout);
        break;
      default:
        // A kind not handled here returns the brush from any earlier call, or null.
        if (this.kind != EntryFlags.Texture)
          break;
        TextureData texture = new TextureData(this.tileBytes, this.wrapMode);
        // Only textures use the transform; solid and hatched brushes do not receive it.
        texture.SetTransform(transform);
        this.brush = texture;
        break;
    }
    return this.brush;
  }

  FontFamily IConfigurable.GetConfig() => FontFamily.Fill;

  public int GetLevel() => this.level;

  public void SetLevel(int value) => this.level = value;

  internal EntryFlags GetKind() => this.kind;

  internal void SetKind(EntryFlags value) => this.kind = value;

  internal ArgbColor3 GetLayout() => this.layout;

  internal void SetLayout(ArgbColor3 value) => this.layout = value;

  internal ArgbColor3 GetAltLayout() => this.altLayout;

  internal void SetAltLayout(ArgbColor3 value) => this.altLayout = value;

  internal HatchKind GetFlags() => this.flags;

  internal void SetFlags(HatchKind value) => this.flags = value;
}
