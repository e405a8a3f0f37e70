/*
 * Writes one dictionary block for a set of element scopes and an author. EmitContent writes the
 * fields in this order: a fixed string entry, an optional array of references to the elements, an
 * optional signature, the author's level and a reference to the author, an optional summary, then
 * the base class entries. WriteExtra then passes the author, each element and the base extras to
 * the loader, so the blocks these references point to are written as well. Both methods call
 * GetAuthor without a null check, so SetAuthor must run first.
 */
using System.Collections.Generic;

internal sealed class ElementCollectionWriter : EntryContainer
{
    private SequenceWriter author;
    private SignatureInfo signature;
    private readonly IEnumerable<ElementScope> elements;

    public ElementCollectionWriter(ElementContext context, IEnumerable<ElementScope> elements) : base(context)
    {
        this.elements = elements;
    }

    protected override void EmitContent(IBinaryWriter writer)
    {
        writer.BeginDictionary();
        writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076953969));
        // A null element list writes neither the key nor the array. An empty list still writes the
        // key with an empty array.
        if (this.elements != null)
        {
            writer.WriteKey(StringTable2.Lookup(-2076953935));
            writer.BeginArray();
            foreach (ElementScope element in this.elements)
            {
                // Each element is written as a reference followed by a space. The cast requires
                // every ElementScope here to also be a BlockWriter.
                writer.WriteReference((BlockWriter) element);
                writer.WriteSpace();
            }
            writer.EndArray();
        }
        // The signature is written only when it is set and not empty, so an empty SignatureInfo
        // behaves the same as none.
        if ((this.GetSignature() != null) && !this.GetSignature().IsEmpty())
        {
            writer.WriteKey(StringTable2.Lookup(-2076953945));
            this.GetSignature().Write(writer);
        }
        writer.WriteIntEntry(StringTable2.Lookup(-2076953903), this.GetAuthor().GetLevel());
        writer.WriteReferenceEntry(StringTable2.Lookup(-2076953864), (BlockWriter) this.GetAuthor());
        // The summary is added unless the source's host info is marked suppressed.
        if (!this.GetSource().GetHostInfo().IsSuppressed())
        {
            ReportTextFormatter.WriteSummary(writer);
        }
        // Base entries go last, inside the same dictionary, before it is closed.
        this.WriteEntries(writer);
        writer.EndDictionary();
    }

    protected override void WriteExtra(IClipboardLoader loader)
    {
        this.GetAuthor().WriteTo(loader);
        if (this.elements != null)
        {
            foreach (ElementScope element in this.elements)
            {
                element.WriteTo(loader);
            }
        }
        base.WriteExtra(loader);
    }

    public SequenceWriter GetAuthor() => 
        this.author;

    public void SetAuthor(SequenceWriter value)
    {
        this.author = value;
    }

    public SignatureInfo GetSignature() => 
        this.signature;

    public void SetSignature(SignatureInfo value)
    {
        this.signature = value;
    }
}
