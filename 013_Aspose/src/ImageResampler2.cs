/*
 * Resizes images in two ways. RenderImage streams the source through a ScaledResampler created for
 * the requested interpolation, which writes into the InnerRenderer obtained from RenderSession,
 * and afterwards builds tiles when the options carry a nonzero compression. Resample works on
 * in-memory ColorMap2 arrays stored row by row, so pixel (x, y) sits at x + y * width. It
 * dispatches to anchored copying, Lanczos filtering with a radius of three lobes, or
 * nearest-neighbour sampling.
 */
using System;

/// <summary>
/// Image resizer, based on Lanczos3 resampling algorithm.
/// </summary>
internal static class ImageResampler2
{
  /// <summary>
  /// Resamples the given image to the requested size.
  /// </summary>
  /// <param name="image">Source image.</param>
  /// <param name="origWidth">Target width, in pixels.</param>
  /// <param name="origHeight">Target height, in pixels.</param>
  /// <param name="options"><see cref="RenderOptions"/> instance.</param>
  public static void RenderImage(PixelBuffer3 image, int origWidth, int origHeight, RenderOptions options)
  {
    RenderTracer.d(image, 3);
    RenderTracer.d(image, (PolicyKind)2);

    // The renderer is disposed when this block ends, so the tile building at the end runs only
    // after it is released.
    using (InnerRenderer bitmap = RenderSession.d(image, origWidth, origHeight))
    {
      ScaledResampler oldDitherer = null;
      IIndexWriter tempPixelStream = null;

      InterpolationMode2 resizeType = options.GetInterpolation();
      // With None, no resampler is created; only the tracing calls and the optional tile step run.
      if (resizeType != InterpolationMode2.None)
      {
        // Above 32, the image is first copied through BufferBuilder and fed to the resampler as
        // rows through a TiledRowSink. Otherwise the resampler writes to the bitmap as an
        // IIndexWriter and reads the source directly through a DirectRowSink.
        if (image.GetColorMapValue() > 32)
        {
          PixelBuffer2 resizedBitmap = (PixelBuffer2)new BufferBuilder(image.Bounds(), image.ReadInt(), image.GetColorProfile(), image.GetBufferPool()).f2iFd(image);
          oldDitherer = ScaledResampler.Create(resizeType, image.Bounds(), image.ReadInt(), origWidth, origHeight, image.GetColorMapValue(), (IRowWriter)bitmap, image.GetBufferPool());
          tempPixelStream = new TiledRowSink(resizedBitmap, (IRowWriter)oldDitherer);
        }
        else
        {
          oldDitherer = ScaledResampler.Create(resizeType, image.Bounds(), image.ReadInt(), origWidth, origHeight, image.GetColorMapValue(), (IIndexWriter)bitmap, image.GetBufferPool());
          tempPixelStream = new DirectRowSink(image, oldDitherer);
        }

        // Only resamplers derived from LutTransformBase take the lookup table from the options;
        // others ignore it.
        if (oldDitherer is LutTransformBase qDitherer)
        {
          qDitherer.SetLookupTable(options);
        }

        RenderTracer.d(image, (PolicyKind)4);
        // Disposing the resampler here happens after the rows have been pushed through
        // tempPixelStream.
        using (oldDitherer)
        {
          RenderContext columnLineUpdater = RenderContext.d();
          columnLineUpdater.d(image, columnLineUpdater.GetHashCode() ^ image.GetHashCode());

          // Writing processed pixels to the stream
          columnLineUpdater.d(image, image.Bounds(), tempPixelStream);
        }
      }

      RenderTracer.d(image, (PolicyKind)5);
    }

    if (options.GetCompression() != 0)
    {
      TileBuilder.BuildTilesWithCache(image, options.GetLevel(), options.GetCompression(), options.GetDither());
    }
  }

