using System;

internal sealed class FloatToBytesConverter : RowConverterBase
{
    /// <summary>
    /// Writes every input byte from byteOffset on as a 4-byte float from graphicsOffset,
    /// regardless of the width and height arguments, so pixels must hold four bytes for each.
    /// </summary>
    protected override void ConvertRows(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        int bytesOffset = graphicsOffset;
        for (int row = byteOffset; row < bytes.Length; row++)
        {
            Buffer.BlockCopy(BitConverter.GetBytes((float)bytes[row]), 0, pixels, bytesOffset, 4);
            bytesOffset += 4;
        }
    }
}
