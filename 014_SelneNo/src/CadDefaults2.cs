/// <summary>
/// Empty sealed class with no members, state or behavior.
/// </summary>
internal sealed class CadDefaults2
{
}
