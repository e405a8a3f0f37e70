/*
 * Builds a multi-level image pyramid from a four-channel image, a mask and a rectangle given to
 * SetInputs, which must be called before BuildPyramid. Each level stores the image tinted and
 * converted to Lab, the mask region, and an ElementChain built from the image bounds, the
 * rectangle and the mask. Between levels the image and mask are blurred and the rectangle is
 * halved. BuildPyramid replaces the image, mask and rectangle fields as it goes, so a second call
 * without SetInputs starts from the last reduced inputs.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Creates mipmap image sequence.
/// </summary>
internal sealed class PyramidBuilder
{
    private PixelBuffer5 image;
    private PixelBuffer5 mask;
    private SelneNo.Rectangle rectangle;

    private readonly double[] tintColor = new double[4];

    public PyramidBuilder()
    {
    }

    /// <summary>
    /// Initializes the specified image and mask.
    /// </summary>
    /// <param name="source">The image.</param>
    /// <param name="maskImage">The mask.</param>
    /// <param name="initialRect">The initial rectangle.</param>
    internal void SetInputs(PixelBuffer5 source, PixelBuffer5 maskImage, SelneNo.Rectangle initialRect)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312823550));
        }

        if (maskImage == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312823541));
        }

        if (source.GetChannels() != 4)
        {
            throw new Exception(StringDecoder.DecodeString(312823432));
        }

        if (maskImage.GetChannels() != 4)
        {
            throw new Exception(StringDecoder.DecodeString(312823432));
        }

        this.image = source;
        this.mask = maskImage;
        this.rectangle = initialRect;
    }

    /// <summary>
    /// Makes the specified number of levels.
    /// </summary>
    /// <param name="levels">The number of levels.</param>
    /// <param name="margin">The margin around the mask.</param>
    /// <returns>Mipmap image sequence.</returns>
    internal LookupTables8 BuildPyramid(byte levels, byte margin)
    {
        if (levels < 1)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312823441));
        }

        if (image == null)
        {
            throw new Exception(StringDecoder.DecodeString(312823460));
        }

        PixelRegion bounds, maskRegion;
        int width = image.GetWidth();
        int height = image.GetHeight();
        // Every level is validated before any work: each halving step needs even sizes and must
        // not reach 1. A 64×48 image therefore allows at most 5 levels, down to 4×3, and 6 levels
        // throw on the odd height 3.
        if (width == 1 || height == 1)
        {
            throw new Exception(StringDecoder.DecodeString(312823599));
        }

        for (int level = 1; level < levels; level++)
        {
            if (width % 2 > 0 || height % 2 > 0)
            {
                throw new Exception(StringDecoder.DecodeString(312823599));
            }

            width /= 2;
            height /= 2;
            if (width == 1 || height == 1)
            {
                throw new Exception(StringDecoder.DecodeString(312823599));
            }
        }

        bounds = PixelRegion.Create(0, 0, image.GetWidth(), image.GetHeight());
        if (mask.GetWidth() != image.GetWidth() || mask.GetHeight() != image.GetHeight())
        {
            // A mask of another size is replaced by one the size of the image: the overlapping
            // part is copied into a zero-filled buffer.
            mask = FitMaskToImage(mask, image);
        }

        maskRegion = ImageFilters2.CreateMask(mask);
        // Both an empty mask and a mask that covers the whole image are rejected.
        if (maskRegion.IsEmpty())
        {
            throw new Exception(StringDecoder.DecodeString(312823473));
        }

        if (bounds.Exclude(maskRegion).IsEmpty())
        {
            throw new Exception(StringDecoder.DecodeString(312823097));
        }

        List<PixelBuffer5> images = new List<PixelBuffer5>(levels);
        List<ElementChain> chains = new List<ElementChain>(levels);
        List<PixelRegion> regions = new List<PixelRegion>(levels);
        ChainBuilder builder = new ChainBuilder();
        for (byte level = 0; level < levels; level++)
        {
            PixelBuffer5 labImage = ColorSpaceConverter.ToLab(ImageFilters2.TintWithColor(image.Clone(), tintColor));
            images.Add(labImage);
            // Recomputed each level because the mask and image fields are replaced at the end of
            // every level.
            maskRegion = ImageFilters2.CreateMask(mask);
            bounds = PixelRegion.Create(0, 0, image.GetWidth(), image.GetHeight());
            PixelRegion outside = bounds.Exclude(maskRegion);
            PixelRegion right;
            // The last level uses the whole image as right region; earlier levels use the mask
            // grown by margin, clipped to the image.
            if (level == levels - 1)
            {
                right = bounds;
            }
            else
            {
                right = maskRegion.Inflate(margin).Intersect(bounds);
            }

            builder.Configure(bounds, bounds);
            PixelRegion rectRegion = new PixelRegion(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            // extra covers everything outside the rectangle plus the mask itself.
            PixelRegion extra = bounds.Exclude(rectRegion).Union(maskRegion);
            ElementChain chain = builder.AddExtra(extra).ReplaceRight(right, false).Build();
            chains.Add(chain);
            regions.Add(maskRegion);
            // The final level is not reduced, so after the loop the fields hold the smallest
            // level's inputs.
            if (level < levels - 1)
            {
                image = ImageFilters2.Blur(image, outside, true);
                mask = ImageFilters2.Blur(mask, false);
                // Integer division halves each value: (5, 7, 11, 9) becomes (2, 3, 5, 4).
                rectangle = new SelneNo.Rectangle(rectangle.X / 2, rectangle.Y / 2, rectangle.Width / 2, rectangle.Height / 2);
            }
        }

        // The three lists are parallel, with index 0 holding the full-size level.
        return new LookupTables8(images, regions, chains);
    }

    /// <summary>
    /// Gets the mask resized to canvas size.
    /// </summary>
    /// <param name="maskImage">The mask.</param>
    /// <param name="source">The image.</param>
    /// <returns>Mask.</returns>
    private static PixelBuffer5 FitMaskToImage(PixelBuffer5 maskImage, PixelBuffer5 source)
    {
        var canvas = PixelRegion.Create(0, 0, source.GetWidth(), source.GetHeight());
        var region = PixelRegion.Create(0, 0, maskImage.GetWidth(), maskImage.GetHeight()).Intersect(canvas);
        return ImageFilters2.CopyRegion(new PixelBuffer5(new double[source.GetWidth() * source.GetHeight() * 4], source.GetWidth(), source.GetHeight(), (byte)4), canvas, maskImage, region);
    }
}
