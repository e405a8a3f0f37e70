/*
 * Read-only document facts for the editor: page count, size, encryption flag and format.
 */
namespace GalnoRas.Editor.Metadata
{
    using Formats.Abstraction;

    public interface IDocumentInfo
    {
        int PageCount { get; }

        long Size { get; }

        bool IsEncrypted { get; }

        DocumentFormatBase Format { get; }
    }
}
