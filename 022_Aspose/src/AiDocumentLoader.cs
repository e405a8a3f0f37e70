using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;
using Aspose.PSD.ProgressManagement;

/// <summary>
/// Loads an Illustrator document section by section from one stream container and turns the visible
/// layers into document writers.
/// </summary>
internal sealed class AiDocumentLoader : RasterImageBase
{
    private List<AiLayerSection> layerSections = new List<AiLayerSection>();
    private StreamContainer streamContainer;
    private AiHeader header;
    private AiSetupSection setupSection;
    private AiSetupSection postSetupSection;
    private AiDataSection dataSection;
    private AiFinalizeSection finalizeSection;

    private ItemListNotifier writers = new ItemListNotifier();

    /// <summary>
    /// Initializes a new instance of the <see cref="AiDocumentLoader"/> class that reads an Adobe Illustrator <c>*.ai</c> file.
    /// </summary>
    /// <param name="aiFileStreamContainer">The Adobe Illustrator file <see cref="System.IO.Stream"/> container.</param>
    public AiDocumentLoader(StreamContainer aiFileStreamContainer)
    {
        streamContainer = aiFileStreamContainer;
    }

    #region Sections

    /// <summary>
    /// Gets the header section.
    /// </summary>
    /// <value>
    /// The header.
    /// </value>
    public AiHeader GetHeader()
    {
        // Cached after the first call; when unset, the header is parsed again from the stream
        // through GetProperty.
        return header ?? (header = GetProperty(StringTable.DecodeString(2109505289)) as AiHeader);
    }

    /// <summary>
    /// Sets the header.
    /// </summary>
    /// <param name="value">Value to set</param>
    internal void SetHeader(AiHeader value)
    {
        SetProperty(StringTable.DecodeString(2109505289), value);
    }

    /// <summary>
    /// Gets the setup section.
    /// </summary>
    /// <value>
    /// The setup section.
    /// </value>
    public AiSetupSection GetSetupSection()
    {
        return setupSection ?? (setupSection = GetProperty(StringTable.DecodeString(2109635894)) as AiSetupSection);
    }

    /// <summary>
    /// Sets the setup section.
    /// </summary>
    /// <param name="value">Value to set</param>
    internal void SetSetupSection(AiSetupSection value)
    {
        SetProperty(StringTable.DecodeString(2109635894), value);
    }

    /// <summary>
    /// Gets the post-setup section.
    /// </summary>
    /// <value>
    /// The post-setup section.
    /// </value>
    public AiSetupSection GetPostSetupSection()
    {
        return postSetupSection ?? (postSetupSection = GetProperty(StringTable.DecodeString(2109636247)) as AiSetupSection);
    }

    /// <summary>
    /// Sets the post-setup section.
    /// </summary>
    /// <param name="value">Value to set</param>
    internal void SetPostSetupSection(AiSetupSection value)
    {
        SetProperty(StringTable.DecodeString(2109636247), value);
    }

