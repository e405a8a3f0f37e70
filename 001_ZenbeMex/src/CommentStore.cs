/*
 * Holds a binary document's comment tables: authors, entries, anchors, items, id records and an
 * index list. Each table is located in the header by an offset/length pair. The reading
 * constructor loads every table from a stream and builds readIdMap, so ResolveIndex can turn a
 * stored id into an index. The ConversionContext constructor starts empty; SetComment,
 * AddCommentItem and MapId fill the tables, and Write then emits them. Write relies on writeIdMap
 * and SetComment relies on context, and only the ConversionContext constructor sets either of
 * them.
 */
using System;
using System.Collections.Specialized;
using System.IO;

internal sealed class CommentStore {
    /// <summary>
    /// Maps each item's stored bbqt id to that item's position in items. Only the reading
    /// constructor creates it.
    /// </summary>
    private readonly RadicalTemplates readIdMap;
    /// <summary>
    /// Maps each id passed to MapId to the position ids.enon returned for it. UpdateIds reads it
    /// during Write.
    /// </summary>
    private readonly RadicalTemplates writeIdMap;
    private readonly ConversionContext context;
    private readonly gyt entries = new gyt();
    private readonly kjp anchors = new kjp();
    private readonly StringCollection authors = new StringCollection();
    private readonly nww items = new nww();
    private readonly woi ids = new woi(0);
    private readonly rqy indices = new rqy();
    private readonly ByteList commentIds = new ByteList();

    internal CommentStore(ConversionContext context) {
        this.writeIdMap = new RadicalTemplates();
        this.context = context;
    }

    internal CommentStore(DocumentContext7 document, BinaryReader reader) {
        this.readIdMap = new RadicalTemplates();
        // Each table sits at an aszt offset and spans aszu bytes, the same pair Write records, so
        // authors are read until the stream reaches aszt + aszu.
        reader.BaseStream.Position = document.emwn.aaqm.aszt;
        int end = document.emwn.aaqm.aszt + document.emwn.aaqm.aszu;
        while (reader.BaseStream.Position < end)
            this.authors.Add(FontNameReader.cqfl(reader, true, false));
        // Entries are loaded from two tables: the aapg one and a second one located through
        // emwp.bpfs.
        this.entries.euxo(reader, document.emwn.aapg);
        this.entries.bpaw(reader, document.emwp.bpfs.aszt, document.emwp.bpfs.aszu);
        this.anchors.euxo(reader, document.emwn.aaph);
        this.items.euxo(reader, document.emwn.aaqs);
        this.ids.euxo(reader, document.emwn.aaqt);
        this.indices.atii(reader, document.emwn.aaqn.aszt, document.emwn.aaqn.aszu);
        // A non-empty items or ids list gets int.MaxValue appended. An empty list stays empty.
        CommentStore.AppendTerminator((vig)this.items);
        CommentStore.AppendTerminator((vig)this.ids);
        // Runs after all tables are loaded, keyed by each item's stored bbqt.
        this.BuildIdMap();
    }

    private static void AppendTerminator(vig list) {
        if (list.enoo() <= 0)
            return;
        list.enon(int.MaxValue);
    }

    private void BuildIdMap() {
        for (int index = 0; index < this.items.enop(); ++index) {
            euw item = this.items.aakz(index);
            this.readIdMap[item.bbqt] = index;
        }
    }

