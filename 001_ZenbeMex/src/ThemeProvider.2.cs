/// <summary>
/// Loads one theme per process and shares it across all instances. A static field is checked, then
/// rechecked under a static lock, so only the first caller runs LoadTheme. If loading throws, the
/// field stays null and the next call retries. LoadTheme reads an embedded resource stream into a
/// package context built over an in-memory archive entry, then extracts the theme from that
/// context.
/// </summary>
internal sealed class ThemeProvider : IThemeProvider
{
    [ZenbeMex.XAttr.CppNoteAttribute("C++ doesn't need double-checked locking")] private static ZenbeMex.Themes.Theme cachedTheme;
    public ThemeProvider() 
    {
    }

    private static readonly object syncRoot = new object();
    public ZenbeMex.Themes.Theme GetTheme()
    {
        if (cachedTheme == null)
        {
            lock (syncRoot)
            {
                if (cachedTheme == null)
                    cachedTheme = LoadTheme();
            }
        }
        return cachedTheme;   
    }

    private static ZenbeMex.Themes.Theme LoadTheme()
    {
        using (System.IO.Stream rs = ResourceLoader4.OpenStream(StringTable2.Lookup(-2076405523)))
        {
            rs.Position = 0;
            DocxReader lreader = new DocxReader(rs, new ParseState3());
            PackageContext root = BlockWriterFactory.Create(CreateEntry());
            root.Read(lreader);
            return ChartTitleReader.ReadTheme(root);
        }
    }

    private static ArchiveEntry CreateEntry()
    {
        ArchiveEntry root = new ArchiveEntry(StringTable2.Lookup(-2076404987), StringTable2.Lookup(-2076404950));
        root.SetStream(new System.IO.MemoryStream());
        StreamUtil.WriteString(StringTable2.Lookup(-2076404953), root.GetStream());
        root.GetStream().Position = 0;
        return root;
    }
}
