/*
 * Holds a brush's settings as a ParameterBag made of five nested bags, each kept in a field and
 * also stored under a string key in this bag's values. One constructor rebuilds the nested bags
 * from a stored dictionary; the other creates fresh ones around a rectangle and records their
 * values. GetValues builds a new dictionary from the nested bags' current values plus the flag and
 * count entries. Both constructors finish by subscribing OnSourceChanged to every nested bag, so
 * each one can notify this object through that handler.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class BrushState : ParameterBag
{
  /// <summary>
  /// The five fields are assigned only by the private setters, which only the constructors call.
  /// </summary>
  private SettingsLoader format;
  private SerializableBlock2 gradient;
  private DocumentController colors;
  private ParameterBag wrapMode;
  private ParameterBag bounds;

  public BrushState(Dictionary<string, object> values)
    : base(values)
  {
    // Each entry is cast to a dictionary, so a missing key or a value of another type throws
    // during construction.
    this.SetFormat(new SettingsLoader((Dictionary<string, object>) values[StringDecoder.DecodeString(312901578)]));
    this.SetGradient(new SerializableBlock2((Dictionary<string, object>) values[StringDecoder.DecodeString(312898169)]));
    this.SetColors(new DocumentController((Dictionary<string, object>) values[StringDecoder.DecodeString(312898052)]));
    // In both constructors the wrap-mode bag is built from resource text, not from the values
    // dictionary; its entry in this bag is written only by the rectangle constructor and
    // GetValues.
    this.SetWrapMode((ParameterBag) new EncodedSettingsBlock(ResourceLoader2.ReadText(StringDecoder.DecodeString(312901599))));
    this.SetBounds(new RectangleSurfaceHandler((Dictionary<string, object>) values[StringDecoder.DecodeString(312901605)]));
    this.AttachHandlers();
  }

  public BrushState(SelneNo.Rectangle rectangle)
  {
    this.SetFormat(new SettingsLoader());
    this.SetGradient(new SerializableBlock2());
    this.SetColors(new DocumentController());
    this.SetWrapMode((ParameterBag) new EncodedSettingsBlock(ResourceLoader2.ReadText(StringDecoder.DecodeString(312901599))));
    this.SetBounds(new RectangleSurfaceHandler(rectangle));
    // The nested bags' values are stored in this bag under the same keys that GetValues uses, so
    // the base bag holds them from the start.
    this.SetValue(StringDecoder.DecodeString(312901578), this.GetFormat().GetValues());
    this.SetValue(StringDecoder.DecodeString(312898169), this.GetGradient().GetValues());
    this.SetValue(StringDecoder.DecodeString(312898052), this.GetColors().GetValues());
    this.SetValue(StringDecoder.DecodeString(312901620), this.GetWrapMode().GetValues());
    this.SetValue(StringDecoder.DecodeString(312901605), this.GetBounds().GetValues());
    this.AttachHandlers();
  }

  internal override Dictionary<string, object> GetValues()
  {
    Dictionary<string, object> dictionary = new Dictionary<string, object>();
    dictionary.Add(StringDecoder.DecodeString(312901578), (object) this.GetFormat().GetValues());
    dictionary.Add(StringDecoder.DecodeString(312898169), (object) this.GetGradient().GetValues());
    dictionary.Add(StringDecoder.DecodeString(312898052), (object) this.GetColors().GetValues());
    dictionary.Add(StringDecoder.DecodeString(312901620), (object) this.GetWrapMode().GetValues());
    dictionary.Add(StringDecoder.DecodeString(312901605), (object) this.GetBounds().GetValues());
    // Unlike the five nested entries, the flag and count come from this object's own getters;
    // SetFlag and SetCount store them under these same keys.
    dictionary.Add(StringDecoder.DecodeString(312899047), (object) this.GetFlag());
    dictionary.Add(StringDecoder.DecodeString(312899031), (object) this.GetCount());
    return dictionary;
  }

  public SettingsLoader GetFormat() => this.format;

  private void SetFormat(SettingsLoader value) => this.format = value;

  public SerializableBlock2 GetGradient() => this.gradient;

  private void SetGradient(SerializableBlock2 value) => this.gradient = value;

  public DocumentController GetColors() => this.colors;

  private void SetColors(DocumentController value) => this.colors = value;

  public ParameterBag GetWrapMode() => this.wrapMode;

  private void SetWrapMode(ParameterBag value) => this.wrapMode = value;

  public void SetFlag(bool value) => this.SetValue(StringDecoder.DecodeString(312899047), (object) value);

  public void SetCount(int value)
  {
    this.SetValue(StringDecoder.DecodeString(312899031), (object) value);
  }

  public ParameterBag GetBounds() => this.bounds;

  private void SetBounds(ParameterBag value) => this.bounds = value;

  /// <summary>
  /// This must run after all five setters because it reads the fields; a nested bag left null would
  /// throw here.
  /// </summary>
  private void AttachHandlers()
  {
    this.GetFormat().AddHandler(new System.EventHandler(this.OnSourceChanged));
    this.GetGradient().AddHandler(new System.EventHandler(this.OnSourceChanged));
    this.GetColors().AddHandler(new System.EventHandler(this.OnSourceChanged));
    this.GetWrapMode().AddHandler(new System.EventHandler(this.OnSourceChanged));
    this.GetBounds().AddHandler(new System.EventHandler(this.OnSourceChanged));
  }
}