    internal void Write(DocumentContext7 document, BinaryWriter writer) {
        // Each table records its start position first and its byte length after writing. The
        // reading constructor seeks with these pairs.
        document.emwn.aaqm.aszt = (int)writer.BaseStream.Position;
        foreach (string author in this.authors)
            ImageFileWriter.bamx(author, 55, writer, true, false);
        document.emwn.aaqm.aszu = (int)writer.BaseStream.Position - document.emwn.aaqm.aszt;
        document.emwn.aapg.aszt = (int)writer.BaseStream.Position;
        document.emwn.aapg.aszu = this.entries.aeti(writer);
        document.emwp.bpfs.aszt = (int)writer.BaseStream.Position;
        document.emwp.bpfs.aszu = this.entries.bpaw(writer);
        document.emwn.aaph.aszt = (int)writer.BaseStream.Position;
        document.emwn.aaph.aszu = this.anchors.aeti(writer);
        // Must run before items are written, so that each item's bbqt holds the id mapped for its
        // index rather than the one it was created or read with.
        this.UpdateIds();
        document.emwn.aaqs.aszt = (int)writer.BaseStream.Position;
        document.emwn.aaqs.aszu = this.items.aeti(writer);
        document.emwn.aaqt.aszt = (int)writer.BaseStream.Position;
        document.emwn.aaqt.aszu = this.ids.aeti(writer);
        document.emwn.aaqn.aszt = (int)writer.BaseStream.Position;
        document.emwn.aaqn.aszu = this.indices.atih(writer);
    }

    private void UpdateIds() {
        for (int index = 0; index < this.items.enop(); ++index) {
            euw item = this.items.aakz(index);
            // The item index goes through indices first; for example, item 0 with indices[0] = 4
            // takes writeIdMap[4]. If RadicalTemplates.evhg flags the result, Write stops with
            // InvalidOperationException.
            int id = this.writeIdMap[this.GetIndex(index)];
            if (RadicalTemplates.evhg(id))
                throw new InvalidOperationException();
            item.bbqt = id;
        }
    }

    /// <summary>
    /// An index outside the list returns an empty string instead of throwing.
    /// </summary>
    internal string GetAuthor(int index) => index >= 0 && index < this.authors.Count ? this.authors[index] : string.Empty;

    internal void SetComment(int index, ZenbeMex.Comment comment) {
        pes record = new pes();
        record.diex = comment.Initial;
        record.difa = comment.fcsz();
        // Authors are deduplicated by exact string match. A new name is appended and gets the next
        // index.
        record.diey = this.authors.IndexOf(comment.Author);
        if (record.diey < 0) {
            record.diey = this.authors.Count;
            this.authors.Add(comment.Author);
        }
        // The stored id is -1 unless context.bxcw accepts the comment.
        record.diez = this.context.bxcw(comment) ? comment.Id : -1;
        // Ids are recorded in call order so that later replies can find this comment, which means
        // a parent must be set before its replies.
        this.commentIds.djhr(comment.Id);
        if (comment.ParentId != -1) {
            int parentIndex = this.commentIds.djhx(comment.ParentId);
            // An unknown parent id only raises a DataLoss warning. The entry is still stored, with
            // difb and difc left as constructed.
            if (parentIndex >= 0) {
                // Example: parentIndex 2 with commentIds.djhx() returning 6 gives difb = 2 - 5 =
                // -3. difc is set to 1 alongside.
                record.difb = parentIndex - (this.commentIds.djhx() - 1);
                record.difc = 1;
            } else
                this.context.bxbr.fdel(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.Doc, string.Format(StringTable.cgza(1247585679), comment.Id));
        }
        this.entries.enon(index, record);
    }

    internal void ClearAnchor(int index) => this.anchors.enon(index, null);

    internal void AddCommentItem(int index, int position) {
        // Each call adds an empty item and appends its position to indices, so items and indices
        // grow in step.
        this.items.enon(index, new euw());
        this.indices.dtux(position);
    }

    internal void MapId(int index, int id) {
        // The position ids.enon returns for the new empty entry becomes the value stored for id in
        // writeIdMap.
        int position = this.ids.enon(index, null);
        this.writeIdMap[id] = position;
    }

    internal gyt GetEntries() => this.entries;

    internal kjp GetAnchors() => this.anchors;

    internal nww GetItems() => this.items;

    internal woi GetIds() => this.ids;

    internal int GetIndex(int index) => this.indices[index];

    internal int ResolveIndex(int id) {
        // Works only on a store built by the reading constructor. An id that RadicalTemplates.evhg
        // flags raises ArgumentOutOfRangeException; any other id is translated through indices.
        int index = this.readIdMap[id];
        return RadicalTemplates.evhg(index) ? throw new ArgumentOutOfRangeException(StringTable.cgza(1247585611)) : this.GetIndex(index);
    }
}
