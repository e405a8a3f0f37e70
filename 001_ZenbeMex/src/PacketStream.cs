using System;
using System.IO;

/// <summary>
/// Memory stream that writes the record function and the record size directly in its buffer.
/// </summary>
internal sealed class PacketStream : MemoryStream
{
    #region Constructors
    /// <summary>
    /// Default constructor.
    /// </summary>
    /// <param name="p_recordFunction"> Number of the function that will be written in the stream. </param>
    internal PacketStream(short p_recordFunction) : this(p_recordFunction, 60)
    {
    }

    /// <summary>
    /// Parametrized constructor.
    /// </summary>
    /// <param name="p_recordFunction"> Number of the function that will be written in the stream. </param>
    /// <param name="p_size"> Size of the record. </param>
    internal PacketStream(short p_recordFunction, int p_size) : base(ComputeSize(p_size))
    {
        // The record layout is 4 header bytes followed by p_size bytes of data. The size field,
        // written at offset 1 by Finish, is patched in later.
        ArrayHelper.awyf(p_recordFunction);
        ArrayHelper.awyf(p_recordFunction, this);
        this.Seek(3, SeekOrigin.Current);
    }
    #endregion

    #region Statics
    internal static int ComputeSize(int p_size)
    {
        return 4 + p_size;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Writes a record built from the given data to the stream.
    /// </summary>
    /// <param name="p_stream"> Stream where to write the record. </param>
    internal static void BuildPacket(StreamHelper p_stream, short p_recordFunctionId, byte[] p_data)
    {
        PacketStream record = new PacketStream(p_recordFunctionId, p_data.Length);
        record.Write(p_data, 0, p_data.Length);
        record.Finish(p_stream);
    }
    /// <summary>
    /// Writes the record to the stream.
    /// </summary>
    /// <param name="p_stream"> Stream where to write the record. </param>
    internal void Finish(StreamHelper p_stream)
    {
        // The size written excludes the 4 header bytes, so 10 bytes of data give 10.
        int len = Convert.ToInt32(this.Length) - 4;
        ArrayHelper.awyh(len);

        // write the value of size of chunk.
        this.Seek(1, SeekOrigin.Begin);
        ArrayHelper.awyh(len, this);

        byte[] buff = this.GetBuffer();
        int size = Convert.ToInt32(this.Length);
        p_stream.dpvc(buff, 0, size);

        // The stream is disposed after Finish, so the record can be written only once.
        base.Dispose();
    }

    internal void FinishWithOffset(IStreamBuffer2 p_stream, int index)
    {
        // The size is enlarged by index so it counts bytes that follow in the target stream.
        // Unlike Finish, this leaves the stream open and moves the position back to the end.
        int len = Convert.ToInt32(this.Length) - 4 + index;
        ArrayHelper.awyh(len);

        // write the value of size of chunk.
        this.Seek(1, SeekOrigin.Begin);
        ArrayHelper.awyh(len, this);

        byte[] buff = this.GetBuffer();
        int size = Convert.ToInt32(this.Length);
        ((IByteBuffer2)p_stream).Write(buff, 0, size);
        this.Seek(0, SeekOrigin.End);
    }

    internal void FinishPartial(jgl p_stream, IStreamBuffer2 stream, int p_index)
    {
        byte[] buff = this.GetBuffer();
        int length = Convert.ToInt32(this.Length);
        // The last p_index bytes are written to the second stream before the whole buffer goes to
        // the first.
        if (p_index > 0)
        {
            ((IByteBuffer2)stream).Write(buff, length - p_index, p_index);
        }
        p_stream.dpvc(buff, 0, length);

        base.Dispose();
    }
    #endregion
}
