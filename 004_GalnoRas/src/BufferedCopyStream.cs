/*
 * Collects written bytes in the inner stream and, on Close, replays them into the output stream;
 * reading is reported as unsupported, writing as supported.
 */
using System.IO;

internal sealed partial class BufferedCopyStream : StreamWrapper2
{
    private readonly Stream output;

    public BufferedCopyStream(Stream output)
        : this()
    {
        this.output = output;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        InnerStream.Write(buffer, offset, count);
    }

    public override bool CanRead { get { return false; } }

    public override bool CanWrite { get { return true; } }

    public override void Close()
    {
        // The copy runs only when an output exists and the inner stream can seek and read;
        // otherwise only the inner stream is closed and nothing reaches the output.
        if (output != null && InnerStream.CanSeek && InnerStream.CanRead)
        {
            InnerStream.Seek(0, SeekOrigin.Begin);
            var buffer = new byte[16384];
            int bytesRead;

            while ((bytesRead = InnerStream.Read(buffer, 0, buffer.Length)) > 0)
                output.Write(buffer, 0, bytesRead);

            output.Flush();
            output.Close();
        }

        InnerStream.Close();
        base.Close();
    }
}
