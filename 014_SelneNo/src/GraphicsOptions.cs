/*
 * Builds a bag of graphics options keyed by string-table names, storing each setting as a boxed
 * value through SetOption. The nine defaults are seeded straight into the extra-options store, by
 * the dictionary constructor and by the bool constructor when skipDefaults is false. Colours go in
 * as nested dictionaries from ToColorDictionary, and copying and comparing formats are passed to
 * StyleComparisonHelper.
 */
using SelneNo;
using System.Collections.Generic;

[Label]
internal sealed class GraphicsOptions : ImageOptionsBase2, IPathLevels, EntryFormatter
{
  private string label;

  /// <summary>
  /// InitializeDefaults runs after the base constructor, so its nine values are written last.
  /// </summary>
  public GraphicsOptions(Dictionary<string, object> options)
    : base(options)
  {
    this.InitializeDefaults();
  }

  public GraphicsOptions(bool skipDefaults)
  {
    // Passing true leaves the extra options without the nine defaults.
    if (skipDefaults)
      return;
    this.InitializeDefaults();
  }

  /// <summary>
  /// Writes through the extra-options indexer rather than SetOption. Several keys match setters
  /// below: alpha percent starts at 50.0, line-style flag at true, layer index at 0, repeat count
  /// at 14, enabled at false, visible and antialias at true, and both offsets at 1.0.
  /// </summary>
  private void InitializeDefaults()
  {
    this.GetExtraOptions()[StringTable.GetString(1522740207)] = (object) 50.0;
    this.GetExtraOptions()[StringTable.GetString(1522740143)] = (object) true;
    this.GetExtraOptions()[StringTable.GetString(1522739781)] = (object) 0;
    this.GetExtraOptions()[StringTable.GetString(1522753010)] = (object) 14;
    this.GetExtraOptions()[StringTable.GetString(1522739752)] = (object) false;
    this.GetExtraOptions()[StringTable.GetString(1522739344)] = (object) true;
    this.GetExtraOptions()[StringTable.GetString(1522738074)] = (object) true;
    this.GetExtraOptions()[StringTable.GetString(1522737944)] = (object) 1.0;
    this.GetExtraOptions()[StringTable.GetString(1522737954)] = (object) 1.0;
  }

  public void SetAlphaPercent(double value) => this.SetOption(StringTable.GetString(1522740207), (object) value);

  public void SetGapSize(int value) => this.SetOption(StringTable.GetString(1522740218), (object) value);

  public string GetLabel() => this.label;

  public void SetLabel(string value) => this.label = value;

  public void SetVisible(bool value) => this.SetOption(StringTable.GetString(1522739344), (object) value);

  public void SetRotation(double value) => this.SetOption(StringTable.GetString(1522740168), (object) (double) value);

  public void SetWeight(int value) => this.SetOption(StringTable.GetString(1522740158), (object) value);

  /// <summary>
  /// Stores a bool rather than the enum: any kind whose integer value is nonzero becomes true and 0
  /// becomes false, while the default for this key is true.
  /// </summary>
  public void SetLineStyleFlag(LineStyleKind value) => this.SetOption(StringTable.GetString(1522740143), (object) ((int) value != 0));

  public void SetLayerIndex(int value) => this.SetOption(StringTable.GetString(1522739781), (object) value);

  /// <summary>
  /// Colours are stored as the nested dictionary built by ToColorDictionary, not as a Color.
  /// </summary>
  public void SetForeColor(Color value) => this.SetOption(StringTable.GetString(1522739768), GraphicsOptions.ToColorDictionary(value));

  public void SetBackColor(Color value) => this.SetOption(StringTable.GetString(1522751935), GraphicsOptions.ToColorDictionary(value));

  public void SetRepeatCount(int value) => this.SetOption(StringTable.GetString(1522753010), (object) value);

  public void SetEnabled(bool value) => this.SetOption(StringTable.GetString(1522739752), (object) value);

  public void SetShadowed(bool value) => this.SetOption(StringTable.GetString(1522740121), (object) value);

  public void SetSelectable(bool value) => this.SetOption(StringTable.GetString(1522740110), (object) value);

  public void SetLocked(bool value) => this.SetOption(StringTable.GetString(1522739833), (object) value);

  public void SetHidden(bool value) => this.SetOption(StringTable.GetString(1522739817), (object) value);

  /// <summary>
  /// The enum is stored as a boxed int, as it is in SetJustify.
  /// </summary>
  public void SetAlignment(AlignmentKind value) => this.SetOption(StringTable.GetString(1522739723), (object) (int) value);

  public void SetScale(double value) => this.SetOption(StringTable.GetString(1522740188), (object) value);

  public void SetJustify(CaseMode value) => this.SetOption(StringTable.GetString(1522739787), (object) (int) value);

  public void SetAntialias(bool value) => this.SetOption(StringTable.GetString(1522738074), (object) value);

  public void SetClipped(bool value) => this.SetOption(StringTable.GetString(1522751913), (object) value);

  public void SetDoubleSided(bool value) => this.SetOption(StringTable.GetString(1522737707), (object) value);

  public void SetPrintable(bool value) => this.SetOption(StringTable.GetString(1522751896), (object) value);

  public void SetOffsetX(double value) => this.SetOption(StringTable.GetString(1522737944), (object) value);

  public void SetOffsetY(double value) => this.SetOption(StringTable.GetString(1522737954), (object) value);

  public void Attach(EntryFormatter other) => StyleComparisonHelper.CopyFormat((IPathLevels) this, (IPathLevels) other);

  public bool IsRegistered(EntryFormatter other) => StyleComparisonHelper.AreFormatsEqual((EntryFormatter) this, other);

  /// <summary>
  /// SetLevel writes the same key as SetGapSize, and SetDepth the same key as SetRepeatCount, so
  /// whichever call comes last wins.
  /// </summary>
  public void SetLevel(int value) => this.SetGapSize(value);

  public void SetDepth(int value) => this.SetRepeatCount(value);

  /// <summary>
  /// A dictionary without the first key yields black. Otherwise both the int under that key and the
  /// component list are required, and a missing list or a value of another type throws from the
  /// lookup or cast before afjl is reached.
  /// </summary>
  private static Color ReadColor(Dictionary<string, object> values)
  {
    if (!values.ContainsKey(StringTable.GetString(1522727392)))
      return Color.Black;
    int argb = (int) values[StringTable.GetString(1522727392)];
    List<object> components = (List<object>) values[StringTable.GetString(1522729993)];
    return PropertyListReader.afjl(argb, components);
  }

  private static Dictionary<string, object> ToColorDictionary(Color color)
  {
    Dictionary<string, object> dictionary = new Dictionary<string, object>();
    // Channels are scaled to 0..1 in A, R, G, B order by dividing by 255; for example R = 128
    // becomes about 0.502 and A = 255 becomes 1.0.
    List<object> objectList = new List<object>()
    {
      (object) ((double) color.A / (double) byte.MaxValue),
      (object) ((double) color.R / (double) byte.MaxValue),
      (object) ((double) color.G / (double) byte.MaxValue),
      (object) ((double) color.B / (double) byte.MaxValue)
    };
    // Uses the same two keys that ReadColor looks up, with the int 1 under the first, so a
    // dictionary built here passes ReadColor's presence check.
    dictionary.Add(StringTable.GetString(1522727392), (object) 1);
    dictionary.Add(StringTable.GetString(1522729993), (object) objectList);
    return dictionary;
  }
}
