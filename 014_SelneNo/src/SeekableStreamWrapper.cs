/*
 * Wraps a stream as a seekable ReadOnlyStream and forwards position, seeking and reads to it.
 * Length is captured once, when the stream is assigned. TryGetName and GetPosition read bytes and
 * then reduce the remaining length through DecreaseLength. DecreaseLength passes the call to the
 * inner stream when that stream is itself a ReadOnlyStream, and to the base class otherwise.
 */
using System.IO;

internal class SeekableStreamWrapper : ReadOnlyStream {
    override public long Position {
        get { return PsStream.Position; }
        // The seek is skipped when the position already matches.
        set { if (value != PsStream.Position) PsStream.Seek(value, SeekOrigin.Begin); }
    }

    override public bool CanSeek {
        get { return true; }
    }

    override public long Length {
        get { return this.length; }
    }

    public Stream PsStream {
        get { return this.stream; }
        // Length is read from the stream at assignment, so later growth of the stream is not seen,
        // and a stream that cannot report its length cannot be assigned.
        protected set { this.stream = value; this.length = value.Length; }
    }

    private Stream stream;
    private long length;

    public SeekableStreamWrapper(Stream stream) {
        this.PsStream = stream;
    }

    override public void Flush() {
        this.PsStream.Flush();
    }

    override public bool TryGetName(int numBytes, out string val) {
        val = null;
        // When the base check fails, nothing is read and val stays null.
        bool checkStreamMinRequiredLength = base.CheckMinLength(numBytes);
        if (checkStreamMinRequiredLength) {
            var charData = new char[numBytes];

            for (int i = 0; i < numBytes; i++)
                charData[i] = (char)this.PsStream.ReadByte();

            var lengthDifference = DecreaseLength(numBytes);

            val = new string(charData);
        }

        return checkStreamMinRequiredLength;
    }

    public override long Seek(long offset, SeekOrigin origin) {
        return this.PsStream.Seek(offset, origin);
    }

    public override int Read(byte[] buffer, int offset, int count) {
        return this.PsStream.Read(buffer, offset, count);
    }

    public override int ReadByte() {
        return this.PsStream.ReadByte();
    }

    /// <summary>
    /// Despite its name, this returns the next byte, or -1 at end of stream, and counts one
    /// consumed byte against the length.
    /// </summary>
    public override int GetPosition() {
        var data = this.PsStream.ReadByte();
        // At end of stream the length is left unchanged.
        if (data != -1) {
            var t = this.DecreaseLength(1);
        }

        return data;
    }

    public override long DecreaseLength(int lengthToDecrease) {
        var stream = (this.PsStream as ReadOnlyStream);
        if (stream != null)
            return stream.DecreaseLength(lengthToDecrease);

        return base.DecreaseLength(lengthToDecrease);
    }
}
