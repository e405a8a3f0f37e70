using System.Drawing;
using System.Linq;
using ZenbeMex.Fonts;

/// <summary>
/// Provides access to fonts loaded from embedded resources.
/// </summary>
internal sealed class FontManager : IFontProvider
{
    private readonly FontStore fontStore;
    private readonly FontSourceBase[] fontSources;

    /// <summary>
    /// Initializes a new instance of the <see cref="FontManager"/> class.
    /// </summary>
    public FontManager()
    {
        FontSourceList sourceList = new FontSourceList();
        fontStore = new FontStore(new IResourceCollection[] { sourceList });
        fontSources = CreateFontSources(sourceList);
    }

    /// <summary>
    /// Returns font by name, size and style.
    /// </summary>
    public IFontMetrics CreateFont(string fontName, float fontSize, FontStyle fontStyle)
    {
        // With no match for name and style, the default font is used.
        TextRunProperties fontFamily = fontStore.FindFont(fontName, fontStyle)
                         ?? fontStore.GetDefaultFont();

        return new FontResult(new BoldFontStyle(fontSize, fontStyle, fontFamily));
    }

    /// <summary>
    /// Returns fonts to be used by the application.
    /// </summary>
    public FontSourceBase[] GetFontSources()
    {
        // Every call returns the same array, so a caller's changes reach all callers.
        return fontSources;
    }

    private static FontSourceBase[] CreateFontSources(IResourceCollection source)
    {
        // Only ByteSource3 resources become sources; Cast makes ToArray yield a true
        // FontSourceBase[] rather than a MemoryFontSource[].
        return source.GetResources()
            .OfType<ByteSource3>()
            .Select(i => new MemoryFontSource(i.Data))
            .Cast<FontSourceBase>()
            .ToArray();
    }
}
