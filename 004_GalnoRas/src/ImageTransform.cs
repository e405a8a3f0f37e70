/*
 * Provides a base for image effects that share a random source and a string option map.
 * ApplyTransforms rewinds the input stream, loads and caches the image, and runs each transform in
 * array order on one Graphics object. It then returns a new PNG stream with alpha, positioned at
 * 0, which belongs to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Png;
using SelneNo.ImageOptions;

internal abstract class ImageTransform
{
    private Random random;
    private Dictionary<string, string> options;

    public ImageTransform(Dictionary<string, string> options) {
        this.SetRandom(new Random());
        this.SetOptions(options);
    }

    protected Random GetRandom() => this.random;

    private void SetRandom(Random value) => this.random = value;

    protected Dictionary<string, string> GetOptions() => this.options;

    private void SetOptions(Dictionary<string, string> value) => this.options = value;

    /// <summary>
    /// Returns +1 or -1, each with equal chance.
    /// </summary>
    public virtual float NextSign() => this.GetRandom().NextDouble() >= 0.5 ? 1f : -1f;

    /// <summary>
    /// The result falls between 0 and limit - 1 for a positive limit, because NextDouble is below
    /// 1; for example, limit 10 and a draw of 0.37 give 3.
    /// </summary>
    public virtual int RandomBelow(int limit) => (int) Math.Floor((double) limit * this.GetRandom().NextDouble());

    internal abstract void Apply(Image image, Graphics graphics);

    internal static Stream ApplyTransforms(Stream stream, ImageTransform[] transforms) {
        using (Image image = ImageTransform.LoadImage(stream)) {
            // Caching the pixel data first means every transform works on image data that has
            // already been loaded.
            if (!image.IsCached)
                image.CacheData();
            Graphics graphics = new Graphics(image);
            try {
                foreach (ImageTransform transform in transforms)
                    transform.Apply(image, graphics);
                stream.Flush();
                return ImageTransform.SaveAsPng(image);
            } finally {
                ((object) graphics as IDisposable)?.Dispose();
            }
        }
    }

    private static Image LoadImage(Stream stream) {
        // The stream is rewound because a caller may pass one that has already been read or
        // written.
        stream.Seek(0L, SeekOrigin.Begin);
        return ImageLoader10.LoadImageFromStream(stream);
    }

    private static Stream SaveAsPng(Image image) {
        PngOptions pngOptions = new PngOptions();
        pngOptions.ColorType = PngColorType.TruecolorWithAlpha;
        Stream stream = (Stream) new MemoryStream();
        image.Save(stream, (ImageOptionsBase) pngOptions);
        // The output is rewound so the caller can read it from the start without seeking.
        stream.Seek(0L, SeekOrigin.Begin);
        return stream;
    }
}
