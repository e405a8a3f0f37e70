/// <summary>
/// Abstract base class whose only member is an internal parameterless constructor.
/// </summary>
internal abstract class HelperBase
{
    internal HelperBase() { }
}
