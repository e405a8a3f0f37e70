/*
 * Rejects every decode request by throwing FileTypeNotSupportedException with a rotate-pages
 * message that names the file type from the load options.
 */
using System.IO;
using GalnoRas.Merger.Exceptions;

internal sealed class UnsupportedRotateHandler : IStreamDecoder
{
    public StreamContext Decode(Stream stream, LoadOptions2 options)
    {
        string message = "Requested rotate pages operation for '{0}' document type is not supported";
        throw new FileTypeNotSupportedException(string.Format(message, options.GetFileType()));
    }
}
