/// <summary>
/// Abstract INamed base whose subclasses each return a descriptor string.
/// </summary>
internal abstract class BooleanValueBase : INamed
{
    public abstract string GetDescriptor();
}