  /// <summary>
  /// Resamples the given image to the requested size.
  /// </summary>
  /// <param name="image">Source image.</param>
  /// <param name="origWidth">Target width, in pixels.</param>
  /// <param name="origHeight">Target height, in pixels.</param>
  /// <param name="resizeType">Resize type value.</param>
  public static void RenderImageWithMode(PixelBuffer3 image, int origWidth, int origHeight, InterpolationMode2 resizeType)
  {
    ImageResampler2.RenderImage(image, origWidth, origHeight, new RenderOptions(resizeType, 0, 0, 0, 0));
  }

  /// <summary>
  /// Anchored modes crop or pad without scaling. None returns an array of default ColorMap2 values
  /// of the new size without reading pixels. Any other mode throws.
  /// </summary>
  public static ColorMap2[] Resample(ColorMap2[] pixels, int oldWidth, int oldHeight, int newWidth, int newHeight, InterpolationMode2 resizeType)
  {
    switch (resizeType)
    {
      case InterpolationMode2.LeftTopToLeftTop:
      case InterpolationMode2.RightTopToRightTop:
      case InterpolationMode2.RightBottomToRightBottom:
      case InterpolationMode2.LeftBottomToLeftBottom:
      case InterpolationMode2.CenterToCenter:
          return CopyAnchored(pixels, oldWidth, oldHeight, newWidth, newHeight, resizeType);

      case InterpolationMode2.LanczosResample:
          return ResampleLanczos(pixels, oldWidth, oldHeight, newWidth, newHeight);

      case InterpolationMode2.NearestNeighbourResample:
          return ResampleNearest(pixels, oldWidth, oldHeight, newWidth, newHeight);
      case InterpolationMode2.None:
          return new ColorMap2[(int)newWidth * newHeight];
      default:
          throw new ArgumentOutOfRangeException("resizeType", "Invalid resize type specified.");
    }
  }

  private static ColorMap2[] CopyAnchored(ColorMap2[] pixels, int oldWidth, int oldHeight, int newWidth, int newHeight, InterpolationMode2 resizeType)
  {
    // Only the overlap of both sizes is copied. For example, CenterToCenter from width 5 to 3
    // gives widthToCopy 3, oldXOffset 1 and newXOffset 0, so source columns 1 to 3 are kept. From
    // width 3 to 6 it gives newXOffset (6 - 3) / 2 = 1, so the leftover column falls on the right.
    int widthToCopy = Math.Min(oldWidth, newWidth);
    int heightToCopy = Math.Min(oldHeight, newHeight);

    int oldXOffset;
    int oldYOffset;
    int newXOffset;
    int newYOffset;
    switch (resizeType)
    {
      case InterpolationMode2.LeftTopToLeftTop:
        oldXOffset = 0;
        oldYOffset = 0;
        newXOffset = 0;
        newYOffset = 0;
        break;
      case InterpolationMode2.RightTopToRightTop:
        oldXOffset = oldWidth - widthToCopy;
        oldYOffset = 0;
        newXOffset = newWidth - widthToCopy;
        newYOffset = 0;
        break;
      case InterpolationMode2.RightBottomToRightBottom:
        oldXOffset = oldWidth - widthToCopy;
        oldYOffset = oldHeight - heightToCopy;
        newXOffset = newWidth - widthToCopy;
        newYOffset = newHeight - heightToCopy;
        break;
      case InterpolationMode2.LeftBottomToLeftBottom:
        oldXOffset = 0;
        oldYOffset = oldHeight - heightToCopy;
        newXOffset = 0;
        newYOffset = newHeight - heightToCopy;
        break;
      case InterpolationMode2.CenterToCenter:
        oldXOffset = (oldWidth - widthToCopy) / 2;
        oldYOffset = (oldHeight - heightToCopy) / 2;
        newXOffset = (newWidth - widthToCopy) / 2;
        newYOffset = (newHeight - heightToCopy) / 2;
        break;
      default:
        throw new ArgumentOutOfRangeException("resizeType", "Invalid resize type specified.");
    }

    // Target pixels outside the copied block keep the default ColorMap2 value.
    var result = new ColorMap2[newWidth * newHeight];
    for (int y = 0; y < heightToCopy; y++)
    {
      for (int x = 0; x < widthToCopy; x++)
      {
        result[(x + newXOffset) + ((y + newYOffset) * newWidth)] = pixels[x + oldXOffset + ((y + oldYOffset) * oldWidth)];
      }
    }

    return result;
  }

