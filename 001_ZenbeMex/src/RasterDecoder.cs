internal abstract partial class RasterDecoder
{
    /// <summary>
    /// Private, yet the nested decoders below can still read these, since nested types see their
    /// enclosing class's private members.
    /// </summary>
    private int index;
    private int count;

    internal abstract short[] DecodeRows(byte[] pageLocations);

    public RasterDecoder(int index, int count)
    {
        this.index = index;
        this.count = count;
    }

    internal sealed partial class PackedRasterDecoder : RasterDecoder
    {
        /// <summary>
        /// Both nested decoders only forward index and count to the base constructor.
        /// </summary>
        public PackedRasterDecoder(int index, int count)
            : base(index, count)
        {
        }
    }

    internal sealed partial class UnpackedRasterDecoder : RasterDecoder
    {
        public UnpackedRasterDecoder(int index, int count)
            : base(index, count)
        {
        }
    }
}
