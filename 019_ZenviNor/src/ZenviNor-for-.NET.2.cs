/*
 * Groups independent helpers for a CAD file library: a stream cipher whose state carries over
 * between calls, wrappers and readers that fill layout, viewport and arc-length dimension objects
 * from a DWG object stream in a fixed field order, a table of header byte offsets, and an image
 * resampler. The resampler turns source and target sizes into per-pixel filter weight tables,
 * normalizes them to fixed point, and hands both tables to a row converter that writes an ARGB
 * result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// The RC4 keystream cipher. KeySetup must run before Transform, and the permutation and both
/// indices persist, so consecutive Transform calls continue one keystream rather than restarting
/// it.
/// </summary>
internal sealed class Rc4Cipher
{
  private int indexI;
  private int indexJ;
  private readonly byte[] state = new byte[256];
  public Rc4Cipher()
  {
  }

  public void Transform(byte[] data) => this.Transform(data, 0, data.Length, data, 0);

  public void Transform(byte[] input, byte[] output) => this.Transform(input, 0, input.Length, output, 0);

  public void Transform(byte[] data, int offset, int count) => this.Transform(data, offset, count, data, offset);

  public void Transform(byte[] input, int offset, int count, byte[] output, int outputOffset)
  {
    int end = count + offset;
    for (int index = offset; index < end; ++index)
    {
      // Addition binds tighter than &, so this is (i + 1) & 255. For example, i = 255 wraps to 0,
      // which keeps every state index within 0..255.
      this.indexI = this.indexI + 1 & (int) byte.MaxValue;
      this.indexJ = (int) this.state[this.indexI] + this.indexJ & (int) byte.MaxValue;
      byte swap = this.state[this.indexI];
      this.state[this.indexI] = this.state[this.indexJ];
      this.state[this.indexJ] = swap;
      // The keystream byte is taken after the swap. Input is read before output is written at the
      // same position, so in-place calls through the shorter overloads work.
      output[index - offset + outputOffset] = (byte) ((int) input[index] ^ (int) this.state[(int) this.state[this.indexI] + (int) this.state[this.indexJ] & (int) byte.MaxValue]);
    }
  }

  public void KeySetup(byte[] key) => this.KeySetup(key, 0, key.Length);

  /// <summary>
  /// Calling this again resets the permutation and both indices. The length must be at least 1,
  /// because a zero length makes the modulo below throw.
  /// </summary>
  public void KeySetup(byte[] key, int offset, int length)
  {
    int keyIndex = 0;
    int swapIndex = 0;
    for (int index = 0; index < 256; ++index)
      this.state[index] = (byte) index;
    this.indexI = 0;
    this.indexJ = 0;
    for (int index = 0; index < 256; ++index)
    {
      // The key bytes are reused cyclically, so a 5-byte key feeds bytes 0..4, then 0..4 again,
      // across the 256 steps.
      swapIndex = ((int) key[keyIndex + offset] + (int) this.state[index] + swapIndex) & (int) byte.MaxValue;
      byte swap = this.state[index];
      this.state[index] = this.state[swapIndex];
      this.state[swapIndex] = swap;
      keyIndex = (keyIndex + 1) % length;
    }
  }
}
internal sealed class LayoutAccessor
{
  private FormatSpec spec;
  internal LayoutAccessor(FormatSpec spec) => this.spec = spec;

  /// <summary>
  /// The getters map across names: FetchLabel returns the spec's source, while FetchDescription
  /// returns its label.
  /// </summary>
  public string FetchLabel() => this.spec.GetSource();

  public void StoreLabel(string value) => this.spec.SetSource(value);

  public FontStyles FetchLayout() => this.spec.GetStyle();

  public void StoreLayout(FontStyles value) => this.spec.SetStyle(value);

  public string FetchDescription() => this.spec.GetLabel();

  public string FetchKey() => this.spec.GetTag();
}
internal sealed class CachedObjectHandler : CylinderClassObject
{
  public override void ReadBody()
  {
    // The buffer is cleared before the base body read, so the base reader starts with no leftover
    // content.
    this.ClearBuffer();
    base.ReadBody();
  }

  internal override string ReadText() => this.ReadString();

  protected override void ReadTail()
  {
    // The reader is positioned at the owner handle first, because the base tail read expects to
    // start there.
    this.SeekToOwnerHandle();
    base.ReadTail();
  }
}
internal class LayoutViewportHandler : LayoutRecord
{
  private int viewportCount;

  public override void ReadExtraData(EntityCollection entities)
  {
    long result;
    // The stored handle text is parsed as hexadecimal. If it does not parse, or if the handle does
    // not resolve to a CadViewRecord2, PlotViewName keeps its previous value.
    if (!long.TryParse(this.layout.fpxz(), NumberStyles.HexNumber, (IFormatProvider) null, out result))
      return;
    CadViewRecord2 obj = entities.FindByHandle(result) as CadViewRecord2;
    if (obj != null)
      this.layout.PlotViewName = obj.GetView().Name;
  }

  protected override void OnReadLayoutTail()
  {
    // These three shorts are read in stream order, so reordering them would shift every later
    // field.
    this.layout.ShadePlotMode = (CadShadePlotMode) this.ReadShort();
    this.layout.ShadePlotResolutionLevel = (CadShadePlotResolutionLevel) this.ReadShort();
    this.layout.ShadePlotCustomDpi = this.ReadShort();
  }

  protected override void OnReadUcsData()
  {
    // The count saved here is consumed by OnReadFinalFields, so the UCS step must run before the
    // final fields are read. A zero or negative count adds no handles.
    this.viewportCount = this.ReadInt();
  }

  protected override void OnReadOwnerExtras()
  {
    long num = this.ComputeRelativeHandle(this.ReadObjectRef());
    // The relative reference is resolved to an absolute handle and stored as text, using the same
    // resource format string as the viewport handles.
    this.layout.fpya(num.ToString(ResourceStrings2.GetString(-923316904)));
  }

  protected override void OnReadFinalFields()
  {
    for (int index = 0; index < this.viewportCount; ++index)
    {
      List<string> viewportHandles = this.layout.ViewportHandles;
      long num = this.ComputeRelativeHandle(this.ReadObjectRef());
      // One handle string is appended per counted viewport, in stream order, to the layout's
      // existing list.
      viewportHandles.Add(num.ToString(ResourceStrings2.GetString(-923316904)));
    }
  }
}
internal class ArcLengthDimensionHandler : DimensionObject
{
  private readonly CadArcLengthDimension dimension;

  public ArcLengthDimensionHandler(
    CadArcLengthDimension dimension,
    AcDbObjectType objectType,
    DimensionData data)
    : base(dimension, objectType, data)
  {
    this.dimension = dimension;
  }

  public override bool HasExtendedData()
  {
    // The base fields must be consumed first, even though the base result is ignored. This method
    // always reports true once its own fields are read.
    base.HasExtendedData();
    this.Read3DPointInto(this.dimension.DimLineArcPoint);
    this.Read3DPointInto(this.dimension.ExtensionLine1Point);
    this.Read3DPointInto(this.dimension.ExtensionLine2Point);
    this.Read3DPointInto(this.dimension.ArcCenter);
    // The bit flag is stored as a short, with 1 for set and 0 for clear.
    this.dimension.IsPartial = this.ReadBit() ? (short) 1 : (short) 0;
    this.dimension.StartAngle = this.ReadDoubleField();
    this.dimension.EndAngle = this.ReadDoubleField();
    this.dimension.HasLeader = this.ReadBit() ? (short) 1 : (short) 0;
    this.Read3DPointInto(this.dimension.LeaderPoint1);
    this.Read3DPointInto(this.dimension.LeaderPoint2);
    return true;
  }
}
internal sealed class HeaderWriter11
{
  private BinaryWriter writer;
  public HeaderWriter11(Stream stream)
  {
    // Setting Position requires a seekable stream. Rewinding first makes later writes land at the
    // absolute offsets defined below.
    stream.Position = 0L;
    this.writer = new BinaryWriter(stream);
  }

  /// <summary>
  /// Static initializers run in textual order, so each offset builds on the one before it. The
  /// steps are 4 bytes, with 12-byte gaps after HeaderOffset7 and HeaderOffset16. This gives 24 for
  /// HeaderOffset7, 36 for HeaderOffset8, 68 for HeaderOffset16, 80 for HeaderOffset17 and 84 for
  /// HeaderOffset18.
  /// </summary>
  internal static readonly int HeaderOffset1 = 0;
  internal static readonly int HeaderOffset2 = HeaderWriter11.HeaderOffset1 + 4;
  internal static readonly int HeaderOffset3 = HeaderWriter11.HeaderOffset2 + 4;
  internal static readonly int HeaderOffset4 = HeaderWriter11.HeaderOffset3 + 4;
  internal static readonly int HeaderOffset5 = HeaderWriter11.HeaderOffset4 + 4;
  internal static readonly int HeaderOffset6 = HeaderWriter11.HeaderOffset5 + 4;
  internal static readonly int HeaderOffset7 = HeaderWriter11.HeaderOffset6 + 4;
  internal static readonly int HeaderOffset8 = HeaderWriter11.HeaderOffset7 + 12;
  internal static readonly int HeaderOffset9 = HeaderWriter11.HeaderOffset8 + 4;
  internal static readonly int HeaderOffset10 = HeaderWriter11.HeaderOffset9 + 4;
  internal static readonly int HeaderOffset11 = HeaderWriter11.HeaderOffset10 + 4;
  internal static readonly int HeaderOffset12 = HeaderWriter11.HeaderOffset11 + 4;
  internal static readonly int HeaderOffset13 = HeaderWriter11.HeaderOffset12 + 4;
  internal static readonly int HeaderOffset14 = HeaderWriter11.HeaderOffset13 + 4;
  internal static readonly int HeaderOffset15 = HeaderWriter11.HeaderOffset14 + 4;
  internal static readonly int HeaderOffset16 = HeaderWriter11.HeaderOffset15 + 4;
  internal static readonly int HeaderOffset17 = HeaderWriter11.HeaderOffset16 + 12;
  internal static readonly int HeaderOffset18 = HeaderWriter11.HeaderOffset17 + 4;
}
internal sealed partial class ImageResampler2
{
  public static bool TryResample(
    PixelRaster source,
    ImageResampler2.ResampleFilter filter,
    int width,
    int height,
    out PixelRaster result)
  {
    // Left and Top stay at their defaults of 0, so the area spans the whole target size.
    IntRect area = default(IntRect);
    area.Right = width;
    area.bldo = height;
    return ImageResampler2.TryResample(source, filter, width, height, area, out result);
  }

  public static bool TryResample(
    PixelRaster source,
    ImageResampler2.ResampleFilter filter,
    int width,
    int height,
    IntRect area,
    out PixelRaster result)
  {
    // An empty source or target yields false with a null result, and no work is done.
    if (source.GetWidth() < 1 || source.GetHeight() < 1 || width < 1 || height < 1)
    {
      result = (PixelRaster) null;
      return false;
    }
    try
    {
      result = new PixelRaster(area.GetWidth(), area.GetHeight(), PixelFormat4.Argb32);
      ImageResampler2.ResampleContext context = new ImageResampler2.ResampleContext(ImageResampler2.ResampleFilter.Mitchell, source.GetWidth(), source.GetHeight(), width, height, area);
      RowConverter.ConvertImage(source, context.HorizontalWeights(), context.VerticalWeights(), result);
      return true;
    }
    catch
    {
      result = (PixelRaster) null;
      return false;
    }
  }
  private sealed class ResampleContext
  {
    private readonly ScaledLookupTable filter;
    private readonly SparseShortTable horizontal;
    private readonly SparseShortTable vertical;

    public ResampleContext(ImageResampler2.ResampleFilter filterType, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IntRect area)
    {
      this.horizontal = new SparseShortTable();
      this.vertical = new SparseShortTable();
      if (filterType == ImageResampler2.ResampleFilter.Mitchell)
        this.filter = new MitchellFilter(0.33333334f, 0.33333334f, 2f);
      float scaleX = (float) targetWidth / (float) sourceWidth;
      float scaleY = (float) targetHeight / (float) sourceHeight;
      this.BuildWeights(sourceWidth, area.Left, area.GetWidth(), scaleX, this.HorizontalWeights());
      // When both axes have the same source size, area origin, area extent and scale, the vertical
      // table would match the horizontal one, so the horizontal table is reused instead of being
      // rebuilt.
      if (sourceWidth == sourceHeight && area.Left == area.Top && area.GetWidth() == area.GetHeight() && (double) scaleX == (double) scaleY)
      {
        this.vertical = this.HorizontalWeights();
      }
      else
      {
        this.BuildWeights(sourceHeight, area.Top, area.GetHeight(), scaleY, this.VerticalWeights());
        return;
      }
    }

    public SparseShortTable HorizontalWeights() => this.horizontal;

    public SparseShortTable VerticalWeights() => this.vertical;

    private void BuildWeights(int sourceSize, int start, int length, float scale, SparseShortTable table)
    {
      List<float> weights = new List<float>();
      int end = start + length;
      // When downscaling, filterScale equals the scale, which widens the support so each output
      // pixel averages more source pixels. When upscaling, filterScale stays 1. For example, a
      // scale of 0.5 with a filter range of 2 gives a support of 4.
      float filterScale = Math.Min(1f, scale);
      float support = this.filter.GetRange() / filterScale;
      float inverseScale = 1f / scale;
      for (int position = start; position < end; ++position)
      {
        weights.Clear();
        // Each output pixel centre is mapped into source coordinates. At a scale of 0.5, position
        // 10 gives (10.5) * 2 = 21, so with a support of 4 the taps are 17 through 25, and sample
        // 17 sits at a distance of (17.5 - 21) * 0.5 = -1.75.
        float center = ((float) position + 0.5f) * inverseScale;
        // The taps are clamped to the source bounds, so edge pixels get fewer taps. Dividing by
        // sum below renormalizes them to total 1.
        int first = Math.Max(0, (int) Math.Floor((double) (center - support)));
        int last = Math.Min(sourceSize - 1, (int) Math.Ceiling((double) (center + support)));
        float sum = 0.0f;
        for (int sample = first; sample <= last; ++sample)
        {
          float distance = ((float) sample + 0.5f - center) * filterScale;
          float weight = this.filter.Evaluate(distance);
          weights.Add(weight);
          sum += weight;
        }
        short[] fixedWeights = new short[weights.Count];
        short total = 0;
        for (int index = 0; index < weights.Count; ++index)
        {
          short value = SparseShortTable.ToFixed214(weights[index] / sum);
          total += value;
          fixedWeights[index] = value;
        }
        // Rounding each weight separately can leave the fixed-point total off by a few units. The
        // difference is added to the middle tap so that every run sums exactly to ToFixed214(1f),
        // which keeps overall brightness unchanged.
        short correction = (short) ((int) SparseShortTable.ToFixed214(1f) - (int) total);
        fixedWeights[fixedWeights.Length / 2] += correction;
        // The run is recorded with its first source index, so the converter can find which source
        // pixels these weights apply to.
        table.AddRun(first, fixedWeights);
      }
    }
  }
}
