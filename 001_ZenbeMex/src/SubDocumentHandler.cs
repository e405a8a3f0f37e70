/*
 * Looks up name n in the context's string table and appends a SubDocument with that name to the
 * current paragraph.
 */
using ZenbeMex;

internal sealed class SubDocumentHandler : FieldHandlerBase3 {
    public SubDocumentHandler() {
    }

    protected override void InsertSubDocument(FieldContext e, int n) {
        string name = e.getStringTable().getString(n);
        e.getCurrentPara().appendChild(new SubDocument(e.getActDoc(), name));
    }
}
