/*
 * Collects input bytes and, on finish, writes them as one block followed by an end marker. Begin
 * must run before WriteByte or Finish, because it creates the writer and buffer they use. Finish
 * also deactivates the node.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class ByteEncoder : BaseNode {
    private ByteWriter writer;
    private List<byte> buffer;

    public ByteEncoder(PixelBufferOptions options, BaseNode parent) : base(options, parent)
    {
        base.EndSequences = new byte[0][];
        base.StartSequences = new byte[][] { Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581821)) };
    }

    public ByteWriter GetWriter() => 
        this.writer;

    public void SetWriter(ByteWriter writer)
    {
        this.writer = writer;
    }

    public override void Begin()
    {
        this.writer = new ByteWriter();
        this.buffer = new List<byte>();
        base.Begin();
    }

    /// <summary>
    /// Succeeds with an empty output when the input is numeric at index. In that case consumed is
    /// set to index itself, not to a count; on failure it stays -1.
    /// </summary>
    protected override bool TryWriteEmpty(int index, out byte[] output, out int consumed)
    {
        consumed = -1;
        output = null;
        if (NumericText.IsNumericAt(base.Input, index))
        {
            consumed = index;
            output = new byte[0];
            return true;
        }
        return false;
    }

    protected override void WriteByte(int index)
    {
        this.buffer.Add(base.Input[index]);
        base.WriteByte(index);
    }

    protected override void Finish()
    {
        this.writer.Write(this.buffer.ToArray());
        this.writer.Write(Marker2.End);
        this.SetActive(false);
        base.Finish();
    }
}
