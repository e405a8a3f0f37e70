/// <summary>
/// Load options of a diagram document that also hold the Aspose.Diagram
/// load options created for its format.
/// </summary>
internal sealed class DiagramLoader3 : LoadOptionsBase
{
    public Aspose.Diagram.LoadOptions Options;

    public DiagramLoader3(DocumentFormat format, string filePath) : base(format, filePath)
    {
        // Built from the Format and FilePath the base constructor stored, so every overload
        // repeats this after base runs.
        Options = LoadOptionsFactory.CreateDiagramLoadOptions(Format, FilePath);
    }

    public DiagramLoader3(DocumentFormat format, string filePath, bool loadMetadata) : base(format, filePath, loadMetadata)
    {
        Options = LoadOptionsFactory.CreateDiagramLoadOptions(Format, FilePath);
    }

    public DiagramLoader3(DocumentFormat format, string filePath, string password, bool loadMetadata) : base(format, filePath, password, loadMetadata)
    {
        Options = LoadOptionsFactory.CreateDiagramLoadOptions(Format, FilePath);
    }
}
