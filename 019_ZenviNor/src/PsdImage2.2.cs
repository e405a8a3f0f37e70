/*
 * Represents a layer whose pixels come from one source block chosen among its resource blocks,
 * with its image bytes kept in a document storage under a Guid that the source returns. brus holds
 * the active source, brut the index of its vector block and bruu the index of its raster block,
 * each -1 when absent; ResolveSources fills all three from the resource blocks. The save methods
 * register new bytes or a path in the storage, point brus at the returned key, and then call
 * UpdateAfterSave, which uses the indexes to replace or add source blocks. UpdateResolution and
 * ImportRaster rescale the layer's transform and bounds to an exported raster image and resample
 * its pixels into the layer.
 */
using System;
using System.IO;

[MarkedCode]
internal sealed partial class PsdImage2 : PsdImage
{
    /// <summary>
    /// Runs the private constructor first, then installs the resource blocks, and only after that
    /// attaches an ImageCache built from this layer and the options.
    /// </summary>
    internal PsdImage2(ImageSource source, ZenviNor.IColorPalette palette, CreateOptions options, ColorItem[] blocks)
        : this(source, palette)
    {
        SetResourceBlocks(blocks);
        dgcg(new ImageCache(this, options));
    }

    private PsdImage2(ImageSource source, ZenviNor.IColorPalette palette)
    {
        // The value -1 marks both block indexes as absent until ResolveSources finds the vector
        // block (brut) and the raster block (bruu).
        brut = -1;
        bruu = -1;

        SetSourceStream(source);
        acjl(palette);
        dhmi(new LayoutCallback(this, palette, source));
    }

    public ZenviNor.Rectangle GetBounds2()
    {
        ZenviNor.Rectangle bounds = brus.__n5c3082047d162642372a1a43();
        return bounds;
    }

    public void SetBounds2(ZenviNor.Rectangle bounds)
    {
        brus.__n973bba61f28b46b436e4537b(bounds);
    }

    public ResourceHeader GetHeader()
    {
        ResourceHeader header = brur.cxqr(brus.__n04e8fc4d3f1e11452268f1c9());
        return header;
    }

    public void SetHeader(ResourceHeader header)
    {
        brur.cxqs(header);
    }

    /// <summary>
    /// The format is looked up in storage under the active source's key, so it follows any save
    /// that repoints brus.
    /// </summary>
    public FormatKind GetFormatKind()
    {
        Guid key = brus.__n04e8fc4d3f1e11452268f1c9();
        FormatKind kind = brur.cxqw(key);
        return kind;
    }

    public byte[] GetImageBytes()
    {
        byte[] data = ReadImageBytes();
        return data;
    }

    public void SetImageBytes(byte[] data)
    {
        WriteImageBytes(data);
    }

    public DocumentStorage GetStorage()
    {
        DocumentStorage storage = brur;
        return storage;
    }

    internal void SetStorage(DocumentStorage storage)
    {
        brur = storage;
    }

    /// <summary>
    /// Works only when the active source is a RasterSource; any other source raises
    /// NotSupportedException here and in SetTransform.
    /// </summary>
    internal TransformMatrix GetTransform()
    {
        var raster = brus as RasterSource;
        double[] values;
        TransformMatrix result;

        if (raster != null)
        {
            values = raster.blzi();

            TransformMatrix matrix = new TransformMatrix(values);
            result = matrix;
        }
        else
        {
            throw new NotSupportedException(StringTable.GetString(-933767871));
        }

        return result;
    }

    internal void SetTransform(TransformMatrix matrix)
    {
        var raster = brus as RasterSource;

        if (raster == null)
        {
            throw new NotSupportedException(StringTable.GetString(-933767871));
        }

        raster.blzj(matrix.ccuf());
    }

    internal TransformMatrix GetRawTransform()
    {
        double[] values = brus.__n66a5f01a80b0fa522a3791ac();
        TransformMatrix matrix = new TransformMatrix(values);
        TransformMatrix result = matrix;
        return result;
    }

    internal void SetRawTransform(TransformMatrix matrix)
    {
        brus.__n0eef0bfb3f2ef974ee75c3c9(matrix.ccuf());
    }

