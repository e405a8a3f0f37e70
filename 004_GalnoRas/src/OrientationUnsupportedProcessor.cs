/*
 * Always rejects the orientation change by throwing FileTypeNotSupportedException, naming the file
 * type taken from the options.
 */
using System.IO;
using GalnoRas.Merger.Exceptions;

internal sealed class OrientationUnsupportedProcessor : IStreamTransformer
{
    public Stream RotateRight90Degrees(Stream stream, ConversionOptions2 options)
    {
        throw new FileTypeNotSupportedException(string.Format("Requested ChangeOrientation operation for '{0}' document type is not supported", options.GetFileType()));
    }
}
