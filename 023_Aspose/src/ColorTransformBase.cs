/*
 * Base for transforms that hold a set of scale values and turn them into ratios against BaseScale.
 * It keeps two lookups keyed through the abstract ToKey. The first stores a value and an optional
 * palette per CharCode. The second stores a weight for an ordered pair of codes. Getters return 0
 * or the default Palette when no entry exists. Subclasses supply ToKey and may override the scale,
 * origin and extent members that the ScaleBy methods read.
 */
using System.Collections;

#nullable enable
internal abstract class ColorTransformBase : TransformBase2
{
  private double baseScale;
  private double maxScale;
  private double midScale;
  private double minScale;
  private readonly double originX;
  private readonly double originY;
  private readonly double extentX;
  private readonly double extentY;
  private bool enabled;
  private ColorMap2? palette;
  private AffineMatrix? gradient;
  private uint stepCount;
  /// <summary>
  /// Keyed by the CharCode itself, not ToKey. Each entry is a MappedColor whose d is the value and
  /// whose v is an optional palette.
  /// </summary>
  internal Hashtable mappedColors;
  /// <summary>
  /// Outer key is ToKey(first). Each entry is a Hashtable keyed by ToKey(second) that holds an
  /// IndexedWeight.
  /// </summary>
  internal IndexedTable weightTable;

  internal ColorTransformBase()
  {
    this.mappedColors = new Hashtable();
    this.weightTable = new IndexedTable();
  }

  public virtual double BaseScale
  {
    get
    {
      return this.baseScale;
    }
    set
    {
      this.baseScale = value;
    }
  }

  public virtual double MinScale
  {
    get
    {
      return this.minScale;
    }
    set
    {
      this.minScale = value;
    }
  }

  public virtual double MaxScale
  {
    get
    {
      return this.maxScale;
    }
    set
    {
      this.maxScale = value;
    }
  }

  public virtual double MidScale
  {
    get
    {
      return this.midScale;
    }
    set
    {
      this.midScale = value;
    }
  }

  /// <summary>
  /// Alias of MaxScale. Reading or writing either one changes the same field.
  /// </summary>
  public virtual double UpperScale
  {
    get
    {
      return this.MaxScale;
    }
    set
    {
      this.MaxScale = value;
    }
  }

  /// <summary>
  /// Alias of BaseScale, so ScaleByUpper always returns the value unchanged.
  /// </summary>
  public virtual double DefaultScale
  {
    get
    {
      return this.BaseScale;
    }
    set
    {
      this.BaseScale = value;
    }
  }

  /// <summary>
  /// Always 0 here, so ScaleByShift and ScaleByBias return 0 unless a subclass overrides Offset.
  /// </summary>
  public virtual double Offset
  {
    get
    {
      return 0.0;
    }
  }

  public virtual double Bias
  {
    get
    {
      return this.Offset;
    }
  }

  public virtual double OriginX()
  {
    return this.originX;
  }

  public virtual double OriginY()
  {
    return this.originY;
  }

  public virtual double ExtentX()
  {
    return this.extentX;
  }

  public virtual double ExtentY()
  {
    return this.extentY;
  }

  public virtual bool IsInverted
  {
    get
    {
      return false;
    }
  }

  public bool IsEnabled
  {
    get
    {
      return this.enabled;
    }
  }

  public void SetEnabled(bool enabled)
  {
    this.enabled = enabled;
  }

  public virtual ColorMap2? Palette
  {
    get
    {
      return this.palette;
    }
  }

  public virtual void SetPalette(ColorMap2? palette)
  {
    this.palette = palette;
  }

  public virtual AffineMatrix? Gradient
  {
    get
    {
      return this.gradient;
    }
  }

  public virtual void SetGradient(AffineMatrix? gradient)
  {
    this.gradient = gradient;
  }

  public virtual uint StepCount
  {
    get
    {
      return this.stepCount;
    }
    set
    {
      this.stepCount = value;
    }
  }

