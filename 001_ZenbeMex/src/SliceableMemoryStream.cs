/// <summary>
/// MemoryStream over a slice of an existing array. It can write the slice to an IByteBuffer2 whole,
/// without its last bytes, or only its last bytes, reading straight from the shared array.
/// </summary>
internal sealed class SliceableMemoryStream : System.IO.MemoryStream
{
    // Храним начальное смещение записи.
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int startOffset;

    /// <summary>
    /// Not writable but publicly visible, so GetBuffer works; the stream wraps the caller's array.
    /// </summary>
    internal SliceableMemoryStream(byte[] buffer, int index, int count) : base(buffer, index, count, false, true)
    {
        // Храним начальное смещение записи.
        startOffset = index;
    }

    public void WriteToSink(IByteBuffer2 sink)
    {
        // Пишем данные в поток целевой без промежуточных данных.
        WriteTo(new ByteSinkStream3(sink));
    }

    internal void CopyDroppingTail(IByteBuffer2 sink, int droppedBytes)
    {
        // Записываем данные из буфера.
        byte[] buffer = GetBuffer();
        // Length is the slice size: index 10, count 8 and droppedBytes 3 write bytes 10 through
        // 14.
        int num = System.Convert.ToInt32(Length);
        sink.Write(buffer, startOffset, num - droppedBytes);
    }

    internal void CopyLastBytes(IByteBuffer2 sink, int count)
    {
        byte[] buffer = GetBuffer();
        int num = System.Convert.ToInt32(Length);
        // With index 10 and count 8, a count of 3 writes the slice's final bytes 15 through 17.
        sink.Write(buffer, startOffset + num - count, count);
    }
}
