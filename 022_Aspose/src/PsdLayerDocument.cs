/*
 * Holds a layer list, a layer resource array, global mask info and two flags, and writes them out
 * as the layer-and-mask section. SaveLayerSection drives the write: PrepareLayers builds the
 * layers to save, PrepareResources rebuilds the resources for the bit depth and sets
 * layerInfoSkipped, UpdateTextResources refreshes text data, the length helpers size the section,
 * and SaveLayerInfo and SaveResources emit it. The length helpers and the writers must agree byte
 * for byte, so fixed fields and padding are counted in both. SetResources raises resourcesChanged
 * with the new array whenever a handler is attached.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.FillLayers;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.Text;

internal class PsdLayerDocument
{
    #region Fields

    /// <summary>
    /// The live list; GetLayers hands out copies of it, and PrepareLayers saves shallow copies of
    /// most of its layers rather than the layers themselves.
    /// </summary>
    private readonly List<Layer> layers = new List<Layer>();

    /// <summary>
    /// When null, SaveLayerInfo writes four zero bytes in place of the mask block and the length
    /// helpers add no mask length.
    /// </summary>
    private GlobalLayerMaskInfo globalMaskInfo;

    /// <summary>
    /// Can be null if a caller passes null to SetResources; the methods below test for null or
    /// empty before reading elements.
    /// </summary>
    private LayerResource[] resources;

    /// <summary>
    /// When true, SaveLayerInfo writes the layer count negated.
    /// </summary>
    private bool negativeLayerCount;

    /// <summary>
    /// Set by PrepareResources to bitDepth &gt;= 16 on each save; when true, ComputeLayersLength
    /// returns 0 and SaveLayerSection writes no top-level layer records.
    /// </summary>
    private bool layerInfoSkipped;

    private LoadOptions loadSettings;

    /// <summary>
    /// Backing delegate for the add and remove methods below; SetResources invokes it.
    /// </summary>
    private EventHandler<LayerResourcesEventArgs> resourcesChanged;

    /// <summary>
    /// Rebuilt from the layer list by SetLayersCore and exposed through GetLayerDataCache.
    /// </summary>
    private readonly LayerGroupRegistry groupRegistry = new LayerGroupRegistry();

    #endregion

    #region Constructors

    public PsdLayerDocument()
    {
        // Starts with an empty array rather than null; no handler is attached yet, so no event
        // fires here.
        SetResources(new LayerResource[0]);
    }

    #endregion

    internal void AddResourcesChangedHandler(EventHandler<LayerResourcesEventArgs> handler)
    {
        // Lock-free subscribe: combines against a snapshot and retries when CompareExchange finds
        // another thread changed the field meanwhile, so no concurrent subscription is lost.
        EventHandler<LayerResourcesEventArgs> eventHandler = resourcesChanged;
        EventHandler<LayerResourcesEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            var value = (EventHandler<LayerResourcesEventArgs>)Delegate.Combine(eventHandler2, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref resourcesChanged, value, eventHandler2);
        } while ((object)eventHandler != eventHandler2);
    }

    internal void RemoveResourcesChangedHandler(EventHandler<LayerResourcesEventArgs> handler)
    {
        // Same retry loop with Delegate.Remove; removing a handler that is not attached leaves the
        // delegate unchanged.
        EventHandler<LayerResourcesEventArgs> eventHandler = resourcesChanged;
        EventHandler<LayerResourcesEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            var value = (EventHandler<LayerResourcesEventArgs>)Delegate.Remove(eventHandler2, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref resourcesChanged, value, eventHandler2);
        } while ((object)eventHandler != eventHandler2);
    }

    #region Methods

    public Layer[] GetLayers()
    {
        // Returns a new array on each call, so changing its slots does not change this document;
        // the Layer objects themselves are shared.
        return layers.ToArray();
    }

    public void SetLayers(Layer[] newLayers)
    {
        SetLayersCore(newLayers);
    }

    private void SetLayersCore(Layer[] newLayers)
    {
        ExportScopeFactory.adox(158424);
        // On null the list is left empty and groupRegistry is not rebuilt, so it keeps its earlier
        // contents.
        layers.Clear();
        if (newLayers != null)
        {
            layers.AddRange(newLayers);
            // Rebuilt from a snapshot after every non-null assignment so the registry matches the
            // new list.
            groupRegistry.Rebuild(layers.ToArray());
        }
    }

    public LayerResource[] GetResources()
    {
        // Returns the stored array itself; changing its elements bypasses SetResources and raises
        // no event.
        return resources;
    }

    public void SetResources(LayerResource[] newResources)
    {
        resources = newResources;

        // Copied to a local first so a handler removed on another thread between the null test and
        // the call cannot lead to a null invoke.
        EventHandler<LayerResourcesEventArgs> eventHandler = this.resourcesChanged;
        if (eventHandler != null)
        {
            LayerResourcesEventArgs args = new LayerResourcesEventArgs(newResources);

            eventHandler(this, args);
        }
    }

    public GlobalLayerMaskInfo GetGlobalMaskInfo()
    {
        return globalMaskInfo;
    }

    internal void SetGlobalMaskInfo(GlobalLayerMaskInfo maskInfo)
    {
        globalMaskInfo = maskInfo;
    }

    public bool GetNegativeLayerCount()
    {
        return negativeLayerCount;
    }

    public void SetNegativeLayerCount(bool value)
    {
        negativeLayerCount = value;
    }

    internal bool IsLayerInfoSkipped()
    {
        return layerInfoSkipped;
    }

    internal void SetLayerInfoSkipped(bool value)
    {
        layerInfoSkipped = value;
    }

    internal LoadOptions GetLoadSettings()
    {
        return loadSettings;
    }

    internal void SetLoadSettings(LoadOptions options)
    {
        loadSettings = options;
    }

    internal LayerGroupRegistry GetLayerDataCache()
    {
        return groupRegistry;
    }

    public Txt2Resource FindTxt2Resource()
    {
        if (resources == null)
        {
            return null;
        }

        foreach (LayerResource resource in resources)
        {
            // Returns the first Txt2Resource; null when resources are null or none matches.
            if ((object)resource is Txt2Resource)
            {
                return (Txt2Resource)(object)resource;
            }
        }

        return null;
    }

    public long ComputeLayerInfoLength(long layersLength, int version)
    {
        // Only version 1 takes the first rule; every other value uses the version 2 rule, and
        // WriteLength later throws for anything but 1 or 2.
        if (version == 1)
        {
            return ComputeLengthVersion1(layersLength);
        }

        return this.ComputeLengthVersion2(layersLength);
    }

    private long ComputeLengthVersion2(long layersLength)
    {
        long result;
        int version = 2;
        // Always 8 here, the size of the length field WriteLength emits for version 2.
        int lengthSize = (version == 1) ? 4 : 8;
        result = layersLength;
        if (result > 0L)
        {
            result += lengthSize;
            if (globalMaskInfo != null)
            {
                result += globalMaskInfo.Length;
            }

            int resourcesLength = this.ComputeResourcesLength(version);
            // The 4 covers the mask block length field, which is written even when it is empty.
            result += resourcesLength + 4;
        }
        else if (layerInfoSkipped)
        {
            // With layer info skipped the section holds only resources, and the extra 4 is added
            // only when they exist; SaveLayerSection adds 4 more so the total covers the eight
            // zero bytes SaveResources writes first at 16 bits and above.
            int resourcesLength = this.ComputeResourcesLength(version);
            if (resourcesLength > 0)
            {
                result += resourcesLength + 4;
            }
        }

        return result;
    }

    private long ComputeLengthVersion1(long layersLength)
    {
        int version = 1;
        long result = layersLength;
        if (result > 0L)
        {
            if (globalMaskInfo != null)
            {
                result += globalMaskInfo.Length;
            }

            result += this.ComputeResourcesLength(version);
            if (result > 0L)
            {
                // The 8 covers the 4-byte layer info length written by SaveLayerInfo plus the
                // 4-byte mask length field, as lengthSize and the extra 4 do in the version 2
                // rule.
                result += 8L;
            }
        }
        else if (layerInfoSkipped)
        {
            // Skipped layer info counts only resources, plus 4 when there are any, as in the
            // version 2 rule.
            result += this.ComputeResourcesLength(version);
            if (result > 0L)
            {
                result += 4L;
            }
        }

        return result;
    }

    public byte[] CreatePadding(Layer[] savedLayers)
    {
        // Unlike ComputeLayersLength it ignores layerInfoSkipped; SaveLayerInfo, its caller here,
        // runs only when layer info is not skipped.
        long length = 0L;
        foreach (Layer layer in savedLayers)
        {
            length += layer.Length;
        }

        if (length > 0L)
        {
            // The 2 is the layer count SaveLayerInfo writes before the records; an empty layer
            // array adds nothing.
            length += 2L;
        }

        {
            long paddingLength = 0L;
            // Layer lengths summing to 37 give 39 and so 1 padding byte, while ComputeLayersLength
            // rounds the same 39 up to 40, so written and declared sizes match.
            if (length % 4L != 0L)
            {
                paddingLength = 4L - length % 4L;
            }

            return new byte[paddingLength];
        }
    }

    public long ComputeLayersLength(Layer[] savedLayers)
    {
        long length = 0L;
        // When layer info is skipped the result is 0, which sends the length helpers into their
        // skipped branch.
        if (!IsLayerInfoSkipped())
        {
            foreach (Layer layer in savedLayers)
            {
                length += layer.Length;
            }

            if (length > 0L)
            {
                length += 2L;
            }
        }

        if (length % 4L != 0L)
        {
            length += 4L - (length % 4L);
        }

        return length;
    }

    internal void AddResource(LayerResource resource)
    {
        if (resource == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109642403));
        }

        List<LayerResource> list;
        if (GetResources() != null)
        {
            // Builds a new array and stores it through SetResources, so handlers see the change
            // and arrays handed out earlier stay as they were.
            list = new List<LayerResource>((IEnumerable<LayerResource>)GetResources());
        }
        else
        {
            list = new List<LayerResource>();
        }

        list.Add(resource);
        this.SetResources(list.ToArray());
    }

    internal void SaveLayerSection(StreamContainer stream, int bitDepth, IColorPalette palette, PsdHeader2 header, int compression)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109642443));
        }

        // At 32 bits the compression argument becomes 0 before it reaches LayerChannelLoader.
        if (bitDepth == 32)
        {
            compression = 0;
        }

        Layer[] array = this.PrepareLayers(bitDepth, palette, header, compression);
        // Assigned straight to the field, so no resourcesChanged event fires for this step.
        resources = edu.acnc(resources, array);
        // Snapshot taken before PrepareResources replaces the array and restored at the end, so
        // the array rebuilt for writing does not stay; when there were no resources it is null and
        // nothing is restored, and layerInfoSkipped is never reset.
        List<LayerResource> list = GetResources() != null && GetResources().Length > 0
                                       ? new List<LayerResource>((IEnumerable<LayerResource>)GetResources())
                                       : null;
        this.PrepareResources(array, bitDepth);
        UpdateTextResources();
        // Must run after PrepareResources, because it reads the layerInfoSkipped flag that call
        // sets.
        long layersLength = ComputeLayersLength(array);
        long sectionLength = this.ComputeLayerInfoLength(layersLength, header.Version());
        // Example at 16 bits, version 1, resources counting 40 bytes: layersLength is 0,
        // ComputeLengthVersion1 gives 40 + 4 = 44, and this makes 48, matching the eight zero
        // bytes and 40 resource bytes written after the length.
        if (bitDepth >= 16 && resources != null && resources.Length > 0)
        {
            sectionLength += 4;
        }

        WriteLength(stream, sectionLength, header.Version());
        // A zero length leaves only the length field in the stream.
        if (sectionLength > 0L)
        {
            if (!layerInfoSkipped)
            {
                this.SaveLayerInfo(stream, bitDepth, header, layersLength, array);
            }

            this.SaveResources(stream, bitDepth, header.Version());
        }

        if (list != null)
        {
            this.SetResources(list.ToArray());
        }
    }

    private static void WriteLength(StreamContainer stream, long length, int version)
    {
        if (version == 1)
        {
            // Version 1 stores a 4-byte big-endian int; values above int.MaxValue are cut down by
            // the cast.
            stream.Write(BigEndianConverter.ToBytes((int)length));
            return;
        }

        if (version == 2)
        {
            stream.Write(BigEndianConverter.ToBytes(length));
            return;
        }

        throw new PsdImageException(StringTable.DecodeString(2109642486));
    }

    private void PrepareResources(Layer[] savedLayers, int bitDepth)
    {
        // With no resources the array is left alone, but layerInfoSkipped is still set below.
        if (GetResources() != null && GetResources().Length > 0)
        {
            int count = GetResources().Length;
            List<LayerResource> list = new List<LayerResource>(count);
            this.CopyResources(bitDepth, list, savedLayers, count);
            // Only when there are layers: at 16 bits an Lr16 resource carrying them is ensured, at
            // 32 bits an Lr32 one with Lr16 resources removed.
            if (bitDepth == 16 && savedLayers.Length > 0)
            {
                this.EnsureLr16Resource(list, savedLayers);
            }

            if (bitDepth == 32 && savedLayers.Length > 0)
            {
                EnsureLr32Resource(list, savedLayers);
            }

            this.SetResources(list.ToArray());
        }

        // Set on every save, so at 16 and 32 bits the top-level layer info is skipped; at lower
        // depths the flag is cleared.
        SetLayerInfoSkipped(bitDepth >= 16);
    }

    private void EnsureLr16Resource(List<LayerResource> list, Layer[] savedLayers)
    {
        // Uses the first Lr16Resource; a new one goes to index 0, and list order is the order
        // SaveResources writes.
        Lr16Resource lr16Resource = null;
        foreach (LayerResource resource in list)
        {
            if ((object)resource is Lr16Resource)
            {
                lr16Resource = (Lr16Resource)(object)resource;
                break;
            }
        }

        {
            if (lr16Resource == null)
            {
                Lr16Resource lr16Resource2;
                list.Insert(0, lr16Resource2 = new Lr16Resource() { Layers = savedLayers });
                return;
            }

            lr16Resource.Layers = savedLayers;
        }
    }

    private void EnsureLr32Resource(List<LayerResource> list, Layer[] savedLayers)
    {
        Lr32Resource lr32Resource = null;
        // Removes each Lr16Resource and steps i back so the element shifted into its slot is
        // checked too; the loop never stops at an Lr32Resource, so with several, the last one
        // found gets the layers.
        for (int i = 0; i < list.Count; i++)
        {
            if ((object)list[i] is Lr32Resource)
            {
                lr32Resource = (Lr32Resource)(object)list[i];
            }
            else if ((object)list[i] is Lr16Resource)
            {
                list.Remove(list[i]);
                i--;
            }
        }

        if (lr32Resource == null)
        {
            Lr32Resource lr32Resource2;
            list.Insert(0, lr32Resource2 = new Lr32Resource() { Layers = savedLayers });
            return;
        }

        lr32Resource.Layers = savedLayers;
    }

    private void CopyResources(int bitDepth, List<LayerResource> target, Layer[] savedLayers, int count)
    {
        for (int i = 0; i < count; i++)
        {
            LayerResource layerResource = GetResources()[i];
            // Resources with either of these two keys are kept only at 16 bits or more.
            if ((layerResource.Key != 1299460406 || bitDepth >= 16) && (layerResource.Key != 1299460914 || bitDepth >= 16))
            {
                ILayerContainer layerContainer = (object)layerResource as ILayerContainer;
                if (layerContainer != null)
                {
                    // Below 16 bits every layer-container resource is dropped too, since layer
                    // records are then written at the top level.
                    if (bitDepth < 16)
                    {
                        continue;
                    }

                    if (bitDepth == 32 && (object)layerResource is Lr16Resource)
                    {
                        layerContainer = new Lr32Resource();
                    }
                    else if (bitDepth == 16 && (object)layerResource is Lr32Resource)
                    {
                        layerResource = new Lr16Resource();
                        layerContainer = (ILayerContainer)layerResource;
                    }

                    layerContainer.Layers = savedLayers;
                }

                PattResource pattResource = (object)layerResource as PattResource;
                if (pattResource != null)
                {
                    // Each pattern resource receives, through amyf, the pattern settings found in
                    // the saved layers.
                    CollectPatterns(savedLayers, pattResource);
                }

                target.Add(layerResource);
            }
        }
    }

    private static void CollectPatterns(Layer[] savedLayers, PattResource patterns)
    {
        foreach (Layer layer in savedLayers)
        {
            // One layer can contribute several settings: a pattern fill layer, pattern fills on a
            // shape's stroke and body, and a pattern overlay effect.
            var fillLayer = (object)layer as FillLayer;
            if (fillLayer != null && fillLayer.FillType == FillType.Pattern)
            {
                var patternFillSettings = (object)fillLayer.FillSettings as PatternFillSettings;
                patterns.amyf(patternFillSettings);
            }

            var shapeLayer = (object)layer as ShapeLayer;
            if (shapeLayer != null)
            {
                var patternFillSettings2 = (object)shapeLayer.Stroke.Fill as IPatternFillSettings;
                var patternFillSettings3 = (object)shapeLayer.Fill as IPatternFillSettings;
                if (patternFillSettings2 != null)
                {
                    patterns.amyf(patternFillSettings2);
                }

                if (patternFillSettings3 != null)
                {
                    patterns.amyf(patternFillSettings3);
                }
            }

            ILayerEffect[] array = layer.BlendingOptions.Effects;
            for (int j = 0; j < array.Length; j++)
            {
                var patternOverlayEffect = (object)array[j] as PatternOverlayEffect;
                if (patternOverlayEffect != null)
                {
                    PatternFillSettings settings = patternOverlayEffect.Settings;
                    patterns.amyf(settings);
                    // Only the first PatternOverlayEffect of each layer is passed on.
                    break;
                }
            }
        }
    }

    private void SaveResources(StreamContainer stream, int bitDepth, short version)
    {
        if (GetResources() != null && GetResources().Length > 0)
        {
            // Eight zero bytes lead the resources at 16 bits and above; the length math counts
            // them as 4 in ComputeLayerInfoLength and 4 in SaveLayerSection.
            if (bitDepth >= 16)
            {
                stream.Write(BigEndianConverter.ToBytes(0L));
            }

            foreach (LayerResource resource in GetResources())
            {
                resource.Save(stream, version);
                // Pads each resource to a 4-byte boundary from its Length, as
                // ComputeResourcesLength counts it: Length 10 gets 2 zero bytes, Length 12 none.
                int remainder = resource.Length % 4;
                if (remainder != 0)
                {
                    stream.Write(new byte[4 - remainder]);
                }
            }
        }
    }

    private void SaveLayerInfo(StreamContainer stream, int bitDepth, PsdHeader2 header, long layersLength, Layer[] savedLayers)
    {
        WriteLength(stream, layersLength, header.Version());
        // The count is held in 16 bits and negated when negativeLayerCount is set, so 3 layers are
        // written as -3.
        short value = (short)savedLayers.Length;
        if (GetNegativeLayerCount())
        {
            value *= -1;
        }

        stream.Write(BigEndianConverter.ToBytes(value));
        // Records for every layer come first, then every layer's channel data, in the same layer
        // order.
        for (int i = 0; i < savedLayers.Length; i++)
        {
            Layer layer = savedLayers[i];
            layer.ammo(stream, header.Version(), bitDepth);
        }

        for (int j = 0; j < savedLayers.Length; j++)
        {
            Layer layer = savedLayers[j];
            if (layer.ChannelInformation != null)
            {
                for (int channel = 0; channel < layer.ChannelInformation.Length; channel++)
                {
                    layer.ChannelInformation[channel].amja(stream, false);
                }
            }
        }

        // Padding comes from the same sum of layer lengths plus 2 that ComputeLayersLength rounds
        // up to a multiple of 4.
        stream.Write(CreatePadding(savedLayers));
        if (globalMaskInfo != null)
        {
            globalMaskInfo.amlc(stream);
            return;
        }

        // Without mask info, four zero bytes fill the mask block, matching the 4 the length
        // helpers add.
        stream.Write(new byte[4]);
    }

    private Layer[] PrepareLayers(int bitDepth, IColorPalette palette, PsdHeader2 header, int compression)
    {
        Layer[] result;
        using (ExportScopeFactory.adox())
        {
            var list = new List<Layer>();
            for (var i = 0; i < layers.Count; i++)
            {
                var layer = layers[i];
                // Layers for which amey returns false are left out of the saved array.
                if (!layer.amey())
                {
                    continue;
                }

                // Groups, and layers whose width and height are both 0, are saved as the original
                // objects with no channels loaded; a 0 by 10 layer still takes the copy path.
                if ((object)layer is LayerGroup || (layer.Width == 0 && layer.Height == 0))
                {
                    layer.ammo(header);
                    list.Add(layer);
                }
                else
                {
                    // The copy's ChannelInformation is replaced below; the original layer's field
                    // is not touched.
                    var layer2 = layer.ShallowCopy();
                    layer2.ammo(header);
                    layer2.Palette = palette;
                    // The loader reads from the original layer and builds the channels later given
                    // to the copy.
                    var channelLoader = new LayerChannelLoader(layer, bitDepth, palette, header, compression);
                    // Pixels are loaded only when aojp on the bounds returns true; otherwise the
                    // copy gets the loader's channels without any load.
                    if (layer.Bounds.aojp())
                    {
                        var targetColorMode = header.ColorMode();
                        var colorModes = layer.avgq().ColorMode();
                        // Without raw data settings or a pixel data format the format counts as
                        // CMYK, so a CMYK layer then takes the raw path unless the target is RGB.
                        var pixelFormat = (layer.RawDataSettings != null &&
                                           layer.RawDataSettings.PixelDataFormat != (PixelDataFormat)null)
                                              ? layer.RawDataSettings.PixelDataFormat.PixelFormat
                                              : PixelFormat.Cmyk;
                        // Raw CMYK data is passed only when the layer's mode and pixel format are
                        // both CMYK and the header's mode is not RGB; every other case loads
                        // ARGB32 pixels.
                        if (colorModes == ColorModes.Cmyk && pixelFormat == PixelFormat.Cmyk &&
                            targetColorMode != ColorModes.Rgb)
                        {
                            layer.LoadRawData(layer.Bounds, layer.RawDataSettings, channelLoader);
                        }
                        else
                        {
                            layer.LoadPartialArgb32Pixels(
                                layer.Bounds,
                                channelLoader);
                        }
                    }

                    layer2.ChannelInformation = channelLoader.GetChannels();
                    list.Add(layer2);
                }
            }

            result = list.ToArray();
        }

        return result;
    }

    private void UpdateTextResources()
    {
        // Nothing is done without resources or without a text layer for which anpr returns true.
        if (resources == null || resources.Length == 0 || !HasTextLayersToUpdate())
        {
            return;
        }

            Txt2Resource txt2Resource = FindTxt2Resource();
            if (txt2Resource != null)
            {
                var handler = new TextResourceHandler();
                // Counts every text layer, updated or not, and serves as the index whenever avlg
                // returns null.
                var textLayerIndex = 0;
                for (var i = 0; i < layers.Count; i++)
                {
                    var textLayer = (object)layers[i] as TextLayer;
                    if (textLayer != null)
                    {
                        if (textLayer.anpr())
                        {
                            var typeToolInfo6Resource = textLayer.avlg();
                            var textIndex = (typeToolInfo6Resource != null) ? typeToolInfo6Resource.avjx() : textLayerIndex;
                            var items = textLayer.TextData.Items;
                            var styles = PortionSplitter.avdk(items);
                            var paragraphs = PortionSplitter.avdl(items);
                            var text = PortionSplitter.alps(items);
                            // Styles, paragraphs and plain text split from the layer's items go
                            // into the one Txt2Resource; this walks the original layer list, not
                            // the saved copies.
                            handler.WriteResource(txt2Resource, textIndex, text, styles, paragraphs, textLayer.TextData.TextOrientation);
                        }

                        textLayerIndex++;
                    }
                }
            }
    }

    private bool HasTextLayersToUpdate()
    {
        // True at the first text layer whose anpr returns true.
        for (int count = layers.Count, j = 0; j < count; j++)
        {
            var textLayer = (object)layers[j] as TextLayer;
            if (textLayer != null && textLayer.anpr())
            {
                return true;
            }
        }

        return false;
    }

    private int ComputeResourcesLength(int version)
    {
        // Each resource adds its Length, avhj(version) and padding of Length to 4 bytes: Length 10
        // adds 10, avhj's value and 2.
        var total = 0;
        if (GetResources() != null && GetResources().Length > 0)
        {
            foreach (var resource in GetResources())
            {
                int length = resource.Length;
                total += length + resource.avhj(version);
                if (length % 4 != 0)
                {
                    total += 4 - (length % 4);
                }
            }
        }

        return total;
    }

    #endregion
}
