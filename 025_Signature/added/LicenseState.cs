/// <summary>
/// Whether a licence is in force.
/// </summary>
internal enum LicenseState
{
    Unlicensed,
    Licensed
}
