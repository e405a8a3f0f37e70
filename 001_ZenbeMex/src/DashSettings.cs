/// <summary>
/// Holds six document metadata strings: title, author, subject, keywords, comment and producer.
/// Each has a plain get/set pair that stores the value exactly as given. Every field is null until
/// its setter is called, and nothing here checks, trims or combines the text.
/// </summary>
internal sealed class DashSettings : DocumentSink
{
    private string title;

    private string author;

    private string subject;

    private string keywords;
    private string comment;
    private string producer;

    /// <summary>
    ///     Initializes a new instance of the <see cref="DashSettings" /> class.
    /// </summary>
    public DashSettings()
    {
    }

    internal string GetTitle() => title;

    internal void SetTitle(string value) => title = value;

    internal string GetAuthor() => author;

    internal void SetAuthor(string value) => author = value;

    internal string GetSubject() => subject;

    internal void SetSubject(string value) => subject = value;

    internal string GetKeywords() => keywords;

    internal void SetKeywords(string value) => keywords = value;

    internal string GetComment() => comment;

    internal void SetComment(string value) => comment = value;

    internal string GetProducer() => producer;

    internal void SetProducer(string value) => producer = value;
}
