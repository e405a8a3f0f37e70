/*
 * Writes a binary stream of entries: a leading 3, then, for each entry, a four-byte index, an
 * eight-byte compressed length and the raw Deflate data of the entry's UTF-8 text. WriteInt opens
 * an entry, WriteString and WriteChars feed its text, and WriteLine closes it, so calls must come
 * in that order or the writer is null. Compressed bytes go to memory or a temporary file first,
 * because their length has to precede them in the output.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

internal sealed class DeflateEntryWriter : ITextWriter
{
    private readonly TempFileAllocator temporaryFile;
    private readonly String temporaryFolder;
    private Stream temporaryStream;
    private DeflateStream deflateStream;
    private StreamWriter writer;
    private String temporaryFilePath;
    private Stream stream;
    /// <summary>
    /// Shared by WriteInt32, which uses only its first four bytes, and by the copy loop in
    /// WriteLine, which uses all of it.
    /// </summary>
    private Byte[] buffer = new Byte[10000];

    public DeflateEntryWriter(TempFileAllocator temporaryFile, String temporaryFolder, Stream stream)
    {
        this.temporaryFile = temporaryFile;
        this.temporaryFolder = temporaryFolder;
        this.stream = stream;

        WriteInt32(3);
    }

    public void WriteString(String text)
    {
        writer.Write(text);
    }

    public void WriteChars(Char[] buffer, Int32 index, Int32 count)
    {
        writer.Write(buffer, index, count);
    }

    public void WriteInt(Int32 propertyIndex)
    {
        WriteInt32(propertyIndex);

        if (String.IsNullOrEmpty(temporaryFolder))
        {
            temporaryFilePath = null;
            temporaryStream = new MemoryStream();
        }
        else
        {
            temporaryFilePath = temporaryFile.CreateTempPath(temporaryFolder);
            // CreateNew throws if a file already exists at the path.
            temporaryStream = new FileStream(temporaryFilePath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite);
        }

        // leaveOpen is true, so disposing the Deflate stream in WriteLine leaves temporaryStream
        // open for measuring and reading back.
        deflateStream = new DeflateStream(temporaryStream, CompressionMode.Compress, true);
        writer = new StreamWriter(deflateStream, Encoding.UTF8);
    }

    public void WriteLine()
    {
        // The writer is disposed first so its buffered chars reach the Deflate stream, which then
        // writes its final block before the length is read.
        writer.Dispose();
        deflateStream.Dispose();

        writer = null;
        deflateStream = null;

        Int64 length = temporaryStream.Length;

        // The length goes out as low then high 32-bit halves; for example 5,000,000,000 is written
        // as 705032704 then 1.
        WriteInt32((Int32)length);
        WriteInt32((Int32)(length >> 32));

        temporaryStream.Position = 0;
        while (true)
        {
            Int32 count = temporaryStream.Read(buffer, 0, buffer.Length);
            if (count == 0)
                break;

            stream.Write(buffer, 0, count);
        }
        temporaryStream.Dispose();

        temporaryStream = null;

        if (temporaryFilePath != null)
        {
            // A failed delete is ignored, since the entry has already been copied to the output.
            try
            {
                File.Delete(temporaryFilePath);
            }
            catch (Exception)
            {
            }
            temporaryFilePath = null;
        }
    }

    public void Flush()
    {
        // Pushes buffered output through to the underlying stream; it stays usable afterwards.
        stream.Flush();
    }


    /// 
    /// Writes the value as four little-endian bytes.
    ///
    /// The value.
    private void WriteInt32(Int32 value)
    {
        buffer[0] = (Byte)value;
        buffer[1] = (Byte)(value >> 8);
        buffer[2] = (Byte)(value >> 16);
        buffer[3] = (Byte)(value >> 24);
        stream.Write(buffer, 0, 4);
    }
}
