/// <summary>
/// Abstract IStyleSource whose subclasses supply GetStyle, which returns a gah.
/// </summary>
internal abstract class StyledProvider : IStyleSource
{
    [System.Runtime.CompilerServices.SpecialName]
    public abstract gah GetStyle();
}
