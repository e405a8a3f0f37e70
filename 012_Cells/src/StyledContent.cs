/// <summary>
/// Abstract StyledProvider that also requires subclasses to implement Render over a FlagBase.
/// </summary>
internal abstract class StyledContent : StyledProvider, IRenderable, IStyleSource
{
    public abstract byte[] Render(FlagBase value);
}