  /// <summary>
  /// Returns 0 when either code has no stored entry, so an absent pair reads the same as a zero
  /// weight.
  /// </summary>
  public virtual double LookupWeight(CharCode first, CharCode second)
  {
    Hashtable hashtable = this.weightTable[this.ToKey(first)];
    if (hashtable != null)
    {
      int key = this.ToKey(second);
      if (hashtable.ContainsKey((object) key))
        return ((IndexedWeight) hashtable[(object) key]!).v;
    }
    return 0.0;
  }

  /// <summary>
  /// Each ScaleBy method returns (member / BaseScale) * value. For example, MinScale 200, BaseScale
  /// 1000 and value 12 give 2.4. A BaseScale of 0 yields NaN or infinity rather than an exception.
  /// </summary>
  public virtual double ScaleByBase(double value)
  {
    return this.BaseScale / this.BaseScale * value;
  }

  public virtual double ScaleByMin(double value)
  {
    return this.MinScale / this.BaseScale * value;
  }

  public virtual double ScaleByMax(double value)
  {
    return this.MaxScale / this.BaseScale * value;
  }

  public virtual double ScaleByMid(double value)
  {
    return this.MidScale / this.BaseScale * value;
  }

  public virtual double ScaleByShift(double value)
  {
    return this.Offset / this.BaseScale * value;
  }

  public virtual double ScaleByUpper(double value)
  {
    return this.DefaultScale / this.BaseScale * value;
  }

  /// <summary>
  /// Reads UpperScale, which is MaxScale, so this matches ScaleByMax.
  /// </summary>
  public virtual double ScaleByOffset(double value)
  {
    return this.UpperScale / this.BaseScale * value;
  }

  public virtual double ScaleByBias(double value)
  {
    return this.Bias / this.BaseScale * value;
  }

  public virtual double ScaleByOriginX(double value)
  {
    return this.OriginX() / this.BaseScale * value;
  }

  public virtual double ScaleByOriginY(double value)
  {
    return this.OriginY() / this.BaseScale * value;
  }

  public virtual double ScaleByExtentX(double value)
  {
    return this.ExtentX() / this.BaseScale * value;
  }

  public virtual double ScaleByExtentY(double value)
  {
    return this.ExtentY() / this.BaseScale * value;
  }

  /// <summary>
  /// Overwrites any earlier entry for the same code.
  /// </summary>
  internal virtual void StoreColor(CharCode code, double value, ColorMap2? colorMap)
  {
    this.mappedColors[(object) code] = (object) new MappedColor()
    {
      d = value,
      v = colorMap
    };
  }

  public virtual double GetMappedValue(CharCode code, RenderContext context)
  {
    return !this.mappedColors.ContainsKey((object) code) ? 0.0 : ((MappedColor) this.mappedColors[(object) code]!).d;
  }

  /// <summary>
  /// Falls back to Palette both when the code is absent and when its stored palette is null.
  /// </summary>
  public virtual ColorMap2? GetMappedPalette(CharCode code, RenderContext context)
  {
    ColorMap2? result = null;
    if (this.mappedColors.ContainsKey((object) code))
      result = ((MappedColor) this.mappedColors[(object) code]!).v;
    if (result == null)
      result = this.Palette;
    return result;
  }

  internal virtual void Prepare()
  {
  }

  /// <summary>
  /// Only the first weight stored for a given pair is kept, because AddWeight ignores later
  /// duplicates.
  /// </summary>
  internal virtual void StoreWeight(CharCode first, CharCode second, double weight)
  {
    this.weightTable.AddWeight(this.ToKey(first), new IndexedWeight()
    {
      d = this.ToKey(second),
      v = weight
    });
  }

  /// <summary>
  /// Maps a code to the int key used by weightTable. Codes that share a key share weights.
  /// </summary>
  internal abstract int ToKey(CharCode code);
}
