/*
 * Decompresses an entry stream into memory and returns it wrapped in a ByteReader3. ReadEntry
 * skips the stream's first two bytes and inflates the rest in 4096-byte blocks through
 * ProtectedStream. Once SetPayload has run, ReadEntry also passes the decompressed data through
 * the handler that SetPayload created. HasPayload and Payload expose that handler's item
 * collection only when its bggb() check succeeded. So SetPayload must come before ReadEntry for
 * the conversion to apply.
 */
using System;

internal sealed class CompressedStreamPart : DecoderBase3
{
    private FilterBase4 _m_MsEmfConverter;

    private NamedItemCollection _m_WindowsEmfPlusData;

    private bool _m_IsWindowsEmfPlusPresent;

    private bool _m_ConvertedPlaceables;

    /// <summary>
    /// Initializes a new instance of the <see cref="CompressedStreamPart"/> class.
    /// </summary>
    internal CompressedStreamPart(DocumentLoader loader) : base(EntryKind.Emz, loader)
    {
    }

    internal override bool HasPayload
    {
        get { return this._m_IsWindowsEmfPlusPresent; }
    }

    internal override NamedItemCollection Payload
    {
        get
        {
            if (this._m_IsWindowsEmfPlusPresent)
            {
                return this._m_WindowsEmfPlusData;
            }
            else
            {
                // Payload throws when the handler reported no data, so callers check HasPayload
                // first.
                throw new InvalidOperationException(StringTable2.Lookup(-2076713223));
            }
        }
    }

    internal override BitmapSourceBase ReadEntry(System.IO.Stream stream)
    {
        System.IO.MemoryStream emfDataStream = Decompress(stream);

        // _m_ConvertedPlaceables is set only by SetPayload, so before that call the decompressed
        // bytes go to ByteReader3 unconverted.
        if (_m_ConvertedPlaceables && emfDataStream != null)
        {
            emfDataStream = (System.IO.MemoryStream)_m_MsEmfConverter.bggd(emfDataStream);
        }

        return new ByteReader3(emfDataStream, null);
    }

    internal override void SetPayload(NamedItemCollection items)
    {
        // The conversion flag is set even when bggb() returns false, so ReadEntry still converts
        // while Payload stays unavailable.
        this._m_ConvertedPlaceables = true;
    	this._m_MsEmfConverter = HandlerFactory.CreateHandler(items, this.cpfz());
        if (this._m_MsEmfConverter.bggb())
		{
			this._m_IsWindowsEmfPlusPresent = true;
			this._m_WindowsEmfPlusData = this._m_MsEmfConverter.bggc();
		}
    }

    private static System.IO.MemoryStream Decompress(System.IO.Stream stream)
    {
        // Decompression starts at offset 2, which needs a seekable stream and leaves the first two
        // bytes unread.
        stream.Position = 2L;
        ProtectedStream emfDecompressedStream = new ProtectedStream(stream, CompressionMode.Decompress);
        try
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            byte[] buffer = new byte[4096];
            int bytesCopied;
            while ((bytesCopied = ReadBlock(emfDecompressedStream, buffer)) > 0)
            {
                ms.Write(buffer, 0, bytesCopied);
            }

            // The returned stream's position is at the end of the written data.
            return ms;
        }
        finally
        {
            // The decompressor is disposed even when a read throws partway through the copy.
            emfDecompressedStream.Dispose();
        }
    }

    private static int ReadBlock(ProtectedStream stream, byte[] buffer)
    {
        // Initialize byte array.
        System.Array.Clear(buffer, 0, buffer.Length);

        try
        {
            return stream.Read(buffer, 0, buffer.Length);
        }
        catch (DecompressionException)
        {
            // If the failing read filled nothing, n ends at -1 and 0 is returned, which ends the
            // copy loop in Decompress.
            int n = buffer.Length - 1;
            for (; n >= 0; n--)
            {
                if (buffer[n] != 0)
                {
                    break;
                }
            }

            // This returns the count of bytes up to and including the last nonzero byte. For
            // example, data up to index 9 gives 10, so that last byte is written.
            return n + 1;
        }
    }
}
