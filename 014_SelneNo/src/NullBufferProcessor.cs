/*
 * Buffer processor whose ProcessBuffer ignores both the buffer and the length.
 */
using SelneNo;

internal sealed class NullBufferProcessor : IBufferProcessor
{
    public void ProcessBuffer(byte[] buffer, int length)
    {
    }
}
