/// <summary>
/// Image options that register an index option set to zero and a second option taken from a new
/// SerializerSettings built from the constructor flag, keeping that settings object for
/// GetSettings.
/// </summary>
[Label]
internal sealed class ExportSettingsWrapper : ImageOptionsBase2
{
  private SerializerSettings settings;

  public ExportSettingsWrapper(bool a)
  {
    this.SetIndex(0);
    this.SetSettings(new SerializerSettings(a));
    this.SetOption(StringTable.GetString(1522739663), (object) this.GetSettings().abou());
  }

  public void SetIndex(int a) => this.SetOption(StringTable.GetString(1522751983), (object) a);

  public SerializerSettings GetSettings() => this.settings;

  private void SetSettings(SerializerSettings a) => this.settings = a;
}
