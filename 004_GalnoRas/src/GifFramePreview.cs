using System.IO;
using SelneNo;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;

/// <summary>
/// GIF Preview.
/// </summary>
internal sealed class GifFramePreview : ImagePreviewWriter
{
    private readonly GifImage image;

    /// <summary>
    /// Image frames.
    /// </summary>
    private ReadOnlyList<GifFrameBlock> frames;

    /// <summary>
    /// Initializes a new instance of the <see cref="GifFramePreview"/> class.
    /// </summary>
    /// <param name="options">Preview options.</param>
    /// <param name="image">GIF image instance.</param>
    public GifFramePreview(PreviewOptions options, GifImage image)
        : base(options, image)
    {
        this.image = image;
    }

    /// <summary>
    /// Gets number of pages available for preview.
    /// </summary>
    protected override int GetPageCount()
    {
        return this.GetFrames().Count;
    }

    /// <summary>
    /// Gets image frames.
    /// </summary>
    /// <returns>
    /// List of <see cref="GifFrameBlock"/>.
    /// </returns>
    private ReadOnlyList<GifFrameBlock> GetFrames()
    {
        // Frames are collected once on first use; only frame blocks count, so the page count
        // ignores the other GIF blocks.
        return this.frames ?? (this.frames = CollectFrames(this.image.Blocks));
    }

    /// <summary>
    /// Generates preview for the specified page.
    /// </summary>
    /// <param name="pageNumber">1-based page number.</param>
    /// <param name="outputStream">Target stream.</param>
    protected override void __n0c09af9a175a4fb1efbe1fc0(int pageNumber, Stream outputStream)
    {
        // SelneNo.Cache settings are static, so the previous values are kept here and put
        // back after this page is rendered.
        var lastCacheType = SelneNo.Cache.CacheType;
        var lastCacheFolder = SelneNo.Cache.CacheFolder;
        var lastMaxDiskSpaceForCache = SelneNo.Cache.MaxDiskSpaceForCache;
        var lastMaxMemoryForCache = SelneNo.Cache.MaxMemoryForCache;
        SelneNo.Cache.CacheType = CacheType.Auto;
        SelneNo.Cache.CacheFolder = GetPreviewOptions().CacheFolder;
        SelneNo.Cache.MaxDiskSpaceForCache = GetPreviewOptions().MaxDiskSpaceForCache;
        SelneNo.Cache.MaxMemoryForCache = GetPreviewOptions().MaxMemoryForCache;

        try
        {
            using (var saveOptions = CreateImageOptions())
            {
                // The active frame is saved and restored so the image is left as it was, and saving
                // with the frame's bounds limits the output to that frame.
                var frame = this.image.ActiveFrame;
                try
                {
                    // pageNumber is 1-based, so page 1 maps to frames[0].
                    image.ActiveFrame = this.GetFrames()[pageNumber - 1];
                    image.Save(outputStream, saveOptions, image.ActiveFrame.Bounds);
                }
                finally
                {
                    image.ActiveFrame = frame;
                }

                ResizeStream(outputStream);
            }
        }
        finally
        {
            SelneNo.Cache.CacheType = lastCacheType;
            SelneNo.Cache.CacheFolder = lastCacheFolder;
            SelneNo.Cache.MaxDiskSpaceForCache = lastMaxDiskSpaceForCache;
            SelneNo.Cache.MaxMemoryForCache = lastMaxMemoryForCache;
        }
    }

    /// <summary>
    /// Gets list of image frames.
    /// </summary>
    private static ReadOnlyList<GifFrameBlock> CollectFrames(IGifBlock[] blocks)
    {
        // Frames keep the order of the blocks they came from.
        var frames = new ReadOnlyList<GifFrameBlock>();
        foreach (var block in blocks)
        {
            var frame = block as GifFrameBlock;
            if (frame != null)
            {
                frames.AddItem(frame);
            }
        }

        return frames;
    }
}
