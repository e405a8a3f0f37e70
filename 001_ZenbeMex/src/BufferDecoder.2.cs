internal sealed partial class BufferDecoder : CommandHandlerBase
{
    /// <summary>
    /// Holds two bytes and an int as one value. Its fields are public and mutable, and each
    /// assignment makes a copy.
    /// </summary>
    private struct ByteIntPair
    {
        public byte FirstByte;
        public byte SecondByte;
        public int Value;

        public ByteIntPair(byte first, byte second, int value)
        {
            this.FirstByte = first;
            this.SecondByte = second;
            this.Value = value;
        }
    }

    /// <summary>
    /// Holds three shorts as one value, and the constructor sets them in argument order.
    /// </summary>
    private struct ShortTriple
    {
        public short First;
        public short Second;
        public short Third;

        public ShortTriple(short first, short second, short third)
        {
            this.First = first;
            this.Second = second;
            this.Third = third;
        }
    }
}
