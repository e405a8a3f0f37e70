internal sealed partial class Int16ArrayWriter : EncoderBase
{
    public override int BytesPerElement => 2;

    public Int16ArrayWriter(IProcessor processor) : base(processor)
    {
    }

    /// <summary>
    /// The buffer holds values.Length &lt;&lt; 1 bytes, two per value, which matches
    /// BytesPerElement. For example, 5 values need 10 bytes.
    /// </summary>
    protected override byte[] Encode(int[] values)
    {
        int num = values.Length;
        byte[] array = c.c(num << 1);
        ujiFd(values, 0, array, 0, num);
        return array;
    }
}
