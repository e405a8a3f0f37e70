/// <summary>
/// Hands each filled buffer and the byte count from the base encoder to the buffer processor;
/// completion adds no extra step.
/// </summary>
internal sealed class BufferProcessingStep : BitPackingEncoder
{
    #region Protected Methods
    protected override void FlushBuffer(int size)
    {
        var obj = GetBufferProcessor();
        byte[] tempData = GetBuffer();
        int tempSize = size;
        obj.ProcessBuffer(tempData, tempSize);
    }
    #endregion
    #region Protected Methods

    protected override void OnCompleted()
    {
    }
    #endregion
}
