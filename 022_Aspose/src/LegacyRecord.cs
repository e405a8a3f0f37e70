/// <summary>
/// Carries only the ConstantsMarker attribute and declares no members.
/// </summary>
[ConstantsMarker]
internal sealed class LegacyRecord
{
}
