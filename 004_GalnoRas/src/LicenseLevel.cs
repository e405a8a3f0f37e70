/// <summary>
/// Three license states, ordered from none through evaluation to licensed.
/// </summary>
[MetadataAttribute("Manual porting by design.")]
internal enum LicenseLevel
{
    NoVenture,
    Evaluation,
    Licensed
}
