/// <summary>
/// Carries a PaperSettings value that Json.NET still serializes, because the JsonProperty attribute
/// opts in this non-public field.
/// </summary>
internal sealed class CadBlockHolder
{
    [Newtonsoft.Json.JsonProperty]
    internal PaperSettings Settings;
}
