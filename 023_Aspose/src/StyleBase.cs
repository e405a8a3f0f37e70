/*
 * Holds layout and style values, mostly as plain get/set pairs. CopyTo copies every field into
 * another instance, with the two bounds fields travelling through a FloatPoint. CreateCopy builds
 * a new instance of a derived type and fills it through CopyTo. Clone is a shallow
 * MemberwiseClone, so the Properties dictionary stays shared with the copy, as it does after
 * CopyTo. FitSize derives a size from a requested size and a fixed reference size.
 */
using System;
using System.Collections.Generic;
[Category(CategoryKind.Style)]
internal class StyleBase : ICloneable
{
  [ArrayProperty]
  private float boundsHeight;
  [ArrayProperty]
  private float boundsWidth;
  private float width;
  private float height;
  private bool locked;
  private CI border;
  private VT background;
  private Dictionary<string, string> properties;
  private Color2 alignment = Color2.wK();
  private Color2 margin = Color2.u();
  private VG visibility = VG.Visible;

  [ArrayProperty]
  public float Width
  {
    get => this.width;
    set => this.width = value;
  }

  [ArrayProperty]
  public float Height
  {
    get => this.height;
    set => this.height = value;
  }

  [ArrayProperty]
  public bool Locked
  {
    get => this.locked;
    set => this.locked = value;
  }

  public float GetBoundsHeight() => this.boundsHeight;

  public void SetBoundsHeight(float value) => this.boundsHeight = value;

  /// <summary>
  /// ToBounds and ApplyBounds round-trip the bounds through one FloatPoint, with width in the first
  /// slot.
  /// </summary>
  public FloatPoint ToBounds() => new FloatPoint(this.GetBoundsWidth(), this.GetBoundsHeight());

  public void ApplyBounds(FloatPoint bounds)
  {
    this.SetBoundsHeight(bounds.v());
    this.SetBoundsWidth(bounds.GetX());
  }

  public float GetBoundsWidth() => this.boundsWidth;

  public void SetBoundsWidth(float value) => this.boundsWidth = value;

  [ArrayProperty]
  public Color2 Alignment
  {
    get => this.alignment;
    set => this.alignment = value;
  }

  [ArrayProperty]
  public Color2 Margin
  {
    get => this.margin;
    set => this.margin = value;
  }

  [ArrayProperty]
  public CI Border
  {
    get => this.border;
    set => this.border = value;
  }

  [ArrayProperty]
  public VT Background
  {
    get => this.background;
    set => this.background = value;
  }

  [ArrayProperty]
  public VG Visibility
  {
    get => this.visibility;
    set => this.visibility = value;
  }

  [ArrayProperty]
  public Dictionary<string, string> Properties
  {
    get => this.properties;
    set => this.properties = value;
  }

  public object Clone() => this.MemberwiseClone();

  public virtual void CopyTo(StyleBase target)
  {
    // Bounds pass through FloatPoint; ApplyBounds reads height from v() and width from GetX().
    target.ApplyBounds(this.ToBounds());
    target.Border = this.Border;
    target.Background = this.Background;
    target.Alignment = this.Alignment;
    target.Width = this.Width;
    target.Height = this.Height;
    target.Locked = this.Locked;
    target.Margin = this.Margin;
    target.Visibility = this.Visibility;
    // The dictionary is assigned by reference, so later edits made through either instance show in
    // both.
    target.Properties = this.Properties;
  }

  /// <summary>
  /// Returns fixedSize when size has a negative component or size.iao() is true. A zero component
  /// is filled in from fixedSize's aspect ratio. Two positive components return size unchanged.
  /// </summary>
  internal static FloatPoint FitSize(FloatPoint size, FloatPoint fixedSize)
  {
    // Both fixed dimensions must be positive because they serve as divisors below.
    if ((double) fixedSize.GetX() <= 0.0 || (double) fixedSize.v() <= 0.0)
      throw new ArgumentOutOfRangeException("fixedSize", "Neither width or height can be lower or equal to zero.");
    FloatPoint result = size;
    float specifiedWidth = size.GetX();
    float specifiedHeight = size.v();
    // A negative component in size skips all of this and yields fixedSize.
    if ((double) specifiedWidth >= 0.0 && (double) specifiedHeight >= 0.0)
    {
      if (size.iao())
      {
        result = fixedSize;
      }
      else
      {
        // The nonzero component is kept and the other follows fixedSize's ratio. With fixed
        // (200,50), size (100,0) gives (100,25) and size (0,30) gives (120,30); (0,0), if it gets
        // here, stays (0,0).
        if ((double) specifiedWidth == 0.0 || (double) specifiedHeight == 0.0)
        {
          if ((double) specifiedWidth > (double) specifiedHeight)
            result = new FloatPoint(specifiedWidth, specifiedWidth / fixedSize.GetX() * fixedSize.v());
          else
            result = new FloatPoint(specifiedHeight / fixedSize.v() * fixedSize.GetX(), specifiedHeight);
        }
      }
    }
    else
      result = fixedSize;
    return result;
  }

  internal static T CreateCopy<T>(StyleBase source) where T : StyleBase, ICloneable
  {
    // T needs a parameterless constructor. With a null source, the fresh instance is returned with
    // its default field values.
    T instance = Activator.CreateInstance<T>();
    if ((object) source != null)
      source.CopyTo((StyleBase) instance);
    return instance;
  }
}