    /// <summary>
    /// Gets the data section.
    /// </summary>
    /// <value>
    /// The data section.
    /// </value>
    public AiDataSection GetDataSection()
    {
        return dataSection ?? (dataSection = GetProperty(StringTable.DecodeString(2109636284)) as AiDataSection);
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="value">Value to set</param>
    internal void SetDataSection(AiDataSection value)
    {
        SetProperty(StringTable.DecodeString(2109636284), value);
    }

    /// <summary>
    /// Gets the finalize section.
    /// </summary>
    /// <value>
    /// The finalize section.
    /// </value>
    public AiFinalizeSection GetFinalizeSection()
    {
        return finalizeSection ?? (finalizeSection = GetProperty(StringTable.DecodeString(2109636234)) as AiFinalizeSection);
    }

    /// <summary>
    /// Sets the finalize.
    /// </summary>
    /// <param name="value">Value to set</param>
    internal void SetFinalizeSection(AiFinalizeSection value)
    {
        SetProperty(StringTable.DecodeString(2109636234), value);
    }

    /// <summary>
    /// Adds the layer section.
    /// </summary>
    /// <param name="section">The layer section.</param>
    public void AddLayer(AiLayerSection section)
    {
        // A null section is ignored; layers added before LoadSections runs are replaced when it
        // reads the layer sections.
        if (section != null)
            layerSections.Add(section);
    }

    #endregion

    /// <summary>
    /// Loads all sections from the stream.
    /// </summary>
    /// <param name="loadOptions">The load options.</param>
    public void LoadSections(LoadOptions loadOptions)
    {
        // Seven progress events are raised, one before each of the six parse steps and one at the
        // end, to match the count of 7.
        ProgressReporter reporter = ProgressFactory.Create(7, (IProgressReporter)loadOptions);

        ProgressHelper.TryRaiseEvent(reporter, EventType.RelativeProgress);
        // The parse calls share streamContainer, so their order follows the order of sections in
        // the file.
        SetHeader(AiSectionParser.ParseHeader(streamContainer));

        ProgressHelper.TryRaiseEvent(reporter, EventType.RelativeProgress);
        SetSetupSection(AiSectionParser.ParseSetupSection(streamContainer));

        ProgressHelper.TryRaiseEvent(reporter, EventType.RelativeProgress);
        SetPostSetupSection(AiSectionParser.ParseProlog(streamContainer));

        ProgressHelper.TryRaiseEvent(reporter, EventType.RelativeProgress);
        SetDataSection(AiSectionParser.ParseDataSection(streamContainer));

        ProgressHelper.TryRaiseEvent(reporter, EventType.RelativeProgress);
        SetFinalizeSection(AiSectionParser.ParseFinalizeSection(streamContainer));

        ProgressHelper.TryRaiseEvent(reporter, EventType.RelativeProgress);
        // Layers are read last because GetSourceContainer needs the data section set just above.
        layerSections = ReadLayerSections();

        ProgressHelper.TryRaiseEvent(reporter, EventType.RelativeProgress);
    }

    public override IAiDocumentWriter[] GetWriters(int options)
    {
        // Writers left over from an earlier call are handed out first, without parsing again.
        if (writers.GetCount() > 0)
        {
            return writers.PopRange(writers.GetCount());
        }

        // With no layer sections the whole source container is parsed as one stream with no raster
        // images.
        if (layerSections.Count == 0)
        {
            StreamContainer container = GetSourceContainer();
            ParseContainer(container, GetFormatVersion(), null);
        }
        else
        {
            foreach (AiLayerSection layerSection in layerSections)
            {
                // Hidden layers produce no writers.
                if (layerSection.IsShown)
                {
                    StreamContainer layerContainer = layerSection.GetDataStream();
                    // Rewound because the layer stream may have been read already while its raster
                    // images were loaded.
                    layerContainer.Position = 0;
                    ParseContainer(layerContainer, GetFormatVersion(), layerSection.RasterImages);
                }
            }
        }
        // Clear only reverses the stack (ItemListNotifier.Clear), so PopRange hands out every
        // writer in parse order.
        writers.Clear();
        return writers.PopRange(writers.GetCount());
    }

    public override Rectangle GetBoundingBox(int options)
    {
        // Parses the header on first use if LoadSections has not run.
        return GetHeader().BoundingBox;
    }

    /// <summary>
    /// Gets the data item.
    /// </summary>
    /// <param name="name">The data name.</param>
    /// <returns>The parsed section, or null for an unknown name.</returns>
    public override object GetProperty(string name)
    {
        // Each lookup parses its section anew from the stream, and nothing is cached here; the
        // layer name yields an array.
        if (name == StringTable.DecodeString(2109505289))
            return AiSectionParser.ParseHeader(streamContainer);
        if (name == StringTable.DecodeString(2109635894))
            return AiSectionParser.ParseSetupSection(streamContainer);
        if (name == StringTable.DecodeString(2109636247))
            return AiSectionParser.ParseProlog(streamContainer);
        if (name == StringTable.DecodeString(2109636284))
            return AiSectionParser.ParseDataSection(streamContainer);
        if (name == StringTable.DecodeString(2109636234))
            return AiSectionParser.ParseFinalizeSection(streamContainer);
        if (name == StringTable.DecodeString(2109636306))
            return ReadLayerSections().ToArray();

        return null;
    }

    /// <summary>
    /// Sets the data item.
    /// </summary>
    /// <param name="name">The data name.</param>
    /// <param name="value">The data value.</param>
    public override void SetProperty(string name, object value)
    {
        // A value of the wrong type is stored as null, because of the as casts.
        if (name == StringTable.DecodeString(2109505289))
        {
            header = value as AiHeader;
        }
        else if (name == StringTable.DecodeString(2109635894))
        {
            setupSection = value as AiSetupSection;
        }
        else if (name == StringTable.DecodeString(2109636247))
        {
            postSetupSection = value as AiSetupSection;
        }
        else if (name == StringTable.DecodeString(2109636284))
        {
            dataSection = value as AiDataSection;
        }
        else if (name == StringTable.DecodeString(2109636234))
        {
            finalizeSection = value as AiFinalizeSection;
        }
        else
        {
            // Layer sections cannot be set here; an unknown name, including the layer one, throws.
            throw new ArgumentException(StringTable.DecodeString(2109505338) + name +
                                        StringTable.DecodeString(2109505323));
        }
    }

    /// <summary>
    /// Invokes a method by name.
    /// </summary>
    /// <param name="name">Name of the method.</param>
    /// <param name="args">The method arguments.</param>
    public override object InvokeProperty(string name, params object[] args)
    {
        // Only the add-layer name does anything; every call returns null.
        if (name == StringTable.DecodeString(2109636319))
        {
            AddLayer(args[0] as AiLayerSection);
        }

        return null;
    }

    internal static AiLayerSection ReadLayerSection(StreamContainer layer)
    {
        PsdStringReader.ReadDelimited(layer, StringTable.DecodeString(2109635882), true);
        string sectionsLine = PsdStringReader.ReadDelimited(layer, StringTable.DecodeString(2109635932), false);
        // An empty or missing sections line marks the end of the layers, and the caller stops at
        // the null.
        if (string.IsNullOrEmpty(sectionsLine))
        {
            return null;
        }

        string[] sections = ArrayParser2.ParseArray(sectionsLine);

        string name = PsdStringReader.ReadBetween(layer, StringTable.DecodeString(2109500800),
            StringTable.DecodeString(2109635909));

        // read the layer stream
        string layerStreamLength = PsdStringReader.ReadDelimited(layer, StringTable.DecodeString(2109635952),
            false);

        StreamContainer layerStreamContainer = AiSectionParser.ToStreamContainer(layerStreamLength);

        AiLayerSection layerSection = new AiLayerSection(name, sections, layerStreamContainer);
        AiRasterImageSection raster;
        // The loop stops on the first null raster, and that null is also passed to AddRasterImage.
        do
        {
            raster = ReadRasterImage(layerStreamContainer);
            layerSection.AddRasterImage(raster);
        } while (raster != null);

        return layerSection;
    }

    private static AiRasterImageSection ReadRasterImage(StreamContainer layerStreamContainer)
    {
        PsdStringReader.ReadDelimited(layerStreamContainer, StringTable.DecodeString(2109635946), true);
        string objLine = PsdStringReader.ReadDelimited(layerStreamContainer, StringTable.DecodeString(2109635741), false);

        // An empty object line means no more raster images in this layer.
        if (string.IsNullOrEmpty(objLine))
        {
            return null;
        }

        using (
            StreamContainer objBuffer = AiSectionParser.ToStreamContainer(objLine))
        {
            string size = PsdStringReader.ReadDelimited(objBuffer, StringTable.DecodeString(2109634960), false);

            string[] sizeList = ArrayParser2.ParseArray(size);
            string imageLine = PsdStringReader.ReadDelimited(objBuffer, StringTable.DecodeString(2109634951),
                false);

            byte[] imageBytes = ArrayParser2.ParseBytes(imageLine);

            AiRasterImageSection raster = new AiRasterImageSection(sizeList, imageBytes);
            return raster;
        }
    }

    private List<AiLayerSection> ReadLayerSections()
    {
        StreamContainer sourceSc = GetSourceContainer();
        // Reading always starts from the beginning of the source.
        sourceSc.Position = 0;

        List<AiLayerSection> res = new List<AiLayerSection>();
        AiLayerSection layerSection;
        do
        {
            layerSection = ReadLayerSection(sourceSc);
            if (layerSection != null)
                res.Add(layerSection);
        } while (layerSection != null);

        return res;
    }

    private void ParseContainer(StreamContainer container, AiFormatVersion version, AiRasterImageSection[] rasterImages)
    {
        AwpCollection handler = new AwpCollection();
        ItemListNotifier saver = new ItemListNotifier();
        // Writers go into a local notifier first; the clear (a reversal) runs before they are moved
        // into the shared list, so they keep their parse order there.
        AiStreamParser loader = new AiStreamParser(handler, saver, rasterImages, version, null);
        loader.ParseStream(container);
        saver.Clear();

        IAiDocumentWriter writer;
        while ((writer = saver.Pop()) != null)
        {
            writers.Push(writer);
        }
    }

    private StreamContainer GetSourceContainer()
    {
        StreamContainer sourceSc;
        // Version 1 keeps its data section encoded, so it is decoded before use; other versions
        // expose the stream directly.
        if (GetFormatVersion() == AiFormatVersion.Version1)
        {
            sourceSc =
                AiSectionParser.DecodeDataSection(GetDataSection());
        }
        else
        {
            sourceSc = GetDataSection().GetDataStream();
        }

        sourceSc.Position = 0;
        return sourceSc;
    }
}
