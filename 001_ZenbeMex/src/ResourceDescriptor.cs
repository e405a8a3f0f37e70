/// <summary>
/// Immutable holder for two strings, fixed at construction from sym and entity.
/// </summary>
internal sealed class ResourceDescriptor
{
    internal readonly string FirstText;
    internal readonly string SecondText;

    internal ResourceDescriptor(string sym, string entity)
    {
        FirstText = sym;
        SecondText = entity;
    }
}
