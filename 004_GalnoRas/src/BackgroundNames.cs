/// <summary>
/// Maps a RenderContext3 value to the name of its background: content, layout and master each have
/// their own name, and any other value falls back to the content one.
/// </summary>
internal static class BackgroundNames
{
    internal static string GetBackgroundName(RenderContext3 context)
    {
        switch (context)
        {
            case RenderContext3.Content:
                return "contentBackground";
            case RenderContext3.Layout:
                return "layoutBackground";
            case RenderContext3.Master:
                return "masterBackground";
            default:
                return "contentBackground";
        }
    }
}
