/// <summary>
/// IStyleSource extension that produces a byte array from a FlagBase through Render.
/// </summary>
internal interface IRenderable : IStyleSource
{
    byte[] Render(FlagBase value);
}
