/// <summary>
/// Type with no members at all, only the implicit parameterless constructor.
/// </summary>
internal sealed class EmptyRecord
{
}
