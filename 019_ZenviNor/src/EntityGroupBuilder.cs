/*
 * Turns entity groups from the style table into block table entries. For each group with at least
 * one fragment, it looks up every fragment's payload in the document's entity map and checks that
 * the payload belongs to the group's start index. It then wraps the payloads in one
 * SegmentBitReader, which becomes a SymbolEntry2 in the block table.
 */
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using System;
using System.Collections.Generic;

internal sealed class EntityGroupBuilder : HandlerBase {

    // -------------------------------------------------
    // FIELDS / PROPERTIES
    // -------------------------------------------------
    private DwgDocumentState documentState;



    // -------------------------------------------------
    // CONSTRUCTORS
    // -------------------------------------------------
    public EntityGroupBuilder(DwgDocumentState state) {
        this.documentState = state;
    }

    // -------------------------------------------------
    // PUBLIC METHODS
    // -------------------------------------------------
    public override void ReadBody() {
        foreach(EntityGroup group in this.documentState.GetStyleTable().axok()) {
            // Groups without fragments are skipped, so no entry is added for them.
            if (group.GetFragments().Count <= 0) {
                continue;
            }

            SegmentBitReader segmentReader = this.BuildSegmentReader(group);
            SymbolEntry2 entry = new SymbolEntry2(group.GetText(), group.GetStartIndex(), segmentReader);
            this.documentState.GetBlockTable().Add(entry);
        }
    }



    // -------------------------------------------------
    // INTERNAL / PRIVATE
    // -------------------------------------------------
    private SegmentBitReader BuildSegmentReader(EntityGroup group) {
        List<PayloadHolder6> payloads = null;
        int startIndex = group.GetStartIndex();
        payloads = new System.Collections.Generic.List<PayloadHolder6>();
        PayloadHolder6 payload = null;
        foreach(MetricsRecord record in group.GetFragments()) {
            // If a fragment's first value is absent from the entity map, or its payload context
            // reports a different start index, the whole build stops with an exception.
            if (!this.documentState.GetEntityMap().TryGetValue(record.GetFirstValue(), out payload) || payload.GetContext().aueo() != startIndex) {
                throw new System.Exception(ResourceStrings2.GetString(-923293141));
            }

            payloads.Add(payload);
        }

        // Payloads keep fragment order; the third argument is true only when the group's line
        // index is 2.
        return new SegmentBitReader(payloads, group.GetHeight(), group.GetLineIndex() == 2, false);
    }
}
