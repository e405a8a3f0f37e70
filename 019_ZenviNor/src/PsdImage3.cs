/*
 * Holds an image as an ordered list of layers, which can be read from a stream or file, copied
 * from a raster image, or created blank at a given size. The constructors chain to the private
 * header constructor, which creates the list and header, and each path then fills the layers and
 * calls InitializeFirstLayer, which requires a layer at index 0 and records it as the first layer.
 * Adding, inserting and removing keep each layer's owner pointing at this image, and clearing sets
 * those owners back to null. Saving builds a header from the stored header fields, the canvas size
 * and the layer count, then encodes each non-null layer as a record. The drawing and transform
 * overrides near the end defer to the base class.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Layered image that keeps its frames as layers.
/// </summary>
internal sealed partial class PsdImage3 : ImageBase2, IImageContainer, IImageContainer2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImage3" /> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public PsdImage3(Stream stream)
        : this(stream, (LoadOptions)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImage3" /> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="loadOptions">The load options.</param>
    public PsdImage3(Stream stream, LoadOptions loadOptions)
        : this(new PsdHeader(), loadOptions)
    {
        // Layers must be read before InitializeFirstLayer, which reads index 0. A stream that
        // yields no record makes the list indexer throw there.
        this.ReadLayers(stream, loadOptions);
        this.InitializeFirstLayer();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImage3" /> class.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    public PsdImage3(string fileName)
        : this(fileName, (LoadOptions)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImage3" /> class.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="loadOptions">The load options.</param>
    public PsdImage3(string fileName, LoadOptions loadOptions)
        : this(new PsdHeader(), loadOptions)
    {
        // ReadLayers calls CacheData on every layer before this stream is closed.
        // InitializeFirstLayer then runs after the file is released.
        using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        {
            this.ReadLayers(stream, loadOptions);
        }

        this.InitializeFirstLayer();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImage3" /> class.
    /// </summary>
    /// <param name="image">The source image.</param>
    public PsdImage3(RasterImage image)
        : this(image, (LoadOptions)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImage3" /> class.
    /// </summary>
    /// <param name="image">The source image.</param>
    /// <param name="loadOptions">The load options.</param>
    public PsdImage3(RasterImage image, LoadOptions loadOptions)
        : this(new PsdHeader(), loadOptions)
    {
        // For another instance of this class, only its layers that are ImageBase3 are copied, each
        // wrapped in a new PsdLayer, and other layers are skipped. If none qualify,
        // InitializeFirstLayer fails. Any other image becomes a single layer.
        var sourceImage = (object)image as PsdImage3;
        if (sourceImage != null)
        {
            foreach (LayerBase layer in sourceImage.GetLayers())
            {
                var rasterLayer = (object)layer as ImageBase3;
                if (rasterLayer != null)
                {
                    this.AddLayer(new PsdLayer((RasterImage)rasterLayer));
                }
            }
        }
        else
        {
            LayerBase layer = new PsdLayer(image);
            this.AddLayer(layer);
        }

        this.InitializeFirstLayer();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImage3" /> class.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="header">The header.</param>
    public PsdImage3(int width, int height, PsdHeader header)
        : this(width, height, header, (LoadOptions)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImage3" /> class.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="header">The header.</param>
    /// <param name="loadOptions">The load options.</param>
    public PsdImage3(int width, int height, PsdHeader header, LoadOptions loadOptions)
        : this(header, loadOptions)
    {
        // The new image has exactly one blank layer of the requested size.
        LayerBase layer = new PsdLayer(width, height);
        this.AddLayer(layer);
        this.InitializeFirstLayer();
    }

    internal PsdImage3(Stream stream, LoadOptions loadOptions, DecoderOptions decoderOptions)
        : this(new PsdHeader(), loadOptions)
    {
        // The decoder options are set before ReadLayers runs, so they are in place while the
        // records are read.
        this.SetDecoderOptions(decoderOptions, true);
        this.ReadLayers(stream, loadOptions);
        this.InitializeFirstLayer();
    }

    /// <summary>
    /// The color space and options are not used; the image gets a fresh header and one blank layer.
    /// </summary>
    private PsdImage3(int width, int height, ColorSpace colorSpace, ImageOptions options)
        : this(width, height, new PsdHeader())
    {
    }

    /// <summary>
    /// A null header is replaced with a new one, and load options are applied only when they are
    /// given.
    /// </summary>
    private PsdImage3(PsdHeader header, LoadOptions loadOptions)
    {
        this.layers = new List<PsdLayer>();
        this.SetHeader(header ?? new PsdHeader());
        if (loadOptions != null)
        {
            this.ApplyLoadOptions(loadOptions);
        }
    }

    public PsdHeader GetHeader()
    {
        return this.header;
    }

    private void SetHeader(PsdHeader value)
    {
        this.header = value;
    }

    /// <summary>
    /// The returned array is a copy, so changing it does not alter the layer list.
    /// </summary>
    public override ExportImage[] GetLayers()
    {
        ExportImage[] result = this.layers.ToArray();
        return result;
    }

    public override int GetLayerCount()
    {
        return this.layers.Count;
    }

    public override ExportImage GetFirstLayer()
    {
        return this.firstLayer;
    }

    public override ImageFormat GetFileFormat()
    {
        return ImageFormat.Webp;
    }

    public override bool GetBaseFlag()
    {
        return base.GetBaseFlag();
    }

    /// <summary>
    /// Thumbnails are not supported: the getter always returns null and the setter always throws.
    /// </summary>
    public override ImageThumbnail GetThumbnail()
    {
        return null;
    }

    public override void SetThumbnail(ImageThumbnail value)
    {
        throw new NotSupportedException(StringTable.GetString(-933787526));
    }

    public void AddRasterLayer(RasterImage image)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933787610));
        }

        this.AddLayer(new PsdLayer(image));
    }

    /// <summary>
    /// After the null check, a layer that is not a PsdLayer is ignored without error. A PsdLayer is
    /// appended at the end and becomes owned by this image.
    /// </summary>
    public void AddLayer(LayerBase layer)
    {
        this.VerifyNotDisposed();
        if (layer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933787589));
        }

        var psdLayer = (object)layer as PsdLayer;
        if (psdLayer != null)
        {
            this.layers.Add(psdLayer);
            psdLayer.SetOwner(this);
        }
    }

    /// <summary>
    /// Owners are detached before the list is emptied, and the first layer becomes null. Only the
    /// constructors set the first layer again.
    /// </summary>
    public void ClearLayers()
    {
        this.VerifyNotDisposed();
        foreach (PsdLayer layer in this.layers)
        {
            if (layer != null)
            {
                layer.SetOwner(null);
            }
        }

        this.layers.Clear();
        this.firstLayer = null;
    }

    public void InsertLayer(int index, LayerBase layer)
    {
        this.VerifyNotDisposed();
        if (layer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933787636));
        }

        var psdLayer = (object)layer as PsdLayer;
        // A layer owned by a different image is rejected, while an unowned layer or one already
        // owned here is accepted.
        if (psdLayer != null && psdLayer.GetOwner() != null && (object)psdLayer.GetOwner() != this)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(-933787647), StringTable.GetString(-933798567));
        }

        this.layers.Insert(index, psdLayer);
        if (psdLayer != null)
        {
            psdLayer.SetOwner(this);
        }
    }

    public void RemoveLayer(LayerBase layer)
    {
        this.VerifyNotDisposed();
        if (layer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933787622));
        }

        var psdLayer = (object)layer as PsdLayer;
        // Only a layer owned by this image may be removed. A layer that is not in the list leaves
        // the list unchanged, but its owner is still set to null.
        if (psdLayer != null && (object)psdLayer.GetOwner() != this)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(-933787409), StringTable.GetString(-933798804));
        }

        this.layers.Remove(psdLayer);
        if (psdLayer != null)
        {
            psdLayer.SetOwner(null);
        }
    }

    /// <summary>
    /// Creates a new image with a single empty layer.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="colorSpace">The color space.</param>
    /// <param name="options">The image options.</param>
    /// <returns>
    ///     Returns the new instance.
    /// </returns>
    internal static PsdImage3 Create(int width, int height, ColorSpace colorSpace, ImageOptions options)
    {
        // The image is built through the private constructor, so the color space and options have
        // no effect on the result.
        var newImage = new PsdImage3(width, height, colorSpace, options);
        return newImage;
    }

    protected override bool IsCompatibleWith(ExportImage.LayerInfo layerInfo)
    {
        return true;
    }

    protected override void SaveData(Stream stream)
    {
        var headerWriter = new PsdHeaderWriter();
        headerWriter.SetVersion(this.GetHeader().GetVersion());
        headerWriter.SetCanvasWidth(this.GetImageWidth());
        headerWriter.SetCanvasHeight(this.GetImageHeight());
        // More than one layer marks the output as animated. For example, three layers with a
        // metadata size of 0 make the header animated, give it extended flags, and write the
        // background color and loop count. A single layer with no metadata writes neither the
        // extended flags nor these two fields.
        headerWriter.SetAnimated(this.GetLayers().Length > 1);
        headerWriter.SetCompression(this.GetHeader().GetCompression());
        headerWriter.SetMetadataSize(this.GetHeader().GetMetadataSize());
        headerWriter.SetExtraSize(this.GetHeader().GetExtraSize());
        headerWriter.SetHasMetadata(this.GetHeader().GetMetadataSize() > 0);

        if (headerWriter.HasMetadata() || headerWriter.IsAnimated())
        {
            headerWriter.SetHeaderFlags(HeaderFlags.Extended);
        }

        if (headerWriter.IsAnimated())
        {
            headerWriter.SetBackgroundColor((int)this.GetHeader().GetBackgroundColor());
            headerWriter.SetLoopCount((short)this.GetHeader().GetLoopCount());
        }

        var writer = new PsdWriter(stream, headerWriter, this.GetSaveOptions());
        writer.WriteHeader();
        foreach (PsdLayer layer in this.layers)
        {
            if (layer == null)
            {
                continue;
            }

            // Each layer is encoded into its own record, which is disposed once written. WriteEnd
            // follows the last layer, and null entries in the list are skipped.
            using (var record = new LayerRecord2(this.GetSaveOptions()))
            {
                record.Encode((RasterImage)layer, false);
                writer.WriteLayer(record);
            }
        }

        writer.WriteEnd();
    }

    protected override void ReleaseManagedResources()
    {
        base.ReleaseManagedResources();
        this.layers.Clear();
    }

    protected override void ResizeCanvas(int width, int height)
    {
    }

    private void InitializeFirstLayer()
    {
        // A null entry at index 0 throws here. An empty list makes the indexer throw before this
        // check can run.
        if (this.layers[0] == null)
        {
            throw new NullReferenceException(StringTable.GetString(-933787424));
        }

        this.firstLayer = this.layers[0];
        this.ApplyLayerUpdate(new LayerUpdate(this.firstLayer));
    }

    /// <summary>
    /// The header writer serves as a sink that the record reader fills while it is enumerated. Its
    /// values are copied into the stored header only after every record has been consumed. Each
    /// record becomes a layer that is added and owned, gets the load options when they are given,
    /// and has its data cached.
    /// </summary>
    private void ReadLayers(Stream stream, LoadOptions loadOptions)
    {
        var headerReader = new PsdHeaderWriter();
        foreach (LayerRecord2 record in new LayerRecordReader(stream, this, headerReader, loadOptions))
        {
            var layer = new PsdLayer(record);
            this.AddLayer(layer);
            if (loadOptions != null)
            {
                layer.ApplyLoadOptions(loadOptions);
            }

            layer.CacheData();
        }

        // The background color is cast to uint and the loop count to ushort, matching the types
        // the stored header takes.
        this.GetHeader().SetBackgroundColor((uint)headerReader.GetBackgroundColor());
        this.GetHeader().SetLoopCount((ushort)headerReader.GetLoopCount());
        this.GetHeader().SetVersion(headerReader.GetVersion());
        this.GetHeader().SetCompression(headerReader.GetCompression());
        this.GetHeader().SetMetadataSize(headerReader.GetMetadataSize());
        this.GetHeader().SetExtraSize(headerReader.GetExtraSize());
        ExportImage.UpdateMaximum(ref Maximum, stream);
    }

    /// <summary>
    /// This override and those after it pass their arguments unchanged to the base class.
    /// </summary>
    public override void SetStrokeStyle(float width, bool enabled, ZenviNor.Color color)
    {
        base.SetStrokeStyle(width, enabled, color);
    }

    public override void ApplyPixelOperation(int x, int y, InterpolationMode2 mode)
    {
        base.ApplyPixelOperation(x, y, mode);
    }

    public override void SetPenMode(int value, InterpolationMode2 mode)
    {
        base.SetPenMode(value, mode);
    }

    public override void SetPenBrush(int value, InterpolationMode2 mode)
    {
        base.SetPenBrush(value, mode);
    }

    public override void RotateFlip(ZenviNor.RotateFlipType rotateFlipType)
    {
        base.RotateFlip(rotateFlipType);
    }

    public override void DrawImageWithPalette(ArgbPixelData pixels, int index, ZenviNor.IColorPalette palette)
    {
        base.DrawImageWithPalette(pixels, index, palette);
    }

    public override void ClipToRectangle(ZenviNor.Rectangle rectangle)
    {
        base.ClipToRectangle(rectangle);
    }

    public override void ClipToBounds(int x, int y, int width, int height)
    {
        base.ClipToBounds(x, y, width, height);
    }

    public override void SetAlphaValue(byte value)
    {
        base.SetAlphaValue(value);
    }

    public override void ResetState()
    {
        base.ResetState();
    }

    public override void ApplyScaleFactor(double factor, int mode)
    {
        base.ApplyScaleFactor(factor, mode);
    }

    public override void EndDrawing()
    {
        base.EndDrawing();
    }

    public override void Rotate(float angle)
    {
        base.Rotate(angle);
    }

    public override void Rotate(float angle, float centerX, float centerY)
    {
        base.Rotate(angle, centerX, centerY);
    }

    public override void SetAntialiasMode(int mode)
    {
        base.SetAntialiasMode(mode);
    }

    public override void SetOpacity(float opacity)
    {
        base.SetOpacity(opacity);
    }

    public override void FillRectangle(ZenviNor.Rectangle rectangle, FillStyle fillStyle)
    {
        base.FillRectangle(rectangle, fillStyle);
    }

    public override void ApplyBrushOperation(int x, int y, BrushStyle brushStyle)
    {
        base.ApplyBrushOperation(x, y, brushStyle);
    }
}
