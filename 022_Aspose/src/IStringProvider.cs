/// <summary>
/// Supplies strings through parameterless getters. They cover document properties such as author,
/// title and producer, parts of a file path, host, user and domain, and free-text fields. GetText
/// covers a TextSource or a TextBlock.
/// </summary>
internal interface IStringProvider
{
    string GetAuthor();

    string GetSubject();

    string GetKeywords();

    string GetCreator();

    string GetProducer();

    string GetTitle();

    string GetVersion();

    string GetPath();

    string GetFileName();

    string GetExtension();

    string GetDirectory();

    string GetHost();

    string GetUser();

    string GetDomain();

    string GetComment();

    string GetTag();

    string GetDescription();

    string GetCategory();

    string GetLabel();

    string GetSummary();

    string GetNote();

    string GetText(TextSource source);

    string GetText(TextBlock block);
}
