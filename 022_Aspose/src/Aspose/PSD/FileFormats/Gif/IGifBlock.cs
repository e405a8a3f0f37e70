/*
 * Contract for a GIF block that writes itself to a stream.
 */
namespace Aspose.PSD.FileFormats.Gif
{
    using System.IO;

    public interface IGifBlock
    {
        void Save(Stream stream);
    }
}
