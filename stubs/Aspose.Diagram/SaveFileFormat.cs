// Stands in for the diagram library's save formats (those its callers use).
namespace Aspose.Diagram
{
    public enum SaveFileFormat
    {
        PDF,
        PNG,
        JPEG,
    }
}
