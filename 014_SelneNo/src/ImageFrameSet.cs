/// <summary>
/// Holds a TileBatch array and a ContextPair set at construction and exposed only through getters.
/// </summary>
[Tag]
internal sealed class ImageFrameSet
{
    private TileBatch[] frames;
    private ContextPair palette;
    public ImageFrameSet(TileBatch[] colors, ContextPair wm) { frames = colors; palette = wm; }
    public TileBatch[] GetFrames() { return frames; }
    public ContextPair GetPalette() { return palette; }
}
