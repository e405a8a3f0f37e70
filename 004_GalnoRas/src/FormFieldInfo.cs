/// <summary>
/// Gathers the form field, the field and the bookmark start of one form field. Callers set each
/// part separately and then check IsComplete before relying on all three.
/// </summary>
internal sealed class FormFieldInfo {
    private ZenbeMex.Fields.FormField formField;
    private ZenbeMex.Fields.Field field;
    private ZenbeMex.BookmarkStart bookmarkStart;
    internal FormFieldInfo(ZenbeMex.Fields.FormField formField) {
        SetFormField(formField);
    }
    /// <summary>
    /// The name comes from the bookmark start, so that part must be set before this is called.
    /// </summary>
    internal string GetName() {
        return GetBookmarkStart().Name;
    }
    internal ZenbeMex.Fields.FormField GetFormField() {
        return formField;
    }
    internal void SetFormField(ZenbeMex.Fields.FormField value) {
        formField = value;
    }
    internal ZenbeMex.Fields.Field GetField() {
        return field;
    }
    internal void SetField(ZenbeMex.Fields.Field value) {
        field = value;
    }
    internal ZenbeMex.BookmarkStart GetBookmarkStart() {
        return bookmarkStart;
    }
    internal void SetBookmarkStart(ZenbeMex.BookmarkStart value) {
        bookmarkStart = value;
    }
    /// <summary>
    /// This is true only when all three parts have been set to non-null values.
    /// </summary>
    internal bool IsComplete() {
        return GetField() != null && GetBookmarkStart() != null && GetFormField() != null;
    }
}
