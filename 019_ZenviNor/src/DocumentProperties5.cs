/// <summary>
/// Holds document metadata (revision number, title, author, comment, source and keywords) behind
/// plain get and set methods that store values without any checks.
/// </summary>
internal sealed class DocumentProperties5 {
    private uint revisionNumber;
    private string title;
    private string author;
    private string comment;
    private string source;
    /// <summary>
    /// Starts as an empty list, so GetKeywords is non-null until SetKeywords stores null; the
    /// string fields start as null.
    /// </summary>
    private System.Collections.Generic.List<string> keywords = new
    System.Collections.Generic.List<string>();

    public uint GetRevisionNumber() {
        return revisionNumber;
    }

    public void SetRevisionNumber(uint value) {
        revisionNumber = value;
    }

    public string GetTitle() {
        return title;
    }

    public void SetTitle(string value) {
        title = value;
    }

    public string GetAuthor() {
        return author;
    }

    public void SetAuthor(string value) {
        author = value;
    }

    public string GetComment() {
        return comment;
    }

    public void SetComment(string value) {
        comment = value;
    }

    public string GetSource() {
        return source;
    }

    public void SetSource(string value) {
        source = value;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by the caller alter this object's keywords.
    /// </summary>
    public System.Collections.Generic.List<string> GetKeywords() {
        return keywords;
    }

    /// <summary>
    /// Keeps the given reference as is, so later changes to that list show up here.
    /// </summary>
    public void SetKeywords(System.Collections.Generic.List<string> value) {
        keywords = value;
    }
}
