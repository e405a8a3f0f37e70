/*
 * Records items for one named owner. RecordEntry gives each node a running index starting at 0,
 * keeps the new ItemRecord2 in a local list and registers it with the shared Registry.
 * RecordFragment only registers an ItemRecord and keeps nothing locally.
 */
using System.Collections.Generic;

internal sealed class ContentRecorder
{
    private int nextIndex;
    private readonly string name;
    private readonly int position;
    [IndexAttribute]
    private readonly Registry registry;
    private readonly List<ItemRecord2> entries = new List<ItemRecord2>();

    public ContentRecorder(string name, int position, Registry registry)
    {
        this.name = name;
        this.position = position;
        this.registry = registry;
    }

    public int RecordEntry(NamedIndexNode node)
    {
        var index = NextIndex();
        var entry = new ItemRecord2(index, name, node.GetIndex());
        entries.Add(entry);
        registry.RegisterHtm(entry);
        return index;
    }

    public void RecordFragment(PdfAnnotation2 annotation, BoundedElement element)
    {
        // Null annotations and elements whose order is 0 are skipped without registering anything.
        if (annotation == null || element.GetOrder() == 0)
        {
            return;
        }

        var record = new ItemRecord(name, annotation, element.GetOrder());
        registry.RegisterEntry(record);
    }

    /// <summary>
    /// Get next entry number
    /// </summary>
    /// <returns>Next entry number</returns>
    private int NextIndex()
    {
        // Post-increment: the first call returns 0 and the next returns 1.
        var ret = nextIndex++;
        return ret;
    }

    public int GetPosition()
    {
        return position;
    }
    
    public IList<ItemRecord2> GetEntries()
    {
        return entries;
    }
}