    internal SourceNode GetCore()
    {
        SourceNode node = brus;
        return node;
    }

    /// <summary>
    /// The cache is created on first use. If TryFindBlock finds no raster block, null is returned
    /// and the lookup is tried again on the next call.
    /// </summary>
    internal LayerCache GetOrCreateCache()
    {
        if (bruv == null)
        {
            RasterSource raster;

            if (TryFindBlock(out raster))
                bruv = new LayerCache(raster);
        }

        LayerCache cache = bruv;
        return cache;
    }

    /// <summary>
    /// Writes the bytes stored under the current key to path, creating the file. The storage key is
    /// left unchanged.
    /// </summary>
    public void SaveRawToFile(string path)
    {
        byte[] data = GetImageBytes();

        using (ZenviNor.FileStreamContainer stream = ZenviNor.FileStreamContainer.CreateFileStream(path, false))
        {
            stream.Write(data);
        }
    }

    public ExportImage CreateExportImage(LoadOptions options)
    {
        Guid key = brus.__n04e8fc4d3f1e11452268f1c9();
        ExportImage image = brur.cxqv(key, options);
        return image;
    }

    public void Save5(ExportImage image)
    {
        Save4(image, null);
    }

    /// <summary>
    /// Accepted only for the Merged format. The image is serialized to memory, its bytes replace
    /// those stored under the current key, and then the resolution is applied.
    /// </summary>
    public void Save4(ExportImage image, ZenviNor.ResolutionSetting resolution)
    {
        bool notMerged = GetFormatKind() != FormatKind.Merged;

        if (notMerged)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(StringTable.GetString(-933767710));
        }

        using (MemoryStream stream = new MemoryStream())
        {
            image.Save(stream);
            WriteImageBytes(stream.ToArray());
        }

