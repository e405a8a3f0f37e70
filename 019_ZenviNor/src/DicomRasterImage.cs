/*
 * Presents one frame of a DICOM image as a raster image whose size comes from the owning image's
 * frame information. The public constructor records the frame index before it creates the tile
 * renderer, which reads that index; Create builds a bare instance with neither. The memory
 * strategy is read from the owner when one exists and can only be set when there is none. Saving
 * is not supported.
 */
using System;
using System.IO;

/// <summary>
/// Represents a frame of a DICOM image.
/// </summary>
internal sealed partial class DicomRasterImage : CachedImage3
{
    public DicomRasterImage(DicomImage imageInformationModule, int frameIndex, EntityAppearance callbackSource)
        : this(imageInformationModule)
    {
        // Must come before InitializeRenderer, which passes GetChannelIndex() to the renderer.
        SetChannelIndex(frameIndex);
        InitializeRenderer(imageInformationModule, callbackSource);
    }

    private DicomRasterImage(DicomImage imageInfoData)
    {
        SetOwner(imageInfoData);
        frameInfo = imageInfoData.FrameIndexCounter();
        frameWidth = frameInfo.dnos();
        frameHeight = frameInfo.dnou();
    }

    /// <summary>
    /// Gets the index of the frame.
    /// </summary>
    /// <value>
    /// The index of the frame.
    /// </value>
    public int GetChannelIndex()
    {
        return frameIndex;
    }

    internal void SetChannelIndex(int value)
    {
        frameIndex = value;
    }

    /// <inheritdoc/>
    public override int GetDpiX() => frameWidth;

    /// <inheritdoc/>
    public override int GetDpiY() => frameHeight;

    /// <inheritdoc/>
    public override int Depth() => frameInfo.dnom() * frameInfo.dnoo();

    /// <inheritdoc/>
    public override ImageFormat5 __n2c018b80fd3d4adcca372099() => ImageFormat5.Dicom;

    /// <inheritdoc/>
    internal override CacheNode GetMemoryStrategy()
    {
        if (GetOwner() != null)
        {
            return GetOwner().GetMemoryStrategy();
        }

        return base.GetMemoryStrategy();
    }

    /// <summary>
    /// Leaves the frame index unset and attaches no data source.
    /// </summary>
    internal static DicomRasterImage Create(DicomImage imageInformationModule)
    {
        return new DicomRasterImage(imageInformationModule);
    }

    internal override void SetMemoryStrategy(CacheNode cPalette, bool autoPaletteGeneration)
    {
        if (GetOwner() != null)
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923691682));
        }

        base.SetMemoryStrategy(cPalette, autoPaletteGeneration);
    }

    protected override void NotifyResized(int bufferWidth, int bufferHeight)
    {
        frameWidth = bufferWidth;
        frameHeight = bufferHeight;
    }

    protected override void SaveData(Stream toPath)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-923691292));
    }

    protected override void DoAfterSave(Stream toPath)
    {
    }

    private void InitializeRenderer(DicomImage imageInformationModule, EntityAppearance callbackSource)
    {
        SetDataSource(new RasterTileRenderer(imageInformationModule, GetChannelIndex(), callbackSource));
    }
}
