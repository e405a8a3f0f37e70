/*
 * Stores eight optional layer settings, each paired with a flag in propertyFlags that records
 * whether it has been assigned. A setter stores the value, raises the flag and marks the record
 * modified. A getter returns the value only when its flag is set and throws ArgumentException
 * otherwise, so callers test with the Is...Set methods first. Every StringTable id that a getter
 * or setter uses as a key is one of the eight ids in OptionNames. The dirty flag and instanceId
 * are separate bookkeeping that the setters never touch.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed class LayerRecord2
{
  private readonly Guid instanceId;
  private bool enabled;
  private int precision;
  private int quality;
  private double scale;
  private RectangleBounds frame;
  private FillSettings palette;
  private double[] weights;
  private AffineMatrix mask;
  private bool dirty;
  /// <summary>
  /// The capacity matches OptionNames, which as a static field is initialized before any instance
  /// constructor runs.
  /// </summary>
  private readonly Dictionary<string, bool> propertyFlags = new Dictionary<string, bool>(OptionNames.Length);
  private bool modified;

  [Obsolete]
  public LayerRecord2(bool enabledValue, int precisionValue)
    : this()
  {
    // This constructor calls the parameterless one first so that every key exists; unlike the
    // setters, it leaves modified false.
    propertyFlags[StringTable.GetString(1522911993)] = true;
    enabled = enabledValue;
    propertyFlags[StringTable.GetString(1522911955)] = true;
    precision = precisionValue;
  }

  public LayerRecord2()
  {
    // Each instance gets a new Guid, and all eight flags start false, so every getter throws until
    // its setter has run.
    instanceId = Guid.NewGuid();
    foreach (string knownProperty in OptionNames)
      propertyFlags.Add(knownProperty, false);
  }

  internal static readonly string[] OptionNames = new string[8]
  {
    StringTable.GetString(1522911955),
    StringTable.GetString(1522911993),
    StringTable.GetString(1522911950),
    StringTable.GetString(1522911930),
    StringTable.GetString(1522911900),
    StringTable.GetString(1522910583),
    StringTable.GetString(1522910569),
    StringTable.GetString(1522910531)
  };

  public bool GetEnabled()
  {
    if (propertyFlags[StringTable.GetString(1522911993)])
      return enabled;
    // A value that was set, even false or null, is still returned; only an unset flag leads to the
    // exception.
    throw new ArgumentException(StringTable.GetString(1522910516));
  }

  public void SetEnabled(bool value)
  {
    enabled = value;
    propertyFlags[StringTable.GetString(1522911993)] = true;
    // Every setter marks the record modified, even when the value does not change; calling
    // SetModified(false) is the only way to clear it.
    SetModified(true);
  }

  public int GetPrecision()
  {
    if (propertyFlags[StringTable.GetString(1522911955)])
      return precision;
    throw new ArgumentException(StringTable.GetString(1522910495));
  }

  public void SetPrecision(int value)
  {
    precision = value;
    propertyFlags[StringTable.GetString(1522911955)] = true;
    SetModified(true);
  }

  public int GetQuality()
  {
    if (propertyFlags[StringTable.GetString(1522911950)])
      return quality;
    throw new ArgumentException(StringTable.GetString(1522910713));
  }

  public void SetQuality(int value)
  {
    quality = value;
    propertyFlags[StringTable.GetString(1522911950)] = true;
    SetModified(true);
  }

  public double GetScale()
  {
    if (propertyFlags[StringTable.GetString(1522911930)])
      return scale;
    throw new ArgumentException(StringTable.GetString(1522910659));
  }

  public void SetScale(double value)
  {
    scale = value;
    propertyFlags[StringTable.GetString(1522911930)] = true;
    SetModified(true);
  }

  public RectangleBounds GetFrame()
  {
    if (propertyFlags[StringTable.GetString(1522911900)])
      return frame;
    throw new ArgumentException(StringTable.GetString(1522910611));
  }

  public void SetFrame(RectangleBounds value)
  {
    frame = value;
    propertyFlags[StringTable.GetString(1522911900)] = true;
    SetModified(true);
  }

  public FillSettings GetPalette()
  {
    if (propertyFlags[StringTable.GetString(1522910583)])
      return palette;
    throw new ArgumentException(StringTable.GetString(1522910305));
  }

  public void SetPalette(FillSettings value)
  {
    palette = value;
    propertyFlags[StringTable.GetString(1522910583)] = true;
    SetModified(true);
  }

  public AffineMatrix GetMask()
  {
    if (propertyFlags[StringTable.GetString(1522910531)])
      return mask;
    throw new ArgumentException(StringTable.GetString(1522910257));
  }

  public void SetMask(AffineMatrix value)
  {
    mask = value;
    propertyFlags[StringTable.GetString(1522910531)] = true;
    SetModified(true);
  }

  public bool IsEnabledSet()
  {
    return HasValue(StringTable.GetString(1522911993));
  }

  public bool IsPrecisionSet()
  {
    return HasValue(StringTable.GetString(1522911955));
  }

  public bool IsQualitySet()
  {
    return HasValue(StringTable.GetString(1522911950));
  }

  public bool IsScaleSet()
  {
    return HasValue(StringTable.GetString(1522911930));
  }

  public bool IsPaletteSet()
  {
    return HasValue(StringTable.GetString(1522910583));
  }

  public bool IsFrameSet()
  {
    return HasValue(StringTable.GetString(1522911900));
  }

  public bool IsWeightsSet()
  {
    return HasValue(StringTable.GetString(1522910569));
  }

  public bool IsMaskSet()
  {
    return HasValue(StringTable.GetString(1522910531));
  }

  public double[] GetWeights()
  {
    if (propertyFlags[StringTable.GetString(1522910569)])
      return weights;
    throw new ArgumentException(StringTable.GetString(1522910232));
  }

  public void SetWeights(double[] value)
  {
    weights = value;
    propertyFlags[StringTable.GetString(1522910569)] = true;
    SetModified(true);
  }

  internal bool IsDirty()
  {
    return dirty;
  }

  /// <summary>
  /// Only SetDirty changes dirty; none of the property setters affect it.
  /// </summary>
  internal void SetDirty(bool value)
  {
    dirty = value;
  }

  internal Guid GetInstanceId()
  {
    return instanceId;
  }

  internal bool IsModified()
  {
    return modified;
  }

  internal void SetModified(bool value)
  {
    modified = value;
  }

  /// <summary>
  /// Unlike the getters, this returns false for a name that is not in the dictionary instead of
  /// throwing.
  /// </summary>
  internal bool HasValue(string name)
  {
    return propertyFlags.ContainsKey(name) && propertyFlags[name];
  }
}
