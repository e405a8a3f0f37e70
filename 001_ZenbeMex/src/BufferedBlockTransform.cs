/*
 * Collects all input bytes in a memory buffer and hands them to the hfu engine in a single bqti
 * call when Finish runs. None of the write methods produce output; TransformBlock is a shortcut
 * that appends one slice and then finishes. The buffer is the only state between calls, and Reset
 * or Finish empties it.
 */
using System;
using System.IO;

internal sealed class BufferedBlockTransform : tfe
{
    private readonly hfu engine;
    private bool encrypting;
    private readonly MemoryStream buffer = new MemoryStream();

    public BufferedBlockTransform(hfu database)
        : base()
    {
        // A null engine is rejected here, so the null check in GetOutputSize cannot fire for
        // instances built through this constructor.
        if (database == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246043195));
        }

        this.engine = database;
    }

    public override string GetName()
    {
        return StringTable.cgza(1246043184);
    }

    public override void SetName(bool flag, BinaryItemBase parameters)
    {
        this.encrypting = flag;
        throw new NotImplementedException(StringTable.cgza(1246043184));
    }

    public override int GetBlockSize()
    {
        return 0;
    }

    public override int GetOutputSize(int size)
    {
        if (this.engine == null)
        {
            throw new InvalidOperationException(StringTable.cgza(1246043182));
        }

        // The estimate counts bytes already buffered plus the new ones and then shifts by a fixed
        // 20 bytes: with 30 buffered and size 10, num is 40, giving 60 when encrypting and 20
        // otherwise.
        int num = size + Convert.ToInt32(this.buffer.Length);
        return this.encrypting ? num + 20 : num - 20;
    }

    public override int GetInputSize(int size)
    {
        return 0;
    }

    public override byte[] WriteByte(byte input)
    {
        // Nothing is emitted per byte, so callers get null here and a count of zero from
        // WriteByteTo; all output arrives from Finish.
        this.buffer.WriteByte(input);
        return null;
    }

    public override int WriteByteTo(byte input, byte[] output, int outOffset)
    {
        this.buffer.WriteByte(input);
        return 0;
    }

    public override byte[] WriteBytes(byte[] input, int offset, int length)
    {
        // These checks make a bad slice fail before anything is buffered, so the buffer never
        // takes part of a rejected call.
        if (input == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246043145));
        }

        if (offset < 0)
        {
            throw new ArgumentException(StringTable.cgza(1246043142));
        }

        if (length < 0)
        {
            throw new ArgumentException(StringTable.cgza(1247167597));
        }

        if (offset + length > input.Length)
        {
            throw new ArgumentException(StringTable.cgza(1246041074));
        }

        this.buffer.Write(input, offset, length);
        return null;
    }

    public override byte[] Finish()
    {
        // The snapshot is taken and the buffer cleared before the engine runs, so the buffer is
        // empty afterwards even if bqti throws.
        byte[] array = this.buffer.ToArray();

        this.Reset();

        return this.engine.bqti(array, 0, array.Length);
    }

    public override byte[] TransformBlock(byte[] input, int offset, int length)
    {
        // Any bytes written earlier are processed together with this slice, since Finish consumes
        // the whole buffer.
        this.WriteBytes(input, offset, length);

        return this.Finish();
    }

    public override void Reset()
    {
        // SetLength(0) discards the content and moves the stream position back to the start, so
        // the next write begins a fresh message.
        this.buffer.SetLength(0L);
    }
}
