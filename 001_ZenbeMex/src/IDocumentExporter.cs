/// <summary>
/// Export contract with three routes: straight to a stream with a nullable page range and a force
/// flag, into a Document2 from entry inputs, or through a ReportContext that either CreateContext
/// overload builds and Export then consumes. Prepare takes a list of sections.
/// </summary>
internal interface IDocumentExporter
{
    void Export(ZenbeMex.Document document, System.IO.Stream stream, string fileName, System.Nullable<int> firstPage, System.Nullable<int> lastPage, bool force);

    void Export(ZenbeMex.Document document, System.Collections.Generic.IReadOnlyList<EntryInput> entries, Document2 target);

    ReportContext CreateContext(System.Collections.Generic.IReadOnlyList<EntryInput> entries, Document2 target);

    ReportContext CreateContext(System.IO.Stream stream, System.Nullable<int> firstPage, System.Nullable<int> lastPage);

    void Export(ZenbeMex.Document document, ReportContext context);

    void Prepare(System.Collections.Generic.IReadOnlyList<Section2> sections);
}
