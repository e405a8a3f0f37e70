/// <summary>
/// Preset named format built with the name "Blowfish_CBC", the flag true and two fixed preset
/// values.
/// </summary>
internal sealed class DefaultFormatProfile : NamedFormat {
    internal DefaultFormatProfile() : base("Blowfish_CBC", true, Value2.PresetColorOne, ArrayBuilder.alaf) { }
}
