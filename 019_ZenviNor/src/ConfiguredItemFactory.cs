/// <summary>
/// After the base stores an entry, SetEntry mirrors it into the ObjectFlagTable that the document
/// returns from GetResource(null), when there is one. It records the object and the marked flag and
/// clears hidden. Nested names resolve against the same document.
/// </summary>
internal sealed class ConfiguredItemFactory : LinkedStateCollection
{
    private IDocumentNode2 document;

    public ConfiguredItemFactory(ObjectFlagTable flags, IDocumentNode2 document, StyleResolver resolver) : base(flags, resolver)
    {
        this.document = document;
    }

    public override void SetEntry(int a, CodedValue b, bool c)
    {
        base.SetEntry(a, b, c);
        ObjectFlagTable flags = ((IResourceStore)document).GetResource(null);
        if (flags != null)
        {
            flags.SetObject(a, b);
            flags.SetMarked(a, c);
            flags.SetHidden(a, false);
        }
    }

    protected override EntryCollection10 ParseNested(string a)
    {
        return (EntryCollection10)GetNameTable().ResolveEntry(a, document);
    }
}
