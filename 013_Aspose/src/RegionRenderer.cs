/*
 * Converts a block region's data through a palette. Encode takes the session's palette, applies
 * the image's transparent index, and runs a PaletteIndexProcessor over the constructor's region
 * through WorkPartitioner.RunWhole.
 */
using System;

internal sealed partial class RegionRenderer : IBufferEncoder
{
    private readonly IIndexWriter _indexWriter;
    private readonly ReaderSession _session;
    private readonly BlockRegion _region;
    private ConfigBase _config;

    public RegionRenderer(BlockRegion region, ReaderSession session, IIndexWriter indexWriter)
    {
        _region = region;
        _session = session;
        _indexWriter = indexWriter;
    }

    public void Encode(BlockRegion region, byte[] data, ColorBuffer source, ColorBuffer target, ConfigBase options)
    {
        _config = options;
        Encode(region, data, source, target);
    }

    public void Encode(BlockRegion region, byte[] data, ColorBuffer source, ColorBuffer target)
    {
        ReaderSession session = _session;
        BlockFactory image = session.GetImage();
        int[] palette = session.GetPalette().GetEntries();
        int? transparentIndex = image.GetTransparentIndex();
        if (transparentIndex.HasValue)
        {
            int index = transparentIndex.GetValueOrDefault();
            // An in-range transparent index has its palette entry set to 0. An out-of-range index
            // resizes the palette to MathClamp.Clamp(index + 1) entries.
            if (index >= 0 && index < palette.Length)
            {
                palette[index] = 0;
            }
            else
            {
                Array.Resize(ref palette, MathClamp.Clamp(index + 1));
            }
        }

        PaletteIndexProcessor processor = new PaletteIndexProcessor(data, region, palette, _indexWriter, session.GetImage().GetBufferPool());
        // The work is partitioned over _region from the constructor; the region argument goes only
        // to the processor.
        WorkPartitioner.RunWhole(_region, processor, session.GetProfileProvider());
    }
}
