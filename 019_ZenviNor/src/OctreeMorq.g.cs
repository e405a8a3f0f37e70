internal sealed class RasterOptions : ImageOptionsBase2
{
  private GridBox key;
  private int width;
  private int height;
  private int offsetX;
  private int offsetY;
  private RasterOperation fillMode;
  private int alpha;
  private int opacity;

  private AffineMatrix2 palette;
  private PackedColor5 colorSpace;
  private DibColorUsage blendMode;
  private uint clipLeft;
  private uint clipTop;
  private uint clipRight;
  private uint clipBottom;
  private int rotation;
  private int flags;
  private ImageBlock clipRegion;

  internal GridBox GetKey()
  {
    return key;
  }

  internal void SetKey(GridBox value)
  {
    key = value;
  }

  internal int GetWidth()
  {
    return width;
  }

  internal void SetWidth(int value)
  {
    width = value;
  }

  internal int GetHeight()
  {
    return height;
  }

  internal void SetHeight(int value)
  {
    height = value;
  }

  internal int GetOffsetX()
  {
    return offsetX;
  }

  internal void SetOffsetX(int value)
  {
    offsetX = value;
  }

  internal int GetOffsetY()
  {
    return offsetY;
  }

  internal void SetOffsetY(int value)
  {
    offsetY = value;
  }

  internal RasterOperation GetFillMode()
  {
    return fillMode;
  }

  internal void SetFillMode(RasterOperation value)
  {
    fillMode = value;
  }

  internal int GetAlpha()
  {
    return alpha;
  }

  internal void SetAlpha(int value)
  {
    alpha = value;
  }

  internal int GetOpacity()
  {
    return opacity;
  }

  internal void SetOpacity(int value)
  {
    opacity = value;
  }

  internal AffineMatrix2 GetPalette()
  {
    return palette;
  }

  internal void SetPalette(AffineMatrix2 value)
  {
    palette = value;
  }

  internal PackedColor5 GetColorSpace()
  {
    return colorSpace;
  }

  internal void SetColorSpace(PackedColor5 value)
  {
    colorSpace = value;
  }

  internal DibColorUsage GetBlendMode()
  {
    return blendMode;
  }

  internal void SetBlendMode(DibColorUsage value)
  {
    blendMode = value;
  }

  internal uint GetClipLeft()
  {
    return clipLeft;
  }

  internal void SetClipLeft(uint value)
  {
    clipLeft = value;
  }

  internal uint GetClipTop()
  {
    return clipTop;
  }

  internal void SetClipTop(uint value)
  {
    clipTop = value;
  }

  internal uint GetClipRight()
  {
    return clipRight;
  }

  internal void SetClipRight(uint value)
  {
    clipRight = value;
  }

  internal uint GetClipBottom()
  {
    return clipBottom;
  }

  internal void SetClipBottom(uint value)
  {
    clipBottom = value;
  }

  internal int GetRotation()
  {
    return rotation;
  }

  internal void SetRotation(int value)
  {
    rotation = value;
  }

  internal int GetFlags()
  {
    return flags;
  }

  internal void SetFlags(int value)
  {
    flags = value;
  }

  internal ImageBlock GetClipRegion()
  {
    return clipRegion;
  }

  internal void SetClipRegion(ImageBlock value)
  {
    clipRegion = value;
  }

  protected bool EqualsState(RasterOptions other)
  {
    return EqualsOptions(other) && object.Equals((object) key, (object) other.key) && width == other.width && height == other.height && offsetX == other.offsetX && offsetY == other.offsetY && fillMode == other.fillMode && alpha == other.alpha && opacity == other.opacity && object.Equals((object) palette, (object) other.palette) && object.Equals((object) colorSpace, (object) other.colorSpace) && blendMode == other.blendMode && clipLeft == other.clipLeft && clipTop == other.clipTop && clipRight == other.clipRight && clipBottom == other.clipBottom && rotation == other.rotation && flags == other.flags && object.Equals((object) clipRegion, (object) other.clipRegion);
  }

  public override bool Equals(object obj)
  {
    if (obj == null)
      return false;
    if ((object) this == obj)
      return true;
    return obj.GetType() == this.GetType() && this.EqualsState((RasterOptions) obj);
  }

  public override int GetHashCode()
  {
    int hashCode = base.GetHashCode() * 397;
    int num = this.key != null ? this.key.GetHashCode() : 0;
    return (((((((((((((((((hashCode ^ num) * 397 ^ this.width) * 397 ^ this.height) * 397 ^ this.offsetX) * 397 ^ this.offsetY) * 397 ^ (int) this.fillMode) * 397 ^ this.alpha) * 397 ^ this.opacity) * 397 ^ (this.palette != null ? this.palette.GetHashCode() : 0)) * 397 ^ (this.colorSpace != null ? this.colorSpace.GetHashCode() : 0)) * 397 ^ (int) this.blendMode) * 397 ^ (int) this.clipLeft) * 397 ^ (int) this.clipTop) * 397 ^ (int) this.clipRight) * 397 ^ (int) this.clipBottom) * 397 ^ this.rotation) * 397 ^ this.flags) * 397 ^ (this.clipRegion != null ? this.clipRegion.GetHashCode() : 0);
  }
}
