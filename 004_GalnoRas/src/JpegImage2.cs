/*
 * Represents a JPEG image resource loaded either from a base64 string or from a caller's stream.
 * Both constructors read up to 2^30 bytes into an array, check the JPEG signature, and then scan
 * the marker segments in ReadSize to find the frame's width and height. The base64 path decodes
 * into a memory stream it creates itself and also keeps the original text. The stream path keeps
 * the caller's stream and restores its starting position. The public IsJpeg overloads run the same
 * signature test without building an image.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Exceptions;

internal sealed class JpegImage2 : RasterImageResourceBase2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Image2DFormat Format = Image2DFormat.Jpeg;

    public JpegImage2(string name, string contentInBase64) : base(true)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(name))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "JPEG resource name"), "name");
        }
        if (TextDirectionHelper.IsWhiteSpaceOnly(contentInBase64))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "String with base64-encoded content"), "contentInBase64");
        }
        dataStream = new MemoryStream();
        Base64DataUri.WriteBase64ToStream(contentInBase64, dataStream, true);
        // Caps the read at 2^30 bytes so the int casts below stay in range. A larger stream is
        // judged only by its first 2^30 bytes.
        long length = dataStream.Length < 1073741824L ? dataStream.Length : 1073741824L;
        BufferedStreamReader2 reader = new BufferedStreamReader2(dataStream, (int)length);
        byte[] header = reader.ReadBytes((int)length);
        if (!IsJpeg(header))
        {
            // The memory stream was created by this constructor, so it is disposed before the
            // format error is thrown.
            dataStream.Dispose();
            throw new InvalidImageFormatException("Image is not JPEG");
        }
        imageMetadata = ReadSize(header);
        fileName = Path.GetFileNameWithoutExtension(name);
        textCache = contentInBase64;
        // Rewinds the decoded stream so that later readers start at the image's first byte.
        dataStream.Position = 0L;
        startPosition = 0L;
    }

    public JpegImage2(string name, Stream stream, bool leaveOpen) : base(!leaveOpen)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(name))
        {
            throw new ArgumentException("Name cannot be empty", "name");
        }
        StreamGuard.ValidateReadableStream(stream, true);
        // Saves the caller's position and restores it right after the read, so the stream is left
        // where it was found.
        startPosition = stream.Position;
        long length = stream.Length < 1073741824L ? stream.Length : 1073741824L;
        BufferedStreamReader2 reader = new BufferedStreamReader2(stream, (int)length);
        byte[] header = reader.ReadBytes((int)length);
        stream.Position = startPosition;
        if (!IsJpeg(header))
        {
            throw new InvalidImageFormatException("Image is not JPEG");
        }
        imageMetadata = ReadSize(header);
        fileName = Path.GetFileNameWithoutExtension(name);
        dataStream = stream;
    }

    public static bool IsJpeg(Stream stream)
    {
        StreamGuard.ValidateReadableStream(stream, true);
        long position = stream.Position;
        long length = stream.Length < 1073741824L ? stream.Length : 1073741824L;
        BufferedStreamReader2 reader = new BufferedStreamReader2(stream, (int)length);
        byte[] header = reader.ReadBytes((int)length);
        stream.Position = position;
        return IsJpeg(header);
    }

    public static bool IsJpeg(string contentInBase64)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(contentInBase64))
        {
            throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
        }
        return IsJpeg(Convert.FromBase64String(contentInBase64));
    }

    private static bool IsJpeg(byte[] data)
    {
        // A JPEG starts with FF D8 FF followed by a marker byte. Only APP0, APP1, APP2, APP14,
        // SOF0 or DQT are accepted as that first marker, and arrays shorter than 4 bytes fail.
        if (data.Length < 4 || data[0] != 255 || data[1] != 216 || data[2] != 255)
        {
            return false;
        }
        switch (data[3])
        {
            case 224:
            case 225:
            case 226:
            case 238:
            case 192:
            case 219:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Walks the segments after the first marker. offset points at a segment's big-endian length,
    /// which counts its own two bytes, so offset + length lands on the next FF and the byte after
    /// it is the next marker. For example, FF D8 FF E0 00 10 puts the next marker at index 21 and
    /// moves offset to 22. When the marker is SOF0, SOF1 or SOF2, the height and width are the
    /// 16-bit values four and six bytes past it.
    /// </summary>
    private static FrameSize ReadSize(byte[] data)
    {
        int offset = 4;
        while (offset + 8 < data.Length)
        {
            ushort length = (ushort)(data[offset] << 8 | data[offset + 1]);
            // Stops once the next segment's bytes up to the end of the width would run past the
            // buffer; the method then throws the no-size error.
            if (offset + length + 8 >= data.Length)
            {
                break;
            }
            ValidateMarker(data, offset, length);
            byte marker = data[offset + length + 1];
            if (marker == 192 || marker == 193 || marker == 194)
            {
                ushort height = (ushort)(data[offset + length + 5] << 8 | data[offset + length + 5 + 1]);
                return new FrameSize((ushort)(data[offset + length + 5 + 2] << 8 | data[offset + length + 5 + 1 + 2]), height);
            }
            offset = offset + length + 2;
        }
        throw new InvalidImageFormatException("Invalid JPEG, no size found");
    }

    /// <summary>
    /// Fails if the segment length runs past the buffer, or if the byte just after the segment is
    /// not the FF that starts the next marker.
    /// </summary>
    private static void ValidateMarker(byte[] data, int index, int markerLength)
    {
        if (markerLength > data.Length - index)
        {
            throw new InvalidImageFormatException("Corrupt JPEG, exceeded buffer limits");
        }
        if (data[index + markerLength] != 255)
        {
            throw new InvalidImageFormatException("Invalid JPEG, marker table corrupted");
        }
    }

    public override Image2DFormat GetImageFormat()
    {
        return Format;
    }
}
