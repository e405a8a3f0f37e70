/// <summary>
/// Passes 1 to the ADa base and wraps each value in a record that writes only the value's low byte.
/// </summary>
internal sealed class BDa : ADa
{
    internal BDa()
        : base(1)
    {
    }

    protected override object ADa1RIj(int value)
    {
        return new ByteRecord(value);
    }

    private sealed class ByteRecord : rya
    {
        private readonly int value;

        internal ByteRecord(int value)
        {
            this.value = value;
        }

        void rya.rya1RIa(System.IO.BinaryWriter writer)
        {
            // The cast truncates the value, so 300 is written as 44.
            writer.Write((byte)this.value);
        }
    }
}
