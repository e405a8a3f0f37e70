/*
 * Decodes zlib-compressed TIFF strips. Prepare must run before Decode, because it is what creates
 * the ZlibDecoder from the strip reader.
 */
using System.Collections.Generic;

internal sealed class CompressedStripDecoder : TiffDecoderBase
{
    private readonly bool decoderFlag;

    private ZlibDecoder decoder;

    private EntityAppearance appearance;

    public CompressedStripDecoder(TiffImageOptions a, int b, int c, EntityAppearance g, bool i)
        : base(a, b, c, g)
    {
        decoderFlag = i;
        appearance = g;
    }

    public override void Prepare(TiffStripReader2 a)
    {
        decoder = new ZlibDecoder(a, decoderFlag);
    }

    public override LayerEntry4 Decode(IList<byte> a, int b)
    {
        bool flag = false;
        if (appearance != null)
        {
            // The last argument to Decompress is true only when the appearance's line weight is
            // MinIsWhite. With no appearance it stays false.
            flag = (appearance.GetLineWeight() == PhotometricType.MinIsWhite);
        }
        // Decompression always starts at offset 0 of the given bytes and covers b of them.
        return decoder.Decompress(a, 0, b, flag);
    }
}
