/*
 * Reads a document from a single offset stream into the given CffFont. ReadDocument first reads
 * four version bytes and checks the color model, then seeks to the dictionary and reads the
 * encoding, name, property and subset tables. It names the main glyph set after the first
 * non-empty encoding and loads that set's data from the matching name-table run. It then seeks to
 * the layer area and reads pages and the index map. After that it takes one of two paths: a
 * palette map, or a layer array with one alternate glyph set per layer followed by the row data.
 * Finally it sets the subset offset and the names. The helper readers all share the source stream,
 * so each step starts where the previous read or Seek left it, and the order of calls cannot be
 * changed.
 */
using System.Text;

/// <summary>
/// The AI vector image loader.
/// </summary>
internal sealed class ImageDataReader2
{
    private OffsetStreamReader source;
    private CffFont document;
    private FontTableWriter tableWriter;
    private StreamLoader layerLoader;
    private IndexTableBuilder indexBuilder;
    private PaletteMapper paletteMapper;
    private RowDataReader rowReader;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageDataReader2"/> class.
    /// </summary>
    /// <param name="aiImageSource">The AI vector image source.</param>
    /// <param name="newAiImage">The document to fill.</param>
    public ImageDataReader2(OffsetStreamReader aiImageSource, CffFont newAiImage)
    {
        this.source = aiImageSource;
        this.document = newAiImage;

        tableWriter = new FontTableWriter(aiImageSource);
        layerLoader = new StreamLoader(this, aiImageSource);
        indexBuilder = new IndexTableBuilder(newAiImage, aiImageSource);
        paletteMapper = new PaletteMapper(newAiImage, aiImageSource);
        rowReader = new RowDataReader(newAiImage, aiImageSource);
    }

    #region General Methods

    /// <summary>
    /// Loads AI vector image
    /// </summary>
    public CffFont ReadDocument()
    {
        //byte format version
        document.GetGlyphMap().GetHeader().GetVersionInfo().SetFormatVersion(source.ReadUInt8());

        //byte functional version
        document.GetGlyphMap().GetHeader().GetVersionInfo().SetFunctionalVersion(source.ReadUInt8());

        //byte minimum opperable version
        document.GetGlyphMap().GetHeader().GetVersionInfo().SetMinimumVersion(source.ReadUInt8());

        //byte document color model
        int counterImageSource, counterCurrentImage;
        // The color model is stored before it is checked, so a value above 4 is already set when
        // ParseException is thrown.
        byte documentColorModelFromFile = source.ReadUInt8Checked();
        document.GetGlyphMap().GetHeader().GetVersionInfo().SetColorModel(documentColorModelFromFile);
        if (documentColorModelFromFile < 0 || documentColorModelFromFile > 4)
        {
            throw new ParseException(string.Format(StringTable.DecodeString(2109482628), documentColorModelFromFile));
        }

        //int Dictionary offset
        source.Seek(document.GetGlyphMap().GetHeader().GetVersionInfo().GetDictionaryOffset());

        //Dictionary data
        //chars encoding
        tableWriter.WriteTo(document.GetGlyphMap().GetEncodings());

        // No seek separates these table reads, so their order has to follow the stream layout.
        tableWriter.WriteTo(document.GetGlyphMap().GetNameTable());
        tableWriter.WriteTo(document.GetGlyphMap().GetPropertyTable());
        tableWriter.WriteTo(document.GetGlyphMap().GetSubsetTable());

        document.SetGlyphSet(new FontStyle2(true));

        // Returns the index of the first encoding entry whose first byte is nonzero. If there is
        // none, it yields index 0 and an empty name.
        FindEncoding(out counterImageSource, out string charsEncodingImageSource);

        document.GetGlyphSet().SetName(charsEncodingImageSource);
        // Here counterCurrentImage receives the run's start offset in the name table's Data, not a
        // counter.
        document.GetGlyphMap().GetNameTable().GetRun(counterImageSource, out counterCurrentImage, out int lengthCurrentImage);

        layerLoader.LoadLayerData(document.GetGlyphSet(), document.GetGlyphMap().GetNameTable().Data(), counterCurrentImage, lengthCurrentImage);

        //int Layer offset
        source.Seek(document.GetGlyphSet().GetDescriptor().GetLayerOffset());

        //Page array
        tableWriter.WriteTo(document.GetGlyphSet().GetPages());

        //Layer
        indexBuilder.BuildIndexMap(document.GetGlyphSet().GetIndexData());
        // HasOutlines picks exactly one path: the palette map when it is false, or the layer array
        // and alternate sets when it is true.
        if (!document.HasOutlines())
        {
            paletteMapper.ReadIndexMap(document.GetGlyphSet().GetPaletteData());
        }

        //Only if the document contains separate layers
        if (document.HasOutlines())
        {
            //int Layer array offset
            source.Seek(document.GetGlyphSet().GetDescriptor().GetLayerArrayOffset());

            tableWriter.WriteTo(document.GetGlyphSet().GetLayerArray());

            // Sized to the layer count, so each layer index has one alternate glyph set.
            document.SetAlternateGlyphSets(new FontStyle2[document.GetGlyphSet().GetLayerArray().Count()]);

            for (counterCurrentImage = 0; counterCurrentImage < document.GetGlyphSet().GetLayerArray().Count(); counterCurrentImage++)
            {
                document.GetAlternateGlyphSets()[counterCurrentImage] = new FontStyle2(false);
                // Every alternate set is given the main set's pages, layer array and layer data
                // before its own run is loaded.
                document.GetAlternateGlyphSets()[counterCurrentImage].SetPages(document.GetGlyphSet().GetPages());
                document.GetAlternateGlyphSets()[counterCurrentImage].SetLayerArray(document.GetGlyphSet().GetLayerArray());
                document.GetAlternateGlyphSets()[counterCurrentImage].SetLayerData(document.GetGlyphSet().GetLayerData());

                // The roles swap here: counterImageSource receives the run offset, while
                // counterCurrentImage is the loop counter.
                document.GetGlyphSet().GetLayerArray().GetRun(counterCurrentImage, out counterImageSource, out lengthCurrentImage);

                layerLoader.LoadLayerData(document.GetAlternateGlyphSets()[counterCurrentImage], document.GetGlyphSet().GetLayerArray().Data(), counterImageSource, lengthCurrentImage);
            }

            //Load layers data
            rowReader.ReadRow(document.GetGlyphSet().GetLayerData());
        }

        // The subset table count is truncated to ushort. For example, a count of 1000 gives 0x6B,
        // unless the subset mode is 1.
        document.GetGlyphMap().GetHeader().SetSubsetOffset(GetOffsetForLength((ushort)document.GetGlyphMap().GetSubsetTable().Count()));

        ApplyFamilyAndFullName(document.GetGlyphSet());

        ApplyStyleName(document.GetGlyphSet());

        return document;
    }

