/*
 * Draws one frame of a DicomImage through a region filler, choosing a pixel loader from the
 * frame's color mode and bit depth. The constructor keeps the image only through a
 * TypedWeakReference and calls InitializeFormat, which hands the stream, index and appearance to
 * the pixel storage and records the format values. Draw then picks the loader and renders while
 * holding the data stream's lock. Disposal passes the frame index to the pixel storage's dgea.
 * GetRegion and Render always throw NotImplementedException.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class RasterTileRenderer : DisposableObject, IBoundsHandler, IRegionRenderer
{
    /// <summary>
    /// Frame number given to the loader in Draw and to dgea on release.
    /// </summary>
    private int frameIndex;
    /// <summary>
    /// Together with bitDepth, this picks the loader in Draw. Only modes 1 and 3 are handled.
    /// </summary>
    private int colorMode;
    private int bitDepth;

    public RasterTileRenderer(DicomImage image, int index, EntityAppearance appearance)
    {
        this.imageReference = new TypedWeakReference<DicomImage>(image);
        frameIndex = index;
        this.InitializeFormat(index, appearance);
    }


    public RenderOptions6 GetRegion()
    {
        throw new NotImplementedException(ResourceStrings2.GetString(-923660503));
    }

    public bool GetIsEmpty()
    {
        return false;
    }

    public void Render(Rectangle bounds, RenderOptions6 options, IRenderOptions2 renderOptions)
    {
        throw new NotImplementedException(ResourceStrings2.GetString(-923660519));
    }

    public void Draw(Rectangle bounds, IRegionFiller filler)
    {
        DicomImage image = imageReference.Get();
        image.PixelStorage().__n785da1dc9159cfb0801424fa(image.GetMemoryStrategy());
        ImageLoaderBase2 loader = null;
        // Mode 1 with depth 8 or 16, and mode 3 with depth 8, have loaders. Any other pair leaves
        // loader null and raises FrameworkException.
        switch (colorMode)
        {
            case 1:
                if (bitDepth == 8)
                {
                    loader = new IndexedImageLoader(image.DataStreamContainer.Stream, image.FrameIndexCounter(), image.PixelStorage());
                }
                else if (bitDepth == 16)
                {
                    loader = new RawImageReader(image.DataStreamContainer.Stream, image.FrameIndexCounter(), image.PixelStorage());
                }
                break;
            case 3:
                if (bitDepth == 8)
                {
                    loader = new YuvImageDecoder(image.DataStreamContainer.Stream, image.FrameIndexCounter(), image.PixelStorage());
                }
                break;
        }
        if (loader == null)
        {
            throw new FrameworkException(ResourceStrings2.GetString(-923664177));
        }
        // Rendering holds the stream container's SyncRoot, so renderers sharing one image read its
        // stream one at a time.
        lock (image.DataStreamContainer.SyncRoot)
        {
            loader.Render(image, bounds, this.frameIndex, filler);
        }
    }

    protected override void ReleaseManagedResources()
    {
        DicomImage image = imageReference.Get();
        // Skipped when the image is unavailable or has no pixel storage, so disposal still reaches
        // the base release.
        if (image != null && image.PixelStorage() != null)
        {
            image.PixelStorage().dgea(this.frameIndex);
        }

        base.ReleaseManagedResources();
    }

    private void InitializeFormat(int index, EntityAppearance appearance)
    {
        DicomImage image = imageReference.Get();
        image.PixelStorage().__n12dd9bb95f65f9d2514085e8(image.DataStreamContainer.Stream, index, appearance);
        StringHasher2.ComputeHash(typeof(DicomImage).FullName);
        // When this check is true, the values read are remapped. Mode 1 at depth 8 becomes mode 3
        // at depth 8, which Draw sends to YuvImageDecoder. Mode 1 at depth 16 becomes mode 1 at
        // depth 8. Mode 3 at depth 8 becomes mode 1 at depth 16. Other pairs keep their read
        // values.
        if (RasterCheck.IsInvalidPattern())
        {
            colorMode = image.FrameIndexCounter().dnom();
            bitDepth = image.FrameIndexCounter().dnoo();
            switch (image.FrameIndexCounter().dnom())
            {
                case 1:
                    switch (image.FrameIndexCounter().dnoo())
                    {
                        case 8:
                            colorMode = 3;
                            bitDepth = 8;
                            break;
                        case 16:
                            colorMode = 1;
                            bitDepth = 8;
                            break;
                    }

                    break;
                case 3:
                    if (image.FrameIndexCounter().dnoo() == 8)
                    {
                        colorMode = 1;
                        bitDepth = 16;
                    }

                    break;
            }
        }
        else
        {
            // Otherwise the values from dnom and dnoo are used unchanged.
            colorMode = image.FrameIndexCounter().dnom();
            bitDepth = image.FrameIndexCounter().dnoo();
        }
    }

    private readonly TypedWeakReference<DicomImage> imageReference;
}
