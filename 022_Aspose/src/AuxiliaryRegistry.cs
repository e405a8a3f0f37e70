/// <summary>
/// Declares an empty, non-sealed internal class with no members of its own.
/// </summary>
internal class AuxiliaryRegistry
{
}
