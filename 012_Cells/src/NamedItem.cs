/// <summary>
/// Abstract base deriving from cul; subclasses supply a string through GetName.
/// </summary>
internal abstract class NamedItem : cul
{
    internal abstract string GetName();
}
