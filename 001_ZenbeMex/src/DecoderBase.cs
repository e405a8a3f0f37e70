internal abstract partial class DecoderBase : NamedItemBase
{
    protected DecoderBase()
    {
    }

    /// <summary>
    /// Uses a fixed marker of 32 and passes the source, table and output through unchanged to the
    /// private overload.
    /// </summary>
    internal static int Decode(ByteSource4 source, int[] table, byte[] output)
    {
        return Decode(source, table, output, 32);
    }

    private static int Decode(ByteSource4 source, int[] table, byte[] output, byte marker)
    {
        // Each call builds a new state, so bit and position counters start at zero and no decoding
        // progress is shared between calls.
        DecoderBase.DecoderState state = new DecoderBase.DecoderState(table, output);
        return state.Decode(source, marker);
    }

    internal sealed partial class DecoderState
    {
        private int bitBuffer = 0;

        private int bitCount = 0;

        private readonly int[] table;

        private byte[] output;

        private int outputIndex = 0;

        private int inputIndex = 0;

        private byte currentByte = 0;

        public DecoderState(int[] table, byte[] output)
        {
            this.table = table;
            this.output = output;
            bitCount = 0;
            // Both output and input positions start at zero, so decoding begins at the start of
            // the output array.
            outputIndex = inputIndex = 0;
        }
    }

    /// <summary>
    /// Pairs a string key with an int array; the constructor stores the caller's array reference
    /// and does not copy it.
    /// </summary>
    internal sealed class LookupEntry
    {
        internal int[] Values;

        internal string Key;

        internal LookupEntry(string key, int[] values)
        {
            Key = key;
            Values = values;
        }
    }
}
