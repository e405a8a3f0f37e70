/// <summary>
/// Sealed LegacyBase subclass that adds no members or constructors.
/// </summary>
internal sealed class LegacyStub : LegacyBase
{
}