  private static ColorMap2[] ResampleLanczos(ColorMap2[] pixels, int origWidth, int origHeight, int newWidth, int newHeight)
  {
    if (pixels == null)
    {
      throw new ArgumentNullException("pixels");
    }

    // The array must hold exactly origWidth * origHeight pixels, because pixels are addressed as
    // oldX + oldY * origWidth.
    if (pixels.Length != (int)origWidth * origHeight)
    {
      throw new ArgumentOutOfRangeException("pixels", "Source image data must be consistent with image size.");
    }

    // For 100 to 50 pixels, xResampleCoeff is 0.5 and xScaleCoeff is 2, the number of source
    // pixels per target pixel.
    double xResampleCoeff = (double)newWidth / origWidth;
    double yResampleCoeff = (double)newHeight / origHeight;

    double xScaleCoeff = 1 / xResampleCoeff;
    double yScaleCoeff = 1 / yResampleCoeff;

    // When shrinking, the kernel is stretched by the scale factor so that it also
    // filters out detail.
    double xSupport = Math.Max(1d, xScaleCoeff);
    double ySupport = Math.Max(1d, yScaleCoeff);
    // With xScaleCoeff 2, the support is 2 and the radius is ceil(6) = 6, so 13 source columns
    // feed each target pixel. When enlarging, the support stays 1 and the radius is 3.
    int xRadius = (int)Math.Ceiling(3 * xSupport);
    int yRadius = (int)Math.Ceiling(3 * ySupport);

    var newImageRedValue = new double[newHeight, newWidth];
    var newImageGreenValue = new double[newHeight, newWidth];
    var newImageBlueValue = new double[newHeight, newWidth];
    var newImageAlphaValue = new double[newHeight, newWidth];

    var sumWeights = new double[newHeight, newWidth];

    // Calculating new color values for each pixel
    for (int x = 0; x < newWidth; x++)
    {
      for (int y = 0; y < newHeight; y++)
      {
        // Coordinates of new pixel in the old image
        double sourceX = xScaleCoeff * (x + 0.5);
        // Maps target pixel centres to source coordinates. With a scale of 2, target x = 0 lands
        // on source 1.0, between source pixels 0 and 1.
        double sourceY = yScaleCoeff * (y + 0.5);
        int oldXCenter = (int)sourceX;
        int oldYCenter = (int)sourceY;

        for (int i = -xRadius; i <= xRadius; i++)
        {
          int oldX = oldXCenter + i;
          // The horizontal weight depends only on i, so it is computed once and multiplied by each
          // vertical weight, making the kernel separable.
          double valueX = LanczosKernel((oldX + 0.5 - sourceX) / xSupport);
          for (int j = -yRadius; j <= yRadius; j++)
          {
            int oldY = oldYCenter + j;

            // Taps outside the source are skipped, so at the edges the weights sum to less. The
            // division by sumWeights below restores the scale.
            if (oldX < 0 || oldX >= origWidth || oldY < 0 || oldY >= origHeight)
            {
              continue;
            }

            double value = valueX * LanczosKernel((oldY + 0.5 - sourceY) / ySupport);

            sumWeights[y, x] += value;

            // ToArgb packs alpha in the top byte, then red, green and blue, and each is taken by
            // shifting and truncating to a byte.
            int argb = pixels[oldX + (oldY * origWidth)].ToArgb();
            var alpha = (byte)(argb >> 24);
            var red = (byte)(argb >> 16);
            var green = (byte)(argb >> 8);
            var blue = (byte)argb;

            newImageRedValue[y, x] += value * red;
            newImageGreenValue[y, x] += value * green;
            newImageBlueValue[y, x] += value * blue;
            newImageAlphaValue[y, x] += value * alpha;
          }
        }
      }
    }

    // Normalizing and saving calculated image
    var newImage = new ColorMap2[newHeight * newWidth];
    for (int x = 0; x < newWidth; x++)
    {
      for (int y = 0; y < newHeight; y++)
      {
        // Dividing by the total weight normalises the sum, and adding 0.5 before truncation rounds
        // non-negative values to the nearest integer.
        int red = (int)(newImageRedValue[y, x] / sumWeights[y, x] + 0.5d);
        int green = (int)(newImageGreenValue[y, x] / sumWeights[y, x] + 0.5d);
        int blue = (int)(newImageBlueValue[y, x] / sumWeights[y, x] + 0.5d);
        int alpha = (int)(newImageAlphaValue[y, x] / sumWeights[y, x] + 0.5d);

        // Lanczos weights have negative lobes, so sums can overshoot on either side of 0 to 255;
        // each channel is clamped.
        if (alpha > 255)
        {
          alpha = 255;
        }

        if (alpha < 0)
        {
          alpha = 0;
        }

        if (red > 255)
        {
          red = 255;
        }

        if (green > 255)
        {
          green = 255;
        }

        if (blue > 255)
        {
          blue = 255;
        }

        if (red < 0)
        {
          red = 0;
        }

        if (green < 0)
        {
          green = 0;
        }

        if (blue < 0)
        {
          blue = 0;
        }

        newImage[x + (y * newWidth)] = ColorMap2.FromArgb(alpha, red, green, blue);
      }
    }

    return newImage;
  }

