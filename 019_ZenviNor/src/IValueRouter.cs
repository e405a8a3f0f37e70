/// <summary>
/// Routes a GlyphRun to a target chosen by integer index or by name.
/// </summary>
internal interface IValueRouter
{
    void Route(int index, GlyphRun run);

    void Route(string name, GlyphRun run);
}
