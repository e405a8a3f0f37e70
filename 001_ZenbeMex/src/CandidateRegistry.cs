/*
 * Keeps candidate entries grouped under a name, each with a generated base name built from a
 * prefix and a running counter. AddItem appends to that name's list, FindItem picks one entry for
 * a name and a matrix, and ApplyToAll applies every entry to a render context.
 */
using System.Collections.Generic;

internal sealed class CandidateRegistry
{
    private int counter;
    private readonly string prefix;
    private readonly ExportContext6 context;
    private readonly SortedStringList<List<CandidateEntry>> entries = new SortedStringList<List<CandidateEntry>>();

    internal CandidateRegistry(string prefix, ExportContext6 context)
    {
        this.prefix = prefix;
        this.context = context;
    }

    internal CandidateEntry AddItem(string name, System.Drawing.RectangleF bounds, NodeVisitor6 visitor)
    {
        // Incremented first, so the first entry gets 1; the count runs across all names, not per
        // name.
        ++this.counter;
        string baseName = string.Format(StringTable.GetString(1247028110), this.prefix, this.counter);
        CandidateEntry entry = new CandidateEntry(this.context, baseName, bounds, visitor);
        if (this.entries.ContainsKey(name))
            this.entries[name].Add(entry);
        else
        {
            List<CandidateEntry> list = new List<CandidateEntry>() { entry };
            this.entries[name] = list;
        }
        return entry;
    }

    internal CandidateEntry FindItem(string name, AffineMatrix matrix)
    {
        List<CandidateEntry> list = this.entries.GetValueOrDefault(name, null);
        if (list == null)
            return null;
        // Only the first entry decides the mode. If it is transformed, the list is searched newest
        // first and the latest entry whose transform equals the matrix wins; otherwise the first
        // entry is returned whatever the matrix.
        if (list[0].IsTransformed())
        {
            for (int index = list.Count - 1; index >= 0; --index)
            {
                if (list[index].GetTransform() == matrix)
                    return list[index];
            }
        }
        else
            return list[0];
        return null;
    }

    internal void ApplyToAll(RenderContext3 renderContext)
    {
        foreach (List<CandidateEntry> list in this.entries.Values)
        {
            foreach (CandidateEntry entry in list)
                entry.Apply(renderContext);
        }
    }
}
