/*
 * Reads a GlbNode's values once, at construction, into read-only fields and exposes them through
 * IDrawingSettings accessors. Every capability flag is constant except HasClip, which depends on
 * the node.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class RasterContext : IDrawingSettings
{
  private readonly bool hasClip;
  private readonly ColorMode8 palette;
  private readonly int frameIndex;
  private readonly ImageHeader3 settings;
  private readonly IntRectangle bounds;
  private readonly float scaleX;
  private readonly float scaleY;
  private readonly int width;
  private readonly int height;
  private readonly int padding;
  private readonly int offset;

  public RasterContext(GlbNode mleaderObj)
  {
    // This is true when the node has a body at construction, and it does not change if the node
    // changes later.
    this.hasClip = mleaderObj.GetBody() != null;
    this.palette = mleaderObj.CreateMetadata();
    this.frameIndex = 0;
    this.bounds = mleaderObj.GetDataBuffer().bbng();
    this.scaleX = mleaderObj.GetAngle();
    this.scaleY = mleaderObj.GetOpacity();
    // The same dvrj value also becomes the header depth below. Convert.ToInt32 throws
    // OverflowException if the value exceeds int.MaxValue.
    this.width = Convert.ToInt32((object) mleaderObj.GetHeader().dvrj());
    // The height is twice the dvrl value: for example, 300 gives 600. If the product exceeds
    // int.MaxValue, Convert.ToInt32 throws and construction fails.
    this.height = Convert.ToInt32(mleaderObj.GetHeader().dvrl() * 2U);
    this.padding = 0;
    this.offset = 0;
    ImageHeader3 header = new ImageHeader3();
    // Each Convert.ToInt16 throws OverflowException for values outside -32768..32767, so any
    // header field beyond that range makes the constructor fail.
    header.SetHeight(Convert.ToInt16(mleaderObj.GetHeader().dvrh()));
    header.SetOffset(Convert.ToInt32(mleaderObj.GetHeader().dvrl()));
    header.SetWidth(Convert.ToInt16((object) mleaderObj.GetHeader().dvrf()));
    header.SetDepth(Convert.ToInt16((object) mleaderObj.GetHeader().dvrj()));
    header.SetLength(Convert.ToInt16(mleaderObj.GetHeader().dvrp()));
    header.SetCount(Convert.ToInt16(mleaderObj.GetHeader().dvrn()));
    this.settings = header;
  }

  [SpecialName]
  public ColorMode8 Palette() => this.palette;

  [SpecialName]
  public int FrameIndex() => this.frameIndex;

  [SpecialName]
  public ImageHeader3 Settings() => this.settings;

  [SpecialName]
  public IntRectangle Bounds() => this.bounds;

  [SpecialName]
  public float ScaleX() => this.scaleX;

  [SpecialName]
  public float ScaleY() => this.scaleY;

  [SpecialName]
  public int Width() => this.width;

  [SpecialName]
  public int Height() => this.height;

  [SpecialName]
  public int Padding() => this.padding;

  [SpecialName]
  public int Offset() => this.offset;

  /// <summary>
  /// These flags describe every instance in the same way, so callers always see a non-animated,
  /// non-alpha, unindexed, uncompressed, untiled, supported source.
  /// </summary>
  public bool IsAnimated() => false;

  public bool HasAlpha() => false;

  public bool IsIndexed() => false;

  public bool IsCompressed() => false;

  public bool IsPremultiplied() => false;

  public bool IsTiled() => false;

  public bool IsSupported() => true;

  [SpecialName]
  public bool HasClip() => this.hasClip;
}
