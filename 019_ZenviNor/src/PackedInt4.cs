/// <summary>
/// Four ints laid out in sequence with 4-byte packing, 16 bytes in total.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
internal struct PackedInt4
{
    public int Value0;
    public int Value1;
    public int Value2;
    public int Value3;
}
