/*
 * Builds a PNG image resource from either base64 text or a caller's stream. It checks the first 24
 * bytes for the PNG signature and reads the pixel width and height from the same header before
 * keeping the data. The base64 path decodes into its own MemoryStream and caches the text. The
 * stream path keeps the caller's stream and passes the inverse of leaveOpen to the base class.
 * IsPng and IsPngBase64 test content without building an image.
 */
using System;
using System.Drawing;
using System.IO;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Exceptions;

internal sealed class PngImage2 : RasterImageResourceBase2
{


    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly GalnoRas.Viewer.Drawing.Image2DFormat PngFormat = GalnoRas.Viewer.Drawing.Image2DFormat.Png;

    public PngImage2(string name, string base64Content) : base(true)
               {
            if (TextDirectionHelper.IsWhiteSpaceOnly(name))
                               throw new System.ArgumentException("Name cannot be empty", "name");
            if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
                               throw new System.ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
            dataStream = new System.IO.MemoryStream();
            Base64DataUri.WriteBase64ToStream(base64Content, dataStream, true);
            BufferedStreamReader2 reader = new BufferedStreamReader2(dataStream, 24);
            byte[] header = reader.ReadBytes(24);
            if (!HasPngSignature(header))
            {
                                // This stream is created here, so it is disposed before throwing
                                // on a non-PNG header.
                                dataStream.Dispose();
                               throw new GalnoRas.Viewer.Exceptions.InvalidImageFormatException("Image is not PNG");
            }
            imageMetadata = ReadFrameSize(header);
            fileName = System.IO.Path.GetFileNameWithoutExtension(name);
            textCache = base64Content;
            // Rewinds after the header read so later readers start at the first byte, matching the
            // start offset of 0 stored in bqin.
            dataStream.Position = 0L;
            bqin = 0L;
    }
        public PngImage2(string name, System.IO.Stream stream, bool leaveOpen) : base(!leaveOpen)
        {
            if (TextDirectionHelper.IsWhiteSpaceOnly(name))
                throw new System.ArgumentException("Name cannot be empty", "name");
            StreamGuard.ValidateReadableStream(stream, true);
            // Remembers the caller's position so it can be restored after the header read, even
            // when the signature check then fails.
            bqin = stream.Position;
            BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 24);
            byte[] header = reader.ReadBytes(24);
            stream.Position = bqin;
            if (!HasPngSignature(header))
                throw new InvalidImageFormatException("Image is not PNG");
            imageMetadata = ReadFrameSize(header);
            fileName = Path.GetFileNameWithoutExtension(name);
            dataStream = stream;
        }
        public static bool IsPng(System.IO.Stream stream)
        {
            StreamGuard.ValidateReadableStream(stream, true);
            long position = stream.Position;
            // Returns false before reading when fewer than 24 bytes remain, so a short stream
            // never reaches the signature check.
            if (stream.Length - position < 24L)
                return false;
            BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 24);
            byte[] header = reader.ReadBytes(24);
            stream.Position = position;
            return HasPngSignature(header);
        }
        public static bool IsPngBase64(string base64Content)
        {
            if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
                throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
            byte[] decoded = System.Convert.FromBase64String(base64Content);
            // Only the first 8 bytes are checked here, so shorter decoded data returns false
            // instead of indexing past the end.
            return decoded.Length >= 8 && HasPngSignature(decoded);
        }
        private static bool HasPngSignature(byte[] header) => (int)header[0] == 137 && (int)header[1] == 80 && ((int)header[2] == 78 && (int)header[3] == 71 && (int)header[4] == 13 && (int)header[5] == 10 && (int)header[6] == 26) && (int)header[7] == 10;
        private static FrameSize ReadFrameSize(byte[] header)
        {
            // Bytes 16–19 and 20–23 are assembled big-endian; for example, the bytes 0, 0, 1, 0
            // give 256.
            int width = (((header[16] << 8 | header[17]) << 8 | header[18]) << 8) | header[19];
            int height = (((header[20] << 8 | header[21]) << 8 | header[22]) << 8) | header[23];
            return new FrameSize((ushort)width, (ushort)height);
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override GalnoRas.Viewer.Drawing.Image2DFormat __n106da75abacd19c75dd0f81d() => PngFormat;
}
