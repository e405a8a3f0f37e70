/*
 * Picks a CCITT fax decoder from the filter's compression type: run-length, Group 3 one- or
 * two-dimensional, or Group 4. Each decoder gets the same column count, source, IFD, jzp() value
 * and bounds. Unsupported types and Group 3 uncompressed mode throw DetailedException, and the
 * chosen decoder then receives the fax options.
 */
using System;

internal static class CcittDecoderFactory
{
    public static FaxDecoder2 CreateDecoder(SessionSender parameters, DataSource source, IntRect bounds, Ifd ifd)
    {
        // The column count comes from u when O is set, and from ax_ otherwise.
        Int32 columns = ((FilterParameters)parameters).O ? parameters.u : ((FilterParameters)parameters).ax_;
        FaxOptions options = ((FilterParameters)parameters).b.mex();
        FaxDecoder2 decoder;
        switch (((FilterParameters)parameters).m)
        {
            case CompressionType.CcittRle:
                decoder = new RunLengthDecoder(columns, source, ifd, parameters.jzp(), bounds);
                break;
            case CompressionType.CcittFax3:
                if ((options & FaxOptions.Uncompressed) == FaxOptions.Uncompressed)
                {
                    throw new DetailedException(ResourceCache.Lookup(596688333));
                }
                // With the 2D option bit set, Group 3 data goes to the two-dimensional decoder.
                if ((options & FaxOptions.PointEncoding2D) == FaxOptions.PointEncoding2D)
                {
                    decoder = new Group3TwoDimDecoder(columns, source, ifd, parameters.jzp(), bounds);
                }
                else
                {
                    decoder = new Group3Decoder(columns, source, ifd, parameters.jzp(), bounds);
                }
                // Enables the Group 3 decoder only when mfb() has no value.
                decoder.SetEnabled(!((FilterParameters)parameters).b.mfb().HasValue);
                break;
            case CompressionType.CcittFax4:
                decoder = new Group4Decoder(columns, source, ifd, parameters.jzp(), bounds);
                break;
            default:
                throw new DetailedException(ResourceCache.Lookup(596688133) + ((FilterParameters)parameters).m.ToString() + ResourceCache.Lookup(596688252));
        }
        ((DecoderBase4)decoder).SetInfo(options);
        return decoder;
    }
}
