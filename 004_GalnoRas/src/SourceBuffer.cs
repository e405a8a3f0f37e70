/*
 * Holds a named in-memory stream together with page, font and link lists and merge options.
 * Callers fill the lists through the references that the getters return. ReadText decodes the
 * whole stream once and caches the text, and SetText replaces that cache directly.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class SourceBuffer
{
    private readonly string name;
    private readonly MemoryStream stream;
    private readonly List<IDrawingPage> pages;
    private readonly List<FontResourceBase2> fonts;
    private readonly List<LinkRecord> links;
    private readonly MergeOptions3 options;
    private string cachedText;//used cached content
    private StreamReader reader;

    internal SourceBuffer(string typeName, MergeOptions3 option)
        : this(typeName)
    {
        options = option;
    }

    internal SourceBuffer(string typeName)
    {
        name = typeName;
        stream = new MemoryStream();
        pages = new List<IDrawingPage>();
        fonts = new List<FontResourceBase2>();
        links = new List<LinkRecord>();
        // When no options are given, the buffer uses the Prohibit merge mode.
        options = new MergeOptions3(MergeOptions3.MergeMode.Prohibit);
    }

    internal string GetName()
    {
        return name;
    }

    internal MergeOptions3 GetOptions()
    {
        return options;
    }

    internal MemoryStream GetStream()
    {
        return stream;
    }

    internal string GetText()
    {
        return cachedText;
    }

    internal void SetText(string value)
    {
        cachedText = value;
    }

    internal List<IDrawingPage> GetEntries()
    {
        return pages;
    }

    internal List<FontResourceBase2> GetRecords()
    {
        return fonts;
    }

    internal List<LinkRecord> GetLinks()
    {
        return links;
    }

    internal string ReadText()
    {
        // A null or empty cache counts as unread, so an empty stream is decoded again on every
        // call.
        if (!string.IsNullOrEmpty(cachedText))
        {
            return cachedText;
        }

        // The stream is rewound first because writing leaves Position at the end. A new reader is
        // made on each decode and is not disposed, so the stream stays open.
        stream.Position = 0;
        reader = new StreamReader(stream);
        cachedText = reader.ReadToEnd();
        return cachedText;
    }
}
