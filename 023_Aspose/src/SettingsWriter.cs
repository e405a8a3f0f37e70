/*
 * Stores named settings. The string overload of WriteSetting matches the key case-insensitively,
 * sends "antialias" and "enabled" to their own handlers, and passes every other key to the base
 * class. Each typed Write method fixes one key literal and supplies its argument as an IOption to
 * the IOption overload of WriteSetting. Most of them build an ImageException from a string; the
 * others pass an IntSetting, a BoolSetting or the given object itself.
 */
using System;
internal sealed class SettingsWriter : NamedItem2
{
  /// <summary>
  /// The name passed to NamedItem2 is "Enabled", the same key that WriteFlag uses.
  /// </summary>
  public SettingsWriter() : base("Enabled", "Visualization of the device-independent 2D graphics used in Aspose.Drawing API. ") {}

  public override void WriteSetting(string key, string value)
  {
    // A null or empty key throws ArgumentNullException before any matching; the message text comes
    // from ResourceStrings.
    if (string.IsNullOrEmpty(key))
      throw new ArgumentNullException("attemptedValueKey", ResourceStrings.GetString(-1405818934));
    // ToLower uses the current culture. The handlers below receive the key as passed, so
    // "AntiAlias" reaches this.n unchanged.
    string lowerKey = key.ToLower();
    if (lowerKey == "antialias")
    {
      this.n(key, value);
      return;
    }
    if (lowerKey == "enabled")
    {
      this.B(key, value);
      return;
    }
    // Any key other than the two above goes to NamedItem2's handling.
    base.WriteSetting(key, value);
  }

  /// <summary>
  /// Method names do not always match their keys. Each writer stores under the literal it passes,
  /// wrapping the string in an ImageException to supply the IOption.
  /// </summary>
  public void WriteName(string value) => this.WriteSetting("computer.aspose.drawing.product", (IOption) new ImageException(value));

  public void WriteValue(string value) => this.WriteSetting("computer.aspose.drawing.platform", (IOption) new ImageException(value));

  public void WriteCategory(string value) => this.WriteSetting("executing.assembly.name", (IOption) new ImageException(value));

  /// <summary>
  /// This writer, and the ReportItem and nO writers, pass the given object as the IOption directly,
  /// without wrapping it.
  /// </summary>
  public void WriteAssemblyVersion(cC version) => this.WriteSetting("executing.assembly.version", (IOption) version);

  public void WriteTitle(string value) => this.WriteSetting("aspose.time.created", (IOption) new ImageException(value));

  public void WriteAiMarker(Marker4 marker) => this.WriteSetting("aspose.ai", (IOption) new ImageException(marker.ToString()));

  /// <summary>
  /// WriteCount stores an IntSetting under "antialias", the key that the string overload routes to
  /// this.n.
  /// </summary>
  public void WriteCount(int value) => this.WriteSetting("antialias", (IOption) new IntSetting(value));

  public void WriteAntialiasProfile(LabelToken profile) => this.WriteSetting("aspose.drawing.antialiasprofile", (IOption) new ImageException(profile.ToString()));

  public void WriteNote(string value) => this.WriteSetting("aspose.drawing.entry_assembly.name", (IOption) new ImageException(value));

  public void WriteBlock(string value) => this.WriteSetting("aspose.drawing.entry_assembly.version", (IOption) new ImageException(value));

  public void WriteProductName(string value) => this.WriteSetting("aspose.name", (IOption) new ImageException(value));

  public void WriteTag(string value) => this.WriteSetting("aspose.tag", (IOption) new ImageException(value));

  public void WriteUtilizedTime(string value) => this.WriteSetting("aspose.utilizedtime", (IOption) new ImageException(value));

  public void WriteEvaluationMode(string value) => this.WriteSetting("aspose.evaluationmode", (IOption) new ImageException(value));

  public void WriteUrl(string value) => this.WriteSetting("aspose.url", (IOption) new ImageException(value));

  public void WriteVersion(string value) => this.WriteSetting("aspose.version", (IOption) new ImageException(value));

  public void WriteProductVersion(ReportItem version) => this.WriteSetting("aspose.capability.product.version", (IOption) version);

  public void WriteCapabilityProduct(string value) => this.WriteSetting("aspose.capability.product", (IOption) new ImageException(value));

  public void WriteVendor(nO vendor) => this.WriteSetting("aspose.capability.product.vendor", (IOption) vendor);

  public void WritePreferredResolution(string value) => this.WriteSetting("aspose.capability.device.preferred_resolution", (IOption) new ImageException(value));

  /// <summary>
  /// WriteFlag stores a BoolSetting under "Enabled".
  /// </summary>
  public void WriteFlag(bool value) => this.WriteSetting("Enabled", (IOption) new BoolSetting(value));

  public void WriteScriptingVersion(string value) => this.WriteSetting("aspose.capability.scripting.version", (IOption) new ImageException(value));

  public void WriteScriptingApiVersion(ReportItem version) => this.WriteSetting("aspose.capability.scripting.api.version", (IOption) version);

  public void WriteNativeName(string value) => this.WriteSetting("aspose.native.name", (IOption) new ImageException(value));

  /// <summary>
  /// WriteKey writes under the native version key, not under a key named after the method.
  /// </summary>
  public void WriteKey(string value) => this.WriteSetting("aspose.native.version", (IOption) new ImageException(value));
}