        UpdateResolution(image, resolution, false);
    }

    /// <summary>
    /// Registers path in the storage and repoints the active source at the returned key. It then
    /// opens that entry to update the resolution and reorganizes the source blocks without keeping
    /// the mask.
    /// </summary>
    public void Save2(string path, ZenviNor.ResolutionSetting resolution)
    {
        Guid key = GetStorage().cxqx(brus, path);
        brus.__n9da33f1ba990edde63b59085(key);

        using (ExportImage image = GetStorage().cxqv(key, null))
        {
            UpdateResolution(image, resolution, false);
            UpdateAfterSave(false);
        }
    }

    public void Save3(string path)
    {
        Save2(path, null);
    }

    /// <summary>
    /// Indexed, duotone and merged layers are rejected. Other formats re-store their current bytes
    /// under a new key and keep the mask when the blocks are reorganized.
    /// </summary>
    public void SaveAsNative()
    {
        var kind = GetFormatKind();

        switch (kind)
        {
            case FormatKind.IndexedColor:
                {
                    throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(StringTable.GetString(-933768077));
                }
            case FormatKind.Duotone:
                {
                    throw new NotSupportedException(StringTable.GetString(-933768185));
                }
            case FormatKind.Merged:
                {
                    throw new NotSupportedException(StringTable.GetString(-933767984));
                }
        }

        byte[] data = ReadImageBytes();
        Guid key = GetStorage().cxqx(brus.__n04e8fc4d3f1e11452268f1c9(), data);
        brus.__n9da33f1ba990edde63b59085(key);
        UpdateAfterSave(true);
    }

    public void SaveToFile(string path)
    {
        var kind = GetFormatKind();

        switch (kind)
        {
            case FormatKind.Bitmap:
            case FormatKind.IndexedColor: throw new NotSupportedException(StringTable.GetString(-933766331));
            case FormatKind.Duotone: throw new NotSupportedException(StringTable.GetString(-933768060));
        }

        // The file is written from the current key's bytes before the path is registered and the
        // key replaced.
        SaveRawToFile(path);
        Guid key = GetStorage().cxqx(brus, path);
        brus.__n9da33f1ba990edde63b59085(key);
        UpdateAfterSave(false);
    }

    /// <summary>
    /// Saves only when the storage header for the current key is a PsdLayerMarker, and throws
    /// otherwise.
    /// </summary>
    public void SaveIfSupported(string path)
    {
        bool isMarker = GetStorage().cxqr(brus.__n04e8fc4d3f1e11452268f1c9()) is PsdLayerMarker;

        if (isMarker)
        {
            Save3(path);
        }
        else
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(StringTable.GetString(-933766351));
        }
    }

    /// <summary>
    /// Any exception from creating the export image or updating the resolution is caught and
    /// discarded, so the caller gets no signal of failure.
    /// </summary>
    public void TrySaveQuietly()
    {
        try
        {
            using (ExportImage image = CreateExportImage(null))
            {
                UpdateResolution(image, null, true);
            }
        }
        catch (Exception)
        {
        }
    }

    public PsdImage2 Duplicate()
    {
        PsdImage2 copy = brur.cxqo(this);
        return copy;
    }

    /// <summary>
    /// Requires the owner to be a PsdImage4, because the cast throws otherwise. The copy gets
    /// converted copies of the source, palette and blocks, then the layer properties, and is
    /// inserted directly after this layer.
    /// </summary>
    public PsdImage2 CreateCopy()
    {
        PsdImage4 owner = (PsdImage4)acjj();
        CreateOptions options = owner.GetLayerList().buby();
        ImageSource source = GetSourceStream().__n987bd07b77b59503a7d37a04();
        PaletteWrapper palette = PaletteWrapper.dqnq(acjk());
        ColorItem[] blocks = LayerFactory.bpvl(GetResourceBlocks());

        PsdImage2 copy = new PsdImage2(source, palette, options, blocks);

        copy.SetBounds(GetBounds());
        copy.SetFormatSignature(GetFormatSignature());
        copy.SetOpacity(GetOpacity());
        copy.SetSampleMode(GetSampleMode());
        copy.SetFlags(GetFlags());
        copy.SetExtraFlag(GetExtraFlag());
        copy.SetChannels(Channel.byts(GetChannels()));
        copy.SetImageData(ColorUtil.adek(GetImageData()));
        copy.SetMetadata(MetadataBlock.cwmo(GetMetadata()));
        // Both names get the same string-table suffix appended.
        copy.SetDisplayName(GetDisplayName() + StringTable.GetString(-933766203));
        copy.SetFullName(GetFullName() + StringTable.GetString(-933766203));

        copy.__n206353bb324284619f16eaac(false);
        owner.InsertLayerAfter(this, copy);

        return copy;
    }

    /// <summary>
    /// Forwards to dgcf() when it returns an object, and otherwise draws locally with the final
    /// flag false. ClearArea follows the same pattern.
    /// </summary>
    public override void DrawWithColor(float angle, bool resizeProportionally, ZenviNor.Color backgroundColor)
    {
        bool hasTarget = dgcf() != null;

        if (hasTarget)
        {
            dgcf().__n6a5ef7789cc191cbc9131e08(angle, resizeProportionally, backgroundColor);
        }
        else
        {
            dgck(angle, resizeProportionally, backgroundColor, false);
        }
    }

    public override void ClearArea(ZenviNor.Rectangle area)
    {
        bool hasTarget = dgcf() != null;

        if (hasTarget)
        {
            dgcf().__na216e51731a060ed4f004192(area);
        }
        else
        {
            dgcl(area, false);
        }
    }

    /// <summary>
    /// Scans the blocks for a vector and the first raster source and stops once both are found;
    /// until then a later vector source replaces the earlier one. The raster source wins when both
    /// exist.
    /// </summary>
    internal static SourceNode ResolveActiveSource(ColorItem[] blocks, out int vectorIndex, out int rasterIndex)
    {
        vectorIndex = -1;
        rasterIndex = -1;
        VectorSource vector = null;
        RasterSource raster = null;

        for (int index = 0; index < blocks.Length; index++)
        {
            var block = blocks[index];

            // Blocks that are not a SourceNode are skipped.
            var node = block as SourceNode;

            if (node == null)
            {
                continue;
            }

            var candidate = block as RasterSource;

            // Any SourceNode that is not a RasterSource is cast to VectorSource, so another node
            // type throws InvalidCastException.
            if (candidate == null)
            {
                vector = (VectorSource)node;

                vectorIndex = index;
            }
            else if (raster == null)
            {
                raster = candidate;

                rasterIndex = index;
            }

            // For example, [V0, R1, R2] stops at index 1 and returns R1 with indexes 0 and 1,
            // while [V0, V1, R2] returns R2 with indexes 1 and 2.
            if (vector != null && raster != null)
            {
                break;
            }
        }

        ValidateSources(raster, vector);

        SourceNode result;

        if (raster != null)
        {
            result = raster;
        }
        else
        {
            result = vector;
        }

        return result;
    }

    /// <summary>
    /// For a non-raster image, only the mode changes: it becomes Multiple for a MultiLayerMarker
    /// and Single otherwise, and a Fixed mode is left alone. For a raster image, Single or Multiple
    /// becomes Raster, any other mode is kept, and the image is then imported.
    /// </summary>
    internal void UpdateResolution(ExportImage image, ZenviNor.ResolutionSetting resolution, bool keepScale)
    {
        ImageMode mode = brus.__ne76e088526e2e6b0af6b6624();

        var raster = image as RasterImage;

        if (raster == null)
        {
            if (mode != ImageMode.Fixed)
            {
                SourceNode node = brus;
                ImageMode newMode;

                if (!(image is MultiLayerMarker))
                {
                    newMode = ImageMode.Single;
                }
                else
                {
                    newMode = ImageMode.Multiple;
                }

                node.__n8220108a51ce7bbdb34c2772(newMode);
            }
        }
        else
        {
            bool isPlain = mode == ImageMode.Single || mode == ImageMode.Multiple;

            if (isPlain)
            {
                brus.__n8220108a51ce7bbdb34c2772(ImageMode.Raster);
            }

            ImportRaster(raster, resolution, keepScale);
        }
    }

    /// <summary>
    /// Storage comes from the owning PsdImage4's cache session and is null when the owner is of
    /// another type.
    /// </summary>
    internal override void InitializeStorage()
    {
        base.InitializeStorage();

        brur = GetDocumentStorage();
    }

    /// <summary>
    /// Sources are resolved after the base step, which refills brus, brut and bruu from the current
    /// resource blocks.
    /// </summary>
    internal override void __n557740d95efde227700789db()
    {
        base.__n557740d95efde227700789db();

        ResolveSources();
    }

    internal void SetStorageKey(Guid key)
    {
        brus.__n9da33f1ba990edde63b59085(key);
    }

    internal void UpdateAfterSave(bool keepMask)
    {
        LayerTransfer transfer;
        TiledLayer tiled;

        bool isSimple = brus is SimpleLayer;
        bool isVector = brus is VectorSource;

        // A vector source must have a vector index and no raster index, and a SimpleLayer must
        // have a raster index and no vector index. Any other combination throws.
        bool invalid = isVector && (bruu >= 0 || brut < 0) || isSimple && (bruu < 0 || !(brut < 0));

        if (invalid)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(StringTable.GetString(-933766183));
        }

        // A SimpleLayer saved without the mask needs no block changes.
        bool skip = isSimple && !keepMask;

        if (skip)
        {
            return;
        }

        transfer = new LayerTransfer(brus);

        if (isVector)
        {
            MergeVectorSource(keepMask, transfer);
        }
        else
        {
            // The SimpleLayer is split into a tiled layer and a vector source. The tiled layer
            // replaces the raster block at bruu and becomes active, and the vector source is
            // appended as a new block.
            if (isSimple)
            {
                tiled = transfer.aveh();
                VectorSource vector = transfer.aveg();
                GetResourceBlocks()[bruu] = tiled;

                AddBlock(vector);

                brus = tiled;
            }
            else
            {
                MergeLayerSource(keepMask, transfer);
            }
        }
    }

    /// <summary>
    /// Throws when there is no source at all, or when a vector source sits beside a SimpleLayer
    /// raster.
    /// </summary>
    static void ValidateSources(RasterSource raster, VectorSource vector)
    {
        if (raster == null)
        {
            if (vector == null)
            {
                throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(StringTable.GetString(-933766218));
            }
        }
        else if (vector != null && raster is SimpleLayer)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(StringTable.GetString(-933766557));
        }
    }

    /// <summary>
    /// Takes the image's own resolution for each axis, but uses 72 for both axes of a GIF and for
    /// each PNG axis whose stored value is zero.
    /// </summary>
    static ZenviNor.ResolutionSetting GetSourceResolution(RasterImage image)
    {
        ZenviNor.ResolutionSetting resolution = new ZenviNor.ResolutionSetting();
        resolution.HorizontalResolution = image.__n9732fc12d2ee50e4b1a92bb7();
        resolution.VerticalResolution = image.__n7d497b2cb3880f2817a13e25();

        bool isGif = image.__ncbed72767dfe68f86f3be76b() == ImageFormat.Gif;

        PngImage png = image as PngImage;

        bool noHorizontal = isGif || png != null && Math.Abs(png.GetData().balc()) < float.Epsilon;

        if (noHorizontal)
        {
            resolution.HorizontalResolution = 72;
        }

        bool noVertical = isGif || png != null && Math.Abs(png.GetData().balm()) < float.Epsilon;

        if (noVertical)
        {
            resolution.VerticalResolution = 72;
        }

        return resolution;
    }

    /// <summary>
    /// Unless keepScale is set, a missing resolution is read from the image and the layer is
    /// rescaled. The image pixels are then resampled into a buffer of the layer's width times
    /// height and written back.
    /// </summary>
    void ImportRaster(RasterImage image, ZenviNor.ResolutionSetting resolution, bool keepScale)
    {
        if (!keepScale)
        {
            if (resolution == null)
            {
                resolution = GetSourceResolution(image);
            }

            var scale = GetScaleFactor(resolution);
            ApplyScale(image.__n9bf12a544225ee03af1df663(), scale);
        }

        int[] source = image.dhmx(image.__n5c3082047d162642372a1a43());
        TransformMatrix transform = GetTransform();
        ZenviNor.Point location = GetBounds().Location;
        TransformMatrix local = transform - (ZenviNor.PointF)location;
        int[] pixels = new int[GetWidth() * GetHeight()];

        PixelResampler resampler = new PixelResampler(source, image.__n9bf12a544225ee03af1df663(), local);
        resampler.aneg(pixels, __n9bf12a544225ee03af1df663());

        __n2d922a9ab51ab5a314decd65(__n5c3082047d162642372a1a43(), pixels);
    }

    /// <summary>
    /// Needs a raster source, because GetTransform and SetTransform throw otherwise.
    /// </summary>
    void ApplyScale(ZenviNor.Size size, ScaleFactor factor)
    {
        MatrixTransform matrix;
        TransformMatrix transform;
        RasterSource raster;
        ZenviNor.Rectangle bounds = GetBounds2();

        double ratioX = bounds.Width / (double)size.Width;
        bounds = GetBounds2();

        // Multiplies the resolution factor by the ratio of the current bounds to the image size.
        // For example, bounds of 200×100 against a 100×100 image with factor 1 give 2 and 1.
        ScaleFactor scale = factor * new ScaleFactor(ratioX, bounds.Height / (double)size.Height);

        transform = GetTransform();
        ScaleFactor origin = transform.ccui();

        // The raw transform and the transform are both scaled by the same factor around the point
        // taken from transform.ccui().
        matrix = new MatrixTransform(origin.cixi(), origin.cixk());
        matrix.dwtu(GetRawTransform());
        matrix.dwua(scale.cixi(), scale.cixk(), InterpolationMode2.None);
        SetRawTransform(matrix.dwtv());

        matrix.dwtu(GetTransform());
        matrix.dwua(scale.cixi(), scale.cixk(), InterpolationMode2.None);
        SetTransform(matrix.dwtv());

        // New layer bounds are read back from the scaled transform and rounded to whole pixels,
        // while bounds2 is reset to the image size at the origin.
        transform = GetTransform();
        double left = transform.ccuj();

        transform = GetTransform();
        double top = transform.ccul();

        transform = GetTransform();
        int width = (int)Math.Round(transform.ccun());

        transform = GetTransform();
        int height = (int)Math.Round(transform.ccuo());

        int x = (int)Math.Round(left);
        int y = (int)Math.Round(top);

        SetBounds(new ZenviNor.Rectangle(x, y, width, height));
        SetBounds2(new ZenviNor.Rectangle(0, 0, size.Width, size.Height));

        raster = brus as RasterSource;

        bool hasRaster = raster != null;

        if (hasRaster)
        {
            raster.blzv(size.Width);
            raster.blzx(size.Height);
        }
    }

    /// <summary>
    /// Non-raster sources keep a scale of 1. A raster source must express its resolution as
    /// Density, and each axis factor is the target resolution divided by that density, rounded to
    /// six decimals, so 300 over 72 gives 4.166667.
    /// </summary>
    ScaleFactor GetScaleFactor(ZenviNor.ResolutionSetting resolution)
    {
        RasterSource raster = brus as RasterSource;

        if (raster == null)
        {
            return new ScaleFactor(1, 1);
        }

        if (raster.blzq() != ResolutionUnit.Density)
        {
            throw new NotSupportedException(raster.blzq().ToString() + StringTable.GetString(-933971908));
        }

        double density = raster.blzo();

        {
            ScaleFactor factor = new ScaleFactor(Math
                .Round(resolution.HorizontalResolution / density, 6), Math
                .Round(resolution.VerticalResolution / density, 6));
            return factor;
        }
    }

    /// <summary>
    /// With the mask, both indexes and a TiledLayer source are required, and the vector block at
    /// brut is replaced. Without the mask, the merged layer replaces the raster block at bruu, any
    /// vector block is removed, and the merged layer becomes the only source.
    /// </summary>
    void MergeLayerSource(bool keepMask, LayerTransfer transfer)
    {
        if (keepMask)
        {
            if (bruu < 0 || brut < 0 || !(brus is TiledLayer))
            {
                throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(StringTable.GetString(-933766183));
            }

            GetResourceBlocks()[brut] = transfer.aveg();
        }
        else
        {
            var layer = transfer.avei();
            GetResourceBlocks()[bruu] = layer;
            if (brut >= 0)
            {
                RemoveBlock(GetResourceBlocks()[brut]);
            }

            brus = layer;

            brut = -1;
        }
    }

    /// <summary>
    /// With the mask, a tiled layer is appended and the vector stays active. Without the mask, the
    /// merged layer replaces the vector block in place, and its index moves from brut to bruu.
    /// </summary>
    void MergeVectorSource(bool keepMask, LayerTransfer transfer)
    {
        if (keepMask)
        {
            TiledLayer tiled = transfer.aveh();

            AddBlock(tiled);
        }
        else
        {
            var layer = transfer.avei();
            GetResourceBlocks()[brut] = layer;

            brus = layer;

            bruu = brut;

            brut = -1;
        }
    }

    byte[] ReadImageBytes()
    {
        Guid key = brus.__n04e8fc4d3f1e11452268f1c9();
        byte[] data = brur.cxqt(key);
        return data;
    }

    /// <summary>
    /// Null data is refused before any storage write.
    /// </summary>
    void WriteImageBytes(byte[] data)
    {
        bool isNull = data == null;

        if (isNull)
        {
            throw new ArgumentNullException(StringTable.GetString(-933766621), StringTable.GetString(-933766604));
        }

        Guid key = brus.__n04e8fc4d3f1e11452268f1c9();
        brur.cxqu(key, data);
    }

    DocumentStorage GetDocumentStorage()
    {
        PsdImage4 owner = acjj() as PsdImage4;
        DocumentStorage storage = owner == null ? null : owner.GetCacheSession();

        return storage;
    }

    /// <summary>
    /// The out parameters write straight into the fields: brut receives the vector index and bruu
    /// the raster index.
    /// </summary>
    void ResolveSources()
    {
        brus = ResolveActiveSource(GetResourceBlocks(), out brut, out bruu);
    }
}
