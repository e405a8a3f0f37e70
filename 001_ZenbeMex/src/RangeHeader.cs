internal partial struct RangeHeader
{
    /// <summary>
    /// Public mutable fields; assigning a RangeHeader copies each field's value, Descriptor
    /// included.
    /// </summary>
    public DescriptorInfo Descriptor;
    public uint Length;
    public uint Offset;
    public uint Size;
    public int OriginX;
    public int OriginY;
}
