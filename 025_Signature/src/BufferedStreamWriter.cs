/*
 * Collects everything written into baseStream and hands it to a destination stream only on Close,
 * and reports that reading is unsupported. Close rewinds baseStream, copies it to outStream in 16
 * KB (16,384-byte) chunks, then flushes and closes outStream before closing baseStream and the
 * base wrapper.
 */
using System.IO;

/// <summary>
/// Buffers written data and copies it to the output stream when closed
/// </summary>
internal sealed class BufferedStreamWriter : StreamWrapper
{
    #region Fields

    private readonly Stream outStream;

    #endregion

    #region Constructors

    public BufferedStreamWriter()
        : base(new MemoryStream())
    {

    }

    /// <summary>
    /// Without this constructor outStream stays null, so Close discards the buffered bytes.
    /// </summary>
    public BufferedStreamWriter(Stream outStream) : this()
    {
        this.outStream = outStream;
    }

    #endregion

    #region Overrides

    public override void Write(byte[] buffer, int offset, int count)
    {
        this.baseStream.Write(buffer, offset, count);
    }

    public override bool CanRead
    {
        get
        {
            return false;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return true;
        }
    }

    public override void Close()
    {
        // Nothing is copied unless outStream was given and baseStream can both seek and read.
        if (this.outStream != null && this.baseStream.CanSeek && this.baseStream.CanRead)
        {
            this.baseStream.Seek(0, SeekOrigin.Begin);
            byte[] data = new byte[1024 * 16];
            int size;
            while ((size = this.baseStream.Read(data, 0, data.Length)) > 0)
            {
                this.outStream.Write(data, 0, size);
            }
            this.outStream.Flush();
            this.outStream.Close();
        }
        this.baseStream.Close();
        base.Close();
    }
    #endregion
}
