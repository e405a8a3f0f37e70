/// <summary>
/// Abstract base class with no members; subclasses share only this type.
/// </summary>
internal abstract class ContentBase3
{
}
