/*
 * Holds one brush's style, colors, hatch style, texture bytes and wrap mode. The fields are filled
 * by one of the read methods or by the setters, and CreateBrush builds a drawable brush from them.
 * The texture readers force the texture style with tile wrapping, while the other readers take the
 * style from the record. CreateBrush keeps the brush it builds in a field, so a later call for a
 * pattern-family style returns that earlier brush.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BrushRecord : IVersionedItem
{
    private int version;
    private sf brushStyle;
    private ArgbColor foreColor;
    private ArgbColor backColor;
    private dzd hatchStyle;
    private BrushBase brush;
    private byte[] textureData;
    private WrapMode wrapMode;

    /// <summary>
    /// The defaults give a solid brush. backColor is set nowhere else except SetBackColor, so a
    /// hatched brush read from a record uses this value as its background unless it is set.
    /// </summary>
    internal BrushRecord()
      : base()
    {
      brushStyle = sf.Solid;
      foreColor = ArgbColor.ckbi;
      backColor = ArgbColor.Color00000000;
      hatchStyle = dzd.Horizontal;
    }

    /// <summary>
    /// Reads a 16-bit style, an RGB color and a 16-bit hatch style in that order, leaving the
    /// version and back color unchanged.
    /// </summary>
    internal void ReadBrushHeader(ImageBinaryReader a)
    {
      this.brushStyle = (sf) a.ReadInt16();
      this.foreColor = a.ReadRgb();
      this.hatchStyle = (dzd) a.ReadInt16();
    }

    internal void ReadTexture(ImageBinaryReader a)
    {
      this.brushStyle = sf.Texture;
      this.wrapMode = WrapMode.Tile;
      // Asks for as many bytes as the whole stream holds, so everything from the current position
      // to the end becomes the texture.
      this.textureData = a.ReadBytes((int) a.BaseStream.Length);
    }

    internal void ReadRemainingTexture(ImageBinaryReader a)
    {
      this.brushStyle = sf.Texture;
      this.wrapMode = WrapMode.Tile;
      // Counts the bytes left in the stream; for example, Length 1000 at Position 40 gives 960
      // bytes to WrapDibAsBitmap.
      int length = (int) (a.BaseStream.Length - a.BaseStream.Position);
      this.textureData = ImageFormatDetector.WrapDibAsBitmap(a, length);
    }

    internal void ReadFillRecord(GraphicsBinaryReader a)
    {
      // Unlike the 16-bit header reader, this reader takes a version and reads the style and hatch
      // style as 32-bit values.
      this.version = a.ReadInt32();
      this.brushStyle = (sf) a.ReadUInt32();
      this.foreColor = a.ReadColor();
      this.hatchStyle = (dzd) a.ReadInt32();
    }

    internal void ReadDibTexture(GraphicsBinaryReader a)
    {
      // Offsets in this record are measured from a base 8 bytes before the current position. For
      // example, at Position 108 the base is 100, and a first offset of 40 seeks to 140 before the
      // texture is read.
      long num1 = a.BaseStream.Position - 8L;
      this.version = a.ReadInt32();
      this.brushStyle = sf.Texture;
      this.wrapMode = WrapMode.Tile;
      a.ReadInt32();
      int count1 = a.ReadInt32();
      int count2 = a.ReadInt32();
      a.ReadInt32();
      int count3 = a.ReadInt32();
      long num2 = num1 + (long) count1;
      a.BaseStream.Position = num2;
      this.textureData = ImageFormatDetector.WrapDibWithExtraData(a, count2, count3);
    }

    internal BrushBase CreateBrush(Transform2D a)
    {
      switch (this.brushStyle)
      {
        case sf.Solid:
          this.brush = new SolidBrushHolder(this.foreColor);
          break;
        case sf.Null:
          // Null returns null without touching the brush kept from an earlier call.
          return null;
        case sf.Hatched:
          this.brush = new HatchBrush2((HatchStyle) this.hatchStyle, this.foreColor, this.backColor);
          break;
        case sf.Texture:
          ImageTextureBrush textureBrush = new ImageTextureBrush(this.textureData, this.wrapMode);
          // Only texture brushes use the transform passed in; solid and hatched brushes ignore it.
          textureBrush.SetTransform(a);
          this.brush = textureBrush;
          break;
        // Pattern-family styles build nothing and fall through to return whatever brush an earlier
        // call left in the field, or null if there is none.
        case sf.Pattern:
        case sf.Indexed:
        case sf.DibPattern:
        case sf.DibPatternPt:
        case sf.Pattern8X8:
        case sf.DibPattern8X8:
        case sf.MonoPattern:
          break;
      }
      return this.brush;
    }

    FontKind IVersionedItem.GetTag()
    {
      return FontKind.Brush;
    }

    public int GetVersion()
    {
      return this.version;
    }

    public void SetVersion(int value)
    {
      this.version = value;
    }

    internal sf GetBrushStyle()
    {
      return this.brushStyle;
    }

    internal void SetBrushStyle(sf value)
    {
      this.brushStyle = value;
    }

    internal ArgbColor GetForeColor()
    {
      return this.foreColor;
    }

    internal void SetForeColor(ArgbColor value)
    {
      this.foreColor = value;
    }

    internal ArgbColor GetBackColor()
    {
      return this.backColor;
    }

    internal void SetBackColor(ArgbColor value)
    {
      this.backColor = value;
    }

    internal dzd GetHatchStyle()
    {
      return this.hatchStyle;
    }

    internal void SetHatchStyle(dzd value)
    {
      this.hatchStyle = value;
    }
}
