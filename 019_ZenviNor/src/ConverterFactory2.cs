/// <summary>
///             A <see cref='ConverterFactory2'/> object is used to create a new converter
///             based on the chunks read from a file.
/// </summary>
[StringValueAttribute]
internal sealed class ConverterFactory2
{
    /// <summary>
    ///                 Creates <see cref='PaletteImage'/> object  based into reading data.
    /// </summary>
    /// <param name="header">Header of the file.</param>
    /// <param name="palette">Color Palette.</param>
    /// <param name="chunks">All <seealso cref='ChunkDescriptor'/> objects read.</param>
    /// <returns>Created <seealso cref="PaletteImage" /> object.</returns>
    public static PaletteImage CreateConverter(PsdHeader header, ZenviNor.IColorPalette palette, ChunkDescriptor[] chunks)
    {
        // Chunks are scanned in order and the first one of a listed type decides the converter, so
        // a chunk's position matters more than its kind.
        foreach (var item in chunks)
        {
            if (item is PackedRecord4)
            {
                return new IndexedConverter(header, chunks);
            }
            else if (item is ChannelTable)
            {
                if (header.GetColorMode() == ZenviNor.FileFormats.Psd.ColorModes.Rgb)
                {
                    return new ChannelSet3(header, chunks);
                }

                if (header.GetColorMode() == ZenviNor.FileFormats.Psd.ColorModes.Cmyk)
                {
                    return new CmykColorModel(header, chunks);
                }
            }
            else if (item is PackedPoint3)
            {
                return new PaletteAdjuster(header, chunks);
            }
            else if (item is ColoredObjectBase)
            {
                return new ColorizeFilter(header, chunks);
            }
            else if (item is BlockHeader)
            {
                return new HueSaturationFilter(header, chunks);
            }
            else if (item is MorphHeader)
            {
                return new ColorTransformer(header, chunks);
            }
            else if (item is EntryTable8)
            {
                return new PsdLevelsAdjustment(header, chunks);
            }
            else if (item is SerialContainer)
            {
                return new PsdPaletteColorMap(header, chunks);
            }
            else if (item is EmptyChunk)
            {
                return new InvertingRegionProcessor(header, chunks);
            }
            else if (item is ColorSettings)
            {
                return new RasterSourceAdapter(header, chunks);
            }
        }

        // Null when no chunk matches. Palette is never used in this method.
        return null;
    }
}
