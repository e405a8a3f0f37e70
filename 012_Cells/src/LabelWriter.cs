/// <summary>
/// Reads a tagged field stream for a cell and records its chunks, blocks and items in the session.
/// ReadChunks loops over top-level fields: field 1 appends a ChunkItem and field 2 goes to
/// ParseBlock with a running index. ParseBlock pairs each new ContentBlock with the chunk at that
/// index and attaches later field-4 items to it. Load then calls bogu() on every ContentBlock in
/// session.aglr.
/// </summary>
internal sealed class LabelWriter {
    private Session session;
    private System.Collections.Generic.List<ChunkItem> chunks;

    internal string title;

    internal uint primaryValue;
    internal uint secondaryValue;

    internal LabelWriter(Session owner) {
        session = owner;
        chunks = new System.Collections.Generic.List<ChunkItem>();
    }

    internal void Load(Header2 header, CellRef2 cell) {
        ReadChunks(header, cell);

        foreach (ContentBlock block in session.aglr) {
            block.bogu();
        }
    }

    private void ReadChunks(Header2 header, CellRef2 cell) {
        // With no reader, nothing is read, but Load still calls bogu() on whatever session.aglr
        // already holds.
        ByteReader2 reader = session.agmh(header.amug, new BorderFlags2[] { (BorderFlags2)222 }, cell, true);
        if (reader == null) {
            return;
        }

        int blockIndex = 0;
        while (true) {
            ReadToken token = reader.ReadTagWire();
            // Field number 0 ends the loop, and unknown fields are skipped by wire type so reading
            // can continue past them.
            switch (token.fieldNumber) {
                case 0:
                    return;
                case 1:
                    chunks.Add(ChunkItem.bznm(reader));
                    break;
                case 2:
                    // The index counts field-2 entries, so the n-th block is paired with the n-th
                    // chunk.
                    ParseBlock(reader, blockIndex);
                    blockIndex++;
                    break;
                default:
                    reader.SkipField(token.wireType);
                    break;
            }
        }
    }

    /// <summary>
    /// title, primaryValue and secondaryValue are overwritten by each entry that sets them, so
    /// after loading they hold the last values read.
    /// </summary>
    internal void ParseBlock(ByteReader2 reader, int index) {
        reader.ReadLengthPrefix();

        ContentBlock block = null;
        while (true) {
            ReadToken token = reader.ReadTagWire();
            int fieldNumber = token.fieldNumber;
            switch (fieldNumber) {
                case 0:
                    return;
                case 1:
                    title = reader.ReadString();
                    break;
                case 2:
                    primaryValue = reader.ReadVarUInt32();
                    break;
                case 3:
                    block = new ContentBlock(session);
                    block.bogu(reader);
                    // A chunk must already exist at this index; with fewer earlier field-1
                    // entries, the list index throws.
                    block.bogo = chunks[index];
                    session.aglr.Add(block);
                    break;
                case 4:
                    ContentItem2 item = new ContentItem2(session);
                    item.avim(reader);

                    // Items go to the latest field-3 block of this entry; items read before any
                    // block are parsed and then dropped.
                    if (block != null) {
                        if (block.bogs == null) {
                            block.bogs = new System.Collections.Generic.List<ContentItem2>();
                        }
                        block.bogs.Add(item);
                    }

                    break;
                case 5:
                    secondaryValue = reader.ReadVarUInt32();
                    break;
                default:
                    reader.SkipField(token.wireType);
                    break;
            }
        }
    }
}
