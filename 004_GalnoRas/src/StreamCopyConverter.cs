/*
 * Writes a document's content stream to the output unchanged, for the Unknown-to-Unknown pair.
 * Whole-document and per-page output both perform the same copy.
 */
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed class StreamCopyConverter : ConversionJob
{
    public static readonly System.Collections.Generic.IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(new[] {FileType.Unknown}, new[] {FileType.Unknown});

    protected override void WriteOutput(IConvertibleDocument page, Stream stream, CancellationToken cancellationToken = default)
    {
        CopyPageStreamToStream(page.Content(), stream);
    }

    protected override void WriteOutputPage(IConvertibleDocument page, Stream stream, int version, CancellationToken cancellationToken = default)
    {
        CopyPageStreamToStream(page.Content(), stream);
    }

    private static void CopyPageStreamToStream(Stream pageStream, Stream stream)
    {
        // Truncating first keeps bytes from earlier output from surviving after shorter content.
        // The output stream must support seeking, or SetLength and Position throw.
        stream.SetLength(0);
        var buffer = new byte[8192];
        int count;
        // The source is read from its current position to its end; it is not rewound here.
        while ((count = pageStream.Read(buffer, 0, buffer.Length)) != 0)
            stream.Write(buffer, 0, count);
        // The output is rewound, so callers read the copy from its start.
        stream.Position = 0;
    }
}
