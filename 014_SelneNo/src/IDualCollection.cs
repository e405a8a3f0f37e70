/// <summary>
/// Report-builder extension that exposes an ObservableList and a DocumentBase through first and
/// second getters.
/// </summary>
internal interface IDualCollection : IReportBuilder
{
    ObservableList GetFirst();
    DocumentBase GetSecond();
}
