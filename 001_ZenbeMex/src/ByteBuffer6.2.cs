/*
 * Adapts a RawBuffer to IStreamWriter, forwarding each write, read, flush and position call to the
 * one wrapped buffer. SetSink accepts a BufferSource, or a KeyMaterial6 turned into one. It passes
 * the source on only when its asjd() is not null, and any other parameter type throws
 * ArgumentException.
 */
using System;

internal sealed class ByteBuffer6 : IStreamWriter
{
    private readonly RawBuffer buffer;
    public ByteBuffer6(int outputBufferSize, int inputBufferSize)
    {
        buffer = new RawBuffer(outputBufferSize, inputBufferSize);
    }
    /// <summary>
    /// Creates copy of another instance.
    /// </summary>
    public ByteBuffer6(ByteBuffer6 encoder)
    {
        buffer = new RawBuffer(encoder.buffer);
    }
	public string ReadText()
    {
        // Joins two table strings with the buffer's aqmo() and aqmn() sizes, each multiplied by 8,
        // so sizes 16 and 32 appear as 128 and 256.
        return StringTable.cgza(1246158597) + (buffer.aqmo() * 8) + StringTable.cgza(1247037317) + (buffer.aqmn() * 8);
    }
    public void SetSink(ICipherParameters2 parameters)
    {
        BufferSource par;
        if (parameters is BufferSource)
        {
            par = (BufferSource)parameters;
        }
        else if (parameters is KeyMaterial6)
        {
            // Builds a BufferSource through the dkc builder from the key material's eiav() value.
            par = new BufferSource.dkc().asjj(((KeyMaterial6)parameters).eiav()).asjj();
        }
        else
        {
            throw new System.ArgumentException(StringTable.cgza(1246158580) + StringUtil.GetTypeName(parameters));
        }
        if (par.asjd() == null)
        {
            throw new System.ArgumentException(StringTable.cgza(1246158520));
        }
        buffer.aqmn(par);
    }
    public int GetPosition()
    {
        return buffer.aqmn();
    }
    public void Flush()
    {
        buffer.aqmq();
    }
    public void WriteByte(byte i)
	{
		this.buffer.aqmn(i);
	}
    public void Write(byte[] data, int offset, int count)
	{
		this.buffer.aqmn(data, offset, count);
	}
    public int Read(byte[] buffer, int offset)
    {
        return this.buffer.aqmn(buffer, offset);
    }
}
