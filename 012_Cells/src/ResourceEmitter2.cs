/// <summary>
/// Writes a sequence of resource entries from the item collection reached through the build
/// context. For each of four optional parts that is present, EmitEntries calls bbcu and bbct with
/// pooled strings and then bbcs with a writer object; the closing entry built around FinishNode is
/// always written last. Two parts resolve stored indexes to names through DocumentModel2.amix,
/// using a per-part Hashtable cache and a NameTable2 that is afterwards wrapped in a
/// ManifestWriter.
/// </summary>
internal sealed class ResourceEmitter2 {
    private BuildContext context;
    private ItemCollection8 items;
    /// <summary>
    /// The item collection is taken from context.bbar.apnn().bcvm once, so a later reassignment
    /// along that path is not seen.
    /// </summary>
    internal ResourceEmitter2(BuildContext context) {
        this.context = context;items = context.bbar.apnn().bcvm;
    }
    internal void EmitEntries() {
        if (items.akky != null) {
            context.bbcu(StringPool.Lookup(-187910564), StringPool.Lookup(-187920299));context.bbct(StringPool.Lookup(-187920335), StringPool.Lookup(-187920359));context.bbcs(StringPool.Lookup(-187920171), new ContentWriter2(context));
        }
        if (items.akkv != null) {
            context.bbcu(StringPool.Lookup(-187910354), StringPool.Lookup(-187920206));context.bbct(StringPool.Lookup(-187920230), StringPool.Lookup(-187919538));context.bbcs(StringPool.Lookup(-187919610), new StyleResource(context));
        }
        // Skipped when akkx is null or bmrm() reports no entries.
        if (items.akkx != null && items.akkx.bmrm() > 0) {
            context.bbcu(StringPool.Lookup(-187910263), StringPool.Lookup(-187919381));context.bbct(StringPool.Lookup(-187919413), StringPool.Lookup(-187919433));System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();NameTable2 nameTable = new NameTable2();System.Collections.Hashtable cache = new System.Collections.Hashtable();for (int i = 0; i < items.akkx.bmrm(); i++) {
                // Each stored index is shifted by one, e.g. 4 becomes 5; a cached string for that
                // key is reused, otherwise amix produces it with the shared cache and name table,
                // and names keeps input order.
                int index = items.akkx[i] + 1;string name = cache[index] as string;if (name != null)names.Add(name);else {
                    name = DocumentModel2.amix(index, context.bbcj.atgw(), context, cache, nameTable);names.Add(name);
                }
            }
            context.bbcs(StringPool.Lookup(-187919769), new StringListWriter(names));ManifestWriter manifest = new ManifestWriter(nameTable);context.bbcs(StringPool.Lookup(-187919808), manifest);
        }
        if (items.akkz != null && items.akkz.Count > 0) {
            context.bbcu(StringPool.Lookup(-187910417), StringPool.Lookup(-187919823));context.bbct(StringPool.Lookup(-187919842), StringPool.Lookup(-187919677));NameTable2 columnNames = new NameTable2();System.Collections.Hashtable columnCache = new System.Collections.Hashtable();System.Collections.Generic.List<string[]> rows = new System.Collections.Generic.List<string[]>();foreach (ColumnInfo4 column in items.akkz) {
                // Every column adds a three-slot row; a null kue or kug, or a kuf of -1, leaves
                // that slot null, and names pass through burd on the shared columnNames table.
                string[] row = new string[3]{null,null,null};rows.Add(row);if (column.kue != null)row[0] = columnNames.burd(StringPool.Lookup(-187919688), column.kue, StringPool.Lookup(-187695196)).adqd;if (column.kuf != -1) {
                    int index = column.kuf + 1;string cached = columnCache[index] as string;if (cached != null)row[1] = cached;else row[1] = DocumentModel2.amix(index, context.bbcj.atgw(), context, columnCache, columnNames);
                }if (column.kug != null)row[2] = columnNames.burd(StringPool.Lookup(-187919688), column.kug, StringPool.Lookup(-187695196)).adqd;
            }context.bbcs(StringPool.Lookup(-187919020), new TableResource(rows));ManifestWriter columnManifest = new ManifestWriter(columnNames);context.bbcs(StringPool.Lookup(-187919042), columnManifest);
        }
        context.bbcu(StringPool.Lookup(-187910203), StringPool.Lookup(-187918860));context.bbct(StringPool.Lookup(-187918891), StringPool.Lookup(-187918922));context.bbcs(StringPool.Lookup(-187919257), new FinishNode(context));
    }
}
