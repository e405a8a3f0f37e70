/*
 * Translates the load format held by a LoadFormatHolder into the metadata DiagramFormat enum,
 * mapping Vdx, Vsd, Vsdx, Vss and Vsx one to one.
 */
using Aspose.Diagram;
using Formats = GalnoRas.Metadata.Formats;

internal sealed class DiagramFormatMapper
{
    private readonly LoadFormatHolder _format;

    public DiagramFormatMapper(LoadFormatHolder format)
    {
        _format = format;
    }

    public Formats.Document.DiagramFormat GetDiagramFormat()
    {
        switch (_format.GetFormat())
        {
            case LoadFileFormat.Vdx:
                return Formats.Document.DiagramFormat.Vdx;

            case LoadFileFormat.Vsd:
                return Formats.Document.DiagramFormat.Vsd;

            case LoadFileFormat.Vsdx:
                return Formats.Document.DiagramFormat.Vsdx;

            case LoadFileFormat.Vss:
                return Formats.Document.DiagramFormat.Vss;

            case LoadFileFormat.Vsx:
                return Formats.Document.DiagramFormat.Vsx;

            // Any other LoadFileFormat value lands here and yields Unknown rather than an
            // exception.
            default:
                return Formats.Document.DiagramFormat.Unknown;
        }
    }
}
