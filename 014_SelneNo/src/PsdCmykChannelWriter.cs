/*
 * Converts the whole input array once with CmykColorHelper.ToPsdCmykIcc, then copies count
 * converted values, starting at inputOffset, into buffer from offset as one byte each. The
 * component number chooses which byte of each 32-bit value is kept; numbers other than 0 to 3
 * write nothing.
 */
using SelneNo;

/// <summary>
/// Filter process callback class
/// </summary>
internal sealed class PsdCmykChannelWriter : IBlockDecoder
{
    /// <summary>
    /// Filter process callback
    /// </summary>
    /// <param name="componentNumber">ProcessComponent number</param>
    /// <param name="inputData">Input data</param>
    /// <param name="inputOffset">Input offset</param>
    /// <param name="count">Count</param>
    /// <param name="buffer">Output buffer</param>
    /// <param name="offset">Buffer offset</param>
    /// <param name="step">Step</param>
    public void DecodeBlock(int componentNumber, int[] inputData, int inputOffset,
        int count, byte[] buffer, int offset, int step)
    {
        var scaledDst = CmykColorHelper.ToPsdCmykIcc(inputData);
        int i;
        if (componentNumber == 0)
        {
            for (i = 0; i < count; i++)
            {
                // Component 0 keeps bits 16 to 23; for 0x11223344 the bytes for components 0, 1, 2
                // and 3 are 0x22, 0x33, 0x44 and 0x11.
                byte b = (byte)(scaledDst[inputOffset++] >> 16);
                buffer[offset++] = b;
            }
        }
        else if (componentNumber == 1)
        {
            for (i = 0; i < count; i++)
            {
                byte b = (byte)(scaledDst[inputOffset++] >> 8);
                buffer[offset++] = b;
            }
        }
        else if (componentNumber == 2)
        {

            for (i = 0; i < count; i++)
            {
                byte b = (byte)scaledDst[inputOffset++];
                buffer[offset++] = b;
            }
        }
        else if (componentNumber == 3)
        {
            for (i = 0; i < count; i++)
            {
                // Component 3 takes the top byte, bits 24 to 31, so the bits are read in a
                // different order from the component numbers.
                byte b = (byte)(scaledDst[inputOffset++] >> 24);
                buffer[offset++] = b;
            }
        }
    }
}