    /// <summary>
    /// Gets the subset offset for a table length.
    /// </summary>
    /// <param name="charIndex">The table length.</param>
    /// <returns>
    /// The subset offset.
    /// </returns>
    internal int GetOffsetForLength(ushort charIndex)
    {
        int subsetIndex;

        // Subset mode 1 always gives 0. Otherwise the length picks the band: 1239 gives 0x6B, 1240
        // gives 0x46B, and 33900 or more gives 0x8000.
        if (document.GetGlyphSet().GetDescriptor().GetSubsetMode() == 1)
            subsetIndex = 0;
        else if (charIndex < 1240)
            subsetIndex = 0x6b;
        else if (charIndex < 33900)
            subsetIndex = 0x46b;
        else
            subsetIndex = 0x8000;

        return subsetIndex;
    }

    /// <summary>
    /// Finds the first non-empty encoding entry.
    /// </summary>
    /// <param name="counterImageSource">The index of the entry found.</param>
    /// <param name="charsEncodingImageSource">The encoding name found.</param>
    private void FindEncoding(out int counterImageSource, out string charsEncodingImageSource)
    {
        ChannelInfo3 charsEncodings = document.GetGlyphMap().GetEncodings();
        counterImageSource = 0;
        charsEncodingImageSource = string.Empty;

        int counterCurrentImage, lengthCurrentImage;

        for (int index = 0; index < charsEncodings.Count(); index++)
        {
            charsEncodings.GetRun(index, out counterCurrentImage, out lengthCurrentImage);

            // An entry counts as empty when the byte at its run offset is 0. The first non-empty
            // run is decoded as ASCII over its full length.
            if (charsEncodings.Data()[counterCurrentImage] != 0)
            {
                charsEncodingImageSource = Encoding.ASCII.GetString(charsEncodings.Data(), counterCurrentImage, lengthCurrentImage);
                counterImageSource = index;

                return;
            }
        }
    }

    /// <summary>
    /// Applies the family name and, if present, the full name.
    /// </summary>
    /// <param name="layerImageSource">The source glyph set.</param>
    private void ApplyFamilyAndFullName(FontStyle2 layerImageSource)
    {
        document.SetFamilyName(layerImageSource.GetFamily());

        // The full name is set only when the index is not -1 and the document's font format is a
        // StringResolver. Otherwise it stays unchanged.
        if (layerImageSource.GetDescriptor().GetFullNameIndex() != -1)
        {
            if (((LayerBase)document).FontFormat() is StringResolver resolver)
            {
                document.SetFullName(resolver.GetString(layerImageSource.GetDescriptor().GetFullNameIndex()));
            }
        }
    }

    /// <summary>
    /// Applies the style name, if present.
    /// </summary>
    /// <param name="layerImageSource">The source glyph set.</param>
    private void ApplyStyleName(FontStyle2 layerImageSource)
    {
        // Follows the same rule as the full name: index -1, or a font format that is not a
        // StringResolver, leaves the style name untouched.
        if (layerImageSource.GetDescriptor().GetStyleNameIndex() != -1)
        {
            if (((LayerBase)document).FontFormat() is StringResolver resolver)
            {
                document.SetStyleName(resolver.GetString(layerImageSource.GetDescriptor().GetStyleNameIndex()));
            }
        }
    }
    #endregion
}
