/// <summary>
/// A ConfigBase fixed to a single name from the string table.
/// </summary>
internal sealed class PresetConfig : ConfigBase
{
  internal PresetConfig()
    : base(StringTable.cgza(1247614147))
  {
  }
}
