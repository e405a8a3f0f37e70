/*
 * Stream writer for document types that have no password support: every one of its four methods
 * throws FileTypeNotSupportedException. The message names the operation and the type, taken from
 * options.GetPayload() or from fileType. None of the methods reads the stream.
 */
using System.IO;
using GalnoRas.Merger.Exceptions;

internal sealed class UnsupportedPasswordHandler : IStreamWriter
{
    public Stream AddPassword(Stream stream, NamedHub options)
    {
        string format = "Requested add password operation for '{0}' document type is not supported";
        throw new FileTypeNotSupportedException(string.Format(format, options.GetPayload()));
    }

    public Stream UpdatePassword(Stream stream, LabeledHub options)
    {
        string format = "Requested update password operation for '{0}' document type is not supported";
        throw new FileTypeNotSupportedException(string.Format(format, options.GetPayload()));
    }

    public Stream RemovePassword(Stream stream, DecryptRequest options)
    {
        string format = "Requested remove password operation for '{0}' document type is not supported";
        throw new FileTypeNotSupportedException(string.Format(format, options.GetPayload()));
    }

    /// <summary>
    /// Even this query throws instead of returning false, so callers must handle the exception to
    /// learn that the type is unsupported.
    /// </summary>
    public bool IsPasswordSet(Stream stream, DocumentFormat fileType)
    {
        string format = "Requested is password set operation for '{0}' document type is not supported";
        throw new FileTypeNotSupportedException(string.Format(format, fileType));
    }
}