  /// <summary>
  /// Computes 3 sin(pi x) sin(pi x / 3) / (pi x)^2 for |x| &lt; 3 and returns zero elsewhere. The
  /// case x = 0 returns 1 directly to avoid 0 / 0. For example, x = 0.5 gives 3 * 1 * 0.5 / 2.467,
  /// about 0.608, and x = 1 gives 0 because sin(pi) is 0.
  /// </summary>
  private static double LanczosKernel(double x)
  {
    if (x == 0)
    {
      return 1;
    }

    if (x <= -3 || x >= 3)
    {
      return 0;
    }

    double px = Math.PI * x;
    return 3 * Math.Sin(px) * Math.Sin(px / 3d) / (px * px);
  }

  /// <summary>
  /// Each target pixel copies the source pixel that contains its mapped centre. For 4 to 2 pixels
  /// the scale is 2, so target 0 takes source 1 and target 1 takes source 3.
  /// </summary>
  private static ColorMap2[] ResampleNearest(ColorMap2[] pixels, int origWidth, int origHeight, int newWidth, int newHeight)
  {
    if (pixels == null)
    {
      throw new ArgumentNullException("pixels");
    }

    if (pixels.Length != (int)origWidth * origHeight)
    {
      throw new ArgumentOutOfRangeException("pixels", "Source image data must be consistent with image size.");
    }

    double xResampleCoeff = (double)newWidth / origWidth;
    double yResampleCoeff = (double)newHeight / origHeight;

    double xScaleCoeff = 1 / xResampleCoeff;
    double yScaleCoeff = 1 / yResampleCoeff;

    var newImage = new ColorMap2[newWidth * newHeight];

    // Calculating new color values for each pixel
    for (int x = 0; x < newWidth; x++)
    {
      for (int y = 0; y < newHeight; y++)
      {
        // Coordinates of new pixel in the old image
        int oldXCenter = (int)(xScaleCoeff * (x + 0.5));
        int oldYCenter = (int)(yScaleCoeff * (y + 0.5));

        newImage[x + (y * newWidth)] = pixels[oldXCenter + (oldYCenter * origWidth)];
      }
    }

    return newImage;
  }
}
