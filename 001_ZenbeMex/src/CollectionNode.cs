/*
 * Writes an element through an ElementWriter2 from an optional item list, an optional footer and a
 * required header, and resolves references for the header and the items. Header and footer are set
 * after construction. The header must be set before either WriteContent or ResolveReferences runs,
 * because both use it without a null check. Each of the two methods enumerates the items sequence
 * again.
 */
using System.Collections.Generic;

internal sealed class CollectionNode : OptionalElement {
    private EntryCollectionWriter header;
    private std footer;

    private readonly IEnumerable<TaggedElement> items;

    public CollectionNode(ExportContext6 context, IEnumerable<TaggedElement> items)
        : base(context) {
        this.items = items;
    }

    protected override void WriteContent(ElementWriter2 writer) {
        // The calls run between ayfw and ayfx, and their order here fixes the order of the written
        // output.
        writer.ayfw();
        writer.ayfz(StringTable.cgza(1247094334), StringTable.cgza(1247090339));
        if (items != null) {
            writer.ayfz(StringTable.cgza(1247090325));
            writer.ayfu();
            // Each item is written and then followed by ayfz() with no arguments.
            foreach (TaggedElement item in items) {
                writer.ayfz((ElementBase3)item);
                writer.ayfz();
            }
            writer.ayfv();
        }
        // The footer is written only if it is set and its ebla() check is false.
        if (GetFooter() != null && !GetFooter().ebla()) {
            writer.ayfz(StringTable.cgza(1247090299));
            GetFooter().ebla(writer);
        }
        writer.ayfz(StringTable.cgza(1247090293), GetHeader().GetLevel());
        writer.ayfz(StringTable.cgza(1247090268), (ElementBase3)GetHeader());
        // bex.aiay runs only when the theme's dffw() is false.
        if (!dibz().GetTheme().dffw()) {
            bex.aiay(writer);
        }
        cztp(writer);
        writer.ayfx();
    }

    protected override void ResolveReferences(RenderContext3 context) {
        // The header is resolved first, then each item, then the base class.
        GetHeader().dibz(context);
        if (items != null) {
            foreach (TaggedElement item in items) {
                item.dibz(context);
            }
        }
        base.ResolveReferences(context);
    }

    public EntryCollectionWriter GetHeader() {
        return header;
    }

    public void SetHeader(EntryCollectionWriter value) {
        header = value;
    }

    public std GetFooter() {
        return footer;
    }

    public void SetFooter(std value) {
        footer = value;
    }
}
