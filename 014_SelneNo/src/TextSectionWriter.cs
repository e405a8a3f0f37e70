/*
 * Collects lines of PostScript code and writes them as one section through an IndexWriter. After
 * registering itself, it makes a fixed series of writer calls: the line count with the begin
 * marker, the lines, the end marker and the resource dictionaries. A footer and then every
 * registered resource object follow.
 */
using System;

/// <summary>
/// Defines the <see cref="TextSectionWriter" />
/// </summary>
internal sealed class TextSectionWriter : ContentNodeBase
{
	private readonly ResourceRegistry resources;

	private readonly StringListWriter lines;

    internal TextSectionWriter(RenderContext2 context) : base(context)
    {
        this.lines = new StringListWriter();
        this.resources = new ResourceRegistry(context);
    }

    internal void AddLine(string line)
    {
        TextSectionWriter self = this;

        self.lines.Add(line);
    }

    /// <summary>
    /// All lines must be added before this runs, because the count written with the begin marker is
    /// read from the list here. Resource objects come after the footer.
    /// </summary>
    public override void Write(IndexWriter writer)
    {
        IndexWriter output = writer;
        TextSectionWriter self = this;

        output.WriteEntry(self);

        writer.bfeo();
        writer.bfeq(StringDecoder.GetString2(312833292), StringDecoder.GetString2(312833561));
        writer.bfeq("%%BeginPostScriptCode", this.lines.Count);
        writer.bfek("postcode");
        lines.WriteItems(writer);

        writer.bfek("%%EndPostScriptCode");

        writer.bfeo();
        resources.WriteResourceDictionaries(writer);

        writer.bfep();
        writer.bfep();

        writer.WriteFooter();

        resources.WriteAllObjects(writer);
    }

    internal int GetLineCount()
    {
        TextSectionWriter self = this;

        int count = self.lines.Count;
        return count;
    }

    /// <summary>
    /// Gets the resource registry
    /// </summary>
    public ResourceRegistry GetSectionBuilder()
    {
        TextSectionWriter self = this;

        ResourceRegistry result = self.resources;
        return result;
    }
}
