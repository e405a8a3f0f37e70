/*
 * Wraps bitmap data given as base64 text or as a readable stream. Data is accepted only when the
 * first 26 bytes begin with the BM signature, and width and height are read from those same bytes.
 * Both constructors leave the data stream at the offset kept in position, and the static checks
 * test data without building an instance.
 */
using System;
using System.IO;

internal sealed class BitmapFile : ContentItem
{
    public BitmapFile(string fileName, string base64Data) : base(true)
    {
        if (TextFlow.IsEmpty(fileName))
            throw new ArgumentException(StringTable.Lookup(678653847), StringTable.Lookup(678650017));

        if (TextFlow.IsEmpty(base64Data))
            throw new ArgumentException(StringTable.Lookup(678653571));

        this.stream = new MemoryStream();
        DataUriHelper.WriteBase64(base64Data, this.stream, true);

        var reader = new ByteBuffer(this.stream, 26);
        var fileHeader = reader.CopyPrefix(26);

        if (!IsBitmapHeader(fileHeader))
        {
            // No instance will exist to release the stream created above, so it is disposed before
            // throwing.
            this.stream.Dispose();
            throw new ImageException(StringTable.Lookup(678650046));
        }

        this.document = GetSize(fileHeader);
        this.name = Path.GetFileNameWithoutExtension(fileName);
        this.cachedText = base64Data;
        
        // Rewound so readers start at the first decoded byte rather than after the writes and the
        // header read.
        this.stream.Position = 0L;
        this.position = 0L;
    }

    public BitmapFile(string fileName, Stream sourceStream, bool leaveOpen) : base(!leaveOpen)
    {
        if (TextFlow.IsEmpty(fileName))
            throw new ArgumentException(StringTable.Lookup(678653847), StringTable.Lookup(678649991));

        StreamUtilities.ValidateReadable(sourceStream, true);

        this.position = sourceStream.Position;

        var reader = new ByteBuffer(sourceStream, 26);
        var bytes = reader.CopyPrefix(26);

        // Restored before the signature check, so the caller's stream is back at its offset even
        // when the check throws.
        sourceStream.Position = this.position;

        if (!IsBitmapHeader(bytes))
            throw new ImageException(StringTable.Lookup(678650046));

        this.document = GetSize(bytes);
        this.name = Path.GetFileNameWithoutExtension(fileName);
        
        this.stream = sourceStream;
    }

    private static readonly DocumentFormat format = DocumentFormat.Gif2;

    public static bool IsBitmapStream(Stream sourceStream)
    {
        StreamUtilities.ValidateReadable(sourceStream, true);

        long position = sourceStream.Position;

        // With fewer than 26 bytes left this returns false instead of reading a short header.
        if (sourceStream.Length - position < 26L)
            return false;

        var reader = new ByteBuffer(sourceStream, 26);
        var header = reader.CopyPrefix(26);

        sourceStream.Position = position;
        return IsBitmapHeader(header);
    }

    public static bool IsBitmapBase64(string base64String)
    {
        if (TextFlow.IsEmpty(base64String))
            throw new ArgumentException(StringTable.Lookup(678653571));

        return IsBitmapHeader(Convert.FromBase64String(base64String));
    }

    private static bool IsBitmapHeader(byte[] bytes) => bytes[0] == 'B' && bytes[1] == 'M';

    private static Dimensions2 GetSize(byte[] bytes)
    {
        // Offsets 18 and 22 hold the BMP info header's width and height. BitConverter reads them
        // in platform byte order.
        var widthPx = BitConverter.ToInt32(bytes, 18);
        var heightPx = BitConverter.ToInt32(bytes, 22);

        // A negative height marks top-down rows in BMP, so its magnitude is used: -480 becomes
        // 480.
        if (heightPx < 0)
            heightPx = -heightPx;

        return new Dimensions2((ushort)widthPx, (ushort)heightPx);
    }

    public override DocumentFormat Document => format;
}
