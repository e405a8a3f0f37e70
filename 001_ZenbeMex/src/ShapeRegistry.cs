/*
 * Keeps a list of FrameLine entries, each identified by its first run and an index, plus sets of
 * lines grouped under ContentSource2 keys. The lookups scan the list in insertion order and return
 * the first line whose Runs contain a matching formatting. AddOrUpdateShape either merges a run
 * into the matching line or appends a new one. AddToGroup touches only the groups, while
 * RemoveFromGroup removes the line from both the list and the key's group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class ShapeRegistry : IRangeCollection
{
    private readonly List<FrameLine> lines = new List<FrameLine>();
    private readonly Dictionary<ContentSource2, HashSet<FrameLine>> groups =
    new Dictionary<ContentSource2, HashSet<FrameLine>>();
    public ShapeRegistry()
    {
    }
    public FrameLine FindShape(RunFormatting formatting)
    {
        // Compares with ==, whereas the two lookups below use Equals; these can differ if
        // RunFormatting overrides Equals.
        return lines.FirstOrDefault(line =>
        line.Runs != null && line.Runs.Any(run => run == formatting));
    }
    public FrameLine FindShapeForNodes(IEnumerable<RunFormatting> nodes)
    {
        return lines.FirstOrDefault(line =>
        line.Runs != null && nodes.Any(node => line.Runs.Any(run => node.Equals(run))));
    }
    public FrameLine FindShapeByRun(Paragraph2 paragraph)
    {
        // Uses only the first formatting of each child of the paragraph.
        return lines.FirstOrDefault(line => line.Runs != null &&
        paragraph.GetChildren().Select(child => child.GetFormattings().FirstOrDefault()).Any(
        formatting => line.Runs.Any(run => formatting.Equals(run))));
    }
    public IReadOnlyCollection<FrameLine> GetShapes()
    {
        return lines;
    }
    public IReadOnlyCollection<FrameLine> GetShapesByKey(ContentSource2 key)
    {
        // An unknown key yields an empty array rather than null.
        if (groups.ContainsKey(key))
        {
            return groups[key];
        }
        return Array.Empty<FrameLine>();
    }
    public NumberKind GetRangeOptions()
    {
        if (lines.Count == 0)
        {
            return NumberKind.Default;
        }
        // Picks the most frequent Kind. For example, kinds A, B, B give B. Ties go to the kind
        // seen first, because OrderByDescending keeps the original order. A result of zero maps to
        // Default.
        NumberKind kind = lines.Select(line => line.Kind).GroupBy(k => k).OrderByDescending(
        group => group.Count()).FirstOrDefault()?.Key ?? 0;
        if (kind == 0)
        {
            kind = NumberKind.Default;
        }
        return kind;
    }
    /// <summary>
    /// Visits every run of every paragraph in each context's body and unions the bounds of each
    /// run's line. Runs with no line are skipped.
    /// </summary>
    public RectangleF GetBounds(IEnumerable<LayoutContext8> contexts)
    {
        RectangleF bounds = RectangleF.Empty;
        foreach (LayoutContext8 context in contexts)
        {
            foreach (RunSequence sequence in context.GetBody().GetChildren().OfType<Paragraph2>().SelectMany(
                paragraph => paragraph.GetRuns()))
            {
                ItemList<RunFormatting> runs = sequence.GetRuns();
                for (int i = 0; i < runs.GetCount(); i++)
                {
                    FrameLine line = FindShape(runs[i]);
                    if (line != null)
                    {
                        bounds = RectangleExtensions.Union(bounds, line.GetBounds());
                    }
                }
            }
        }
        return bounds;
    }
    public FrameLine AddOrUpdateShape(int index, RunFormatting[] runs, RunFormatting run, NumberKind kind)
    {
        RunFormatting[] nodes = runs;
        FrameLine result = null;
        // The first run is marked auto-formatted whether or not a matching line already exists.
        nodes[0].SetAutoFormatted(true);
        // SingleOrDefault throws InvalidOperationException if two lines share the first run and
        // index, so this method must keep at most one line per pair.
        FrameLine existing = lines.SingleOrDefault(
        line => line.Runs[0].Equals(nodes[0]) && line.Index.Equals(index));
        if (existing != null)
        {
            existing.AddRun(run);
            result = existing;
        }
        else
        {
            FrameLine created = new FrameLine(index, nodes, new RunFormatting[] { run }, kind);
            lines.Add(created);
            result = created;
        }
        return result;
    }
    public void AddToGroup(ContentSource2 key, FrameLine line)
    {
        // Creates the set on first use; adding a line already in the set changes nothing.
        if (!groups.ContainsKey(key))
        {
            groups[key] = new HashSet<FrameLine>
            {
                line
            };
            return;
        }
        groups[key].Add(line);
    }
    public void RemoveFromGroup(FrameLine line, ContentSource2 key)
    {
        // The line leaves the list even when the key has no group.
        lines.Remove(line);
        if (groups.ContainsKey(key))
        {
            groups[key].Remove(line);
        }
    }
}
