/// <summary>
/// Chooses and builds a jt for the renderer's CCITT compression value. The row width is renderer.u
/// when the BufferWiper view's O is true, and ay_ otherwise. The T4Option flags decide which Fax3
/// type is built and are then applied to every decoder that gets created. Each branch passes the
/// same width, reader, target, lqm() result and region. An unknown compression, or Fax3 with the
/// Uncompressed flag set, throws ResultException.
/// </summary>
internal static class CcittDecoderFactory
{
    public static jt CreateDecoder(ShapeRenderer renderer, BlockBitReader reader, ImageRegion region,
        bt target)
    {
        int width = ((BufferWiper) renderer).O == true ? renderer.u : ((BufferWiper) renderer).ay_;
        T4Option options = ((BufferWiper) renderer).b.lxx();
        TiffCompression compression = ((BufferWiper) renderer).m;
        jt decoder; switch (compression)
        {
            case TiffCompression.CcittRle:
                decoder = new RetryingJob(width, reader, target, renderer.lqm(), region);
                break;
            case TiffCompression.CcittFax3:
                // Check for unsupported options
                if ((options & (T4Option.Uncompressed)) == (T4Option.Uncompressed))
                {
                    throw new ResultException(ResourceStrings.GetString(-1405730563));
                }
                if ((options & (T4Option.TwoDimensional)) == (T4Option.TwoDimensional))
                {
                    decoder = new st(width, reader, target, renderer.lqm(), region);
                }
                else
                {
                    decoder = new BlockScanner(width, reader, target, renderer.lqm(), region);
                }
                // v receives true only when lyb() returns no T6 options.
                T6Option? t6Options = ((BufferWiper) renderer).b.lyb(); decoder.v(!t6Options.HasValue); break;
            case TiffCompression.CcittFax4:
                decoder = new At(width, reader, target, renderer.lqm(), region);
                break;
            default:
                throw new ResultException(ResourceStrings.GetString(-1405730763) + ((BufferWiper) renderer).m.ToString() + ResourceStrings.GetString(-1405730740));
        }
        ((be) decoder).d(options);
        return decoder;
    }
}
