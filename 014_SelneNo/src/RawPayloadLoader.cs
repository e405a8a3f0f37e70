/*
 * Reads a block of bytes whose count comes from DataSourceBase2.brox and wraps them in a
 * Jpeg2000ColorSpec with a fixed tag.
 */
using System.IO;

internal sealed class RawPayloadLoader : DataSourceBase2
{
    protected override BlockStreamWriter __nefac729d2668563fdf2167f4(Stream source)
    {
        byte[] blockData = new byte[DataSourceBase2.brox(source, ref this.brot)];
        var offset = 0;
        // Read may return fewer bytes than asked, so this loops until the buffer is full. A result
        // of zero or less means the stream ended early and throws EndOfStreamException.
        while (offset < blockData.Length)
        {
            var read = source.Read(blockData, offset, blockData.Length - offset);
            if (read <= 0)
            {
                throw new EndOfStreamException();
            }
            offset += read;
        }
        return new Jpeg2000ColorSpec(0x636F6C72, blockData);
    }
}
