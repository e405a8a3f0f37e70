/*
 * Loads one theme from an embedded resource on first request and shares it across all instances
 * through a static field. GetTheme checks for null again inside the lock, so concurrent first
 * calls load the theme only once.
 */
#pragma warning disable 1591

internal sealed class ThemeProvider : IThemeSource
{
    [ZenbeMex.XAttr.xxn("C++ doesn't need double-checked locking")]
    private static ZenbeMex.Themes.Theme theme;

    public ThemeProvider()
    {
    }

    private static readonly object syncRoot = new object();

    public ZenbeMex.Themes.Theme GetTheme()
    {
        if (theme == null)
        {
            lock (syncRoot)
            {
                if (theme == null)
                {
                    theme = LoadTheme();
                }
            }
        }

        return theme;
    }

    private static ZenbeMex.Themes.Theme LoadTheme()
    {
        using (System.IO.Stream stream = EmbeddedResourceLoader.OpenEmbeddedStream(StringTable.cgza(1247655353)))
        {
            // The resource stream is rewound before loading, and the theme is built from a default
            // document fed by that loader.
            stream.Position = 0L;
            DocxLoader loader = new DocxLoader(stream, new LoadContext());
            DocumentContext document = ServiceLocator.CreateDefaultLoader(CreateSource());
            document.cjiq(loader);
            return ThemeLoader.CreateDocumentTheme(document);
        }
    }

    private static DocumentSource3 CreateSource()
    {
        DocumentSource3 source = new DocumentSource3(StringTable.cgza(1247655313), StringTable.cgza(1247655302));
        source.dlmo(new System.IO.MemoryStream());
        StreamHelper2.WriteAscii(StringTable.cgza(1247655283), source.dlms());
        // Rewound so that the ASCII text written above is read from its start.
        source.dlms().Position = 0L;

        return source;
    }
}
