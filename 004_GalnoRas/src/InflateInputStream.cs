/*
 * Decodes Huffman-coded symbols from a byte buffer that is filled from an underlying stream,
 * reading bits least significant first within each byte. The constructors fill the buffer once;
 * SetTable must supply the decoding tree and SetBufferEnd the end of valid data before
 * DecodeSymbol runs, and when the read position reaches that end, RefillBuffer moves the unread
 * bytes to the front and reads more.
 */
using System.IO;
using System.IO.Compression;

#nullable enable
internal sealed class InflateInputStream : BitReader
{
    private Stream stream;

    private int bytesRead;

    private int bufferEnd;

    private TreeNode table;

    public InflateInputStream(Stream inStream, byte[] imbuf)
        : base(imbuf)
    {
        stream = inStream;
        bytesRead = inStream.Read(imbuf, 0, imbuf.Length);
    }

    public InflateInputStream(Stream inStream, byte[] imbuf, int imoff, int imlen)
        : base(imbuf, imoff, imlen)
    {
        stream = inStream;
        bytesRead = inStream.Read(imbuf, 0, imbuf.Length);
    }

    public int GetBytesRead()
    {
        return bytesRead;
    }

    public int GetBufferEnd()
    {
        return bufferEnd;
    }

    public void SetBufferEnd(int value_)
    {
        bufferEnd = value_;
    }

    public void SetTable(TreeNode value_)
    {
        table = value_;
    }

    /// <summary>
    /// Walks from the tree root, right for a 1 bit and left for a 0, until it reaches a node with a
    /// non-negative Value, which is the decoded symbol.
    /// </summary>
    public int DecodeSymbol()
    {
        TreeNode node_ = table;
        do
        {
            // Read current bit and navigate
            bool b_ = (buffer[bytePosition] & (1 << bitPosition)) != 0;
            if(bitPosition == 7)
            {
                bytePosition++;
                bitPosition = 0;

                if(bytePosition >= bufferEnd)
                {
                    if(!RefillBuffer())
                    {
                        throw new InvalidDataException("Premature termination of stream.");
                    }
                }
            }
            else
            {
                bitPosition++;
            }

            if(b_)
            {
                node_ = node_!.Right;
            }
            else
            {
                node_ = node_!.Left;
            }
        }
        while(node_!.Value < 0);

        return node_.Value;
    }

    public bool RefillBuffer()
    {
        // Move remaining bytes to buffer beginning.
        for(int i = bytePosition; i < buffer.Length; i++)
        {
            buffer[i - bytePosition] = buffer[i];
        }

        // Reads up to bytePosition bytes into the space freed at the end of the buffer; a zero
        // count makes DecodeSymbol report a truncated stream.
        bytesRead = stream.Read(buffer, buffer.Length - bytePosition, bytePosition);
        bytePosition = 0;

        return bytesRead > 0;
    }
}
