using System;

internal sealed class FloatToBytesConverter : RowConverterBase
{
    /// <summary>
    /// Writes every input byte as a 4-byte float, regardless of the offset, width and height
    /// arguments, so pixels must hold at least four times bytes.Length bytes.
    /// </summary>
    protected override void ConvertRows(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        int bytesOffset = 0;
        for (int row = 0; row < bytes.Length; row++)
        {
            Buffer.BlockCopy(BitConverter.GetBytes((float)bytes[row]), 0, pixels, bytesOffset, 4);
            bytesOffset += 4;
        }
    }
}
