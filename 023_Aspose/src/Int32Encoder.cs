internal sealed partial class Int32Encoder : EncoderBase {
    public Int32Encoder(IProcessor processor) : base(processor) {}

    public override int ElementSize {
        get {
            return 4;
        }
    }

    protected override byte[] ConvertToBytes(int[] values) {
        int count = values.Length;
        // Four bytes per value, matching ElementSize: three values get a 12-byte buffer, which
        // CopyToBytes fills starting at index 0 of both arrays.
        byte[] bytes = processor.Allocate(count * 4);
        CopyToBytes(values, 0, bytes, 0, count);
        return bytes;
    }
}
