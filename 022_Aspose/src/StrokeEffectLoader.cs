/*
 * Builds an alpha mask for a stroke outside or inside the opaque parts of an ARGB image. The
 * constructor picks a per-pixel test for the stroke position and precomputes a round kernel from
 * the stroke size. Process then scans the image; each test stamps the kernel into the mask around
 * its pixel and reports whether the pixel has any alpha. The bounding box of those pixels, widened
 * by the kernel radius, becomes the output bounds.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using System;

internal sealed class StrokeEffectLoader : IPartialArgb32PixelLoader
{
  private readonly StrokeEffectLoader.PixelPredicate predicate;
  private readonly double size;
  private readonly double offset;
  private readonly StrokePosition position;
  private int[][] kernel;
  private byte[] alphaMask;
  private Rectangle inputBounds;
  private Rectangle outputBounds;

  public StrokeEffectLoader(double dpi, StrokePosition position)
  {
    this.size = dpi;
    this.position = position;
    this.offset = 0.0;
    StrokePosition strokePosition = position;
    switch (strokePosition)
    {
      case StrokePosition.Inside:
        this.predicate = new StrokeEffectLoader.PixelPredicate(this.MarkInside);
        break;
      case StrokePosition.Center:
        throw new PsdImageArgumentException(StringTable.DecodeString(2109609321));
      case StrokePosition.Outside:
        this.predicate = new StrokeEffectLoader.PixelPredicate(this.MarkOutside);
        break;
    }
    this.BuildKernel();
  }

  public byte[] GetAlphaMask() => this.alphaMask;

  private void SetAlphaMask(byte[] mask) => this.alphaMask = mask;

  public Rectangle GetInputBounds() => this.inputBounds;

  public void SetInputBounds(Rectangle bounds) => this.inputBounds = bounds;

  public Rectangle GetOutputBounds() => this.outputBounds;

  private void SetOutputBounds(Rectangle bounds) => this.outputBounds = bounds;

  public void Process(Rectangle imageBounds, int[] imageData, Point _, Point __)
  {
    if (imageBounds.Width < 3 || imageBounds.Height < 3)
      throw new PsdImageArgumentException(StringTable.DecodeString(2109609173));
    this.SetInputBounds(imageBounds);
    // A new mask the length of the pixel data is made on every call, so earlier results are
    // discarded.
    this.SetAlphaMask(new byte[imageData.Length]);
    int num1 = imageBounds.Width + 1;
    // The scan skips the top and bottom rows: for a 4 by 4 image it tests indices 5 to 10.
    int num2 = imageBounds.Width * (imageBounds.Height - 1) - 1;
    int x1 = int.MaxValue;
    int x2 = int.MinValue;
    int y1 = int.MaxValue;
    int y2 = int.MinValue;
    for (int index = num1; index < num2; ++index)
    {
      if (this.predicate(imageData, index))
      {
        int num3 = index / imageBounds.Width;
        int num4 = index - num3 * imageBounds.Width;
        x1 = num4 < x1 ? num4 : x1;
        x2 = num4 > x2 ? num4 : x2;
        y1 = num3 < y1 ? num3 : y1;
        y2 = num3 > y2 ? num3 : y2;
      }
    }
    // If no pixel qualifies, the min and max stay at their extremes and the output bounds are
    // empty.
    if (x2 < x1 || y2 < y1)
    {
      this.SetOutputBounds(new Rectangle(0, 0, 0, 0));
      return;
    }
    Rectangle rectangle = new Rectangle(x1, y1, x2 - x1 + 1, y2 - y1 + 1);
    // Bounds grow by the kernel radius on each side. A 5 by 5 box at (10, 10) with radius 3
    // becomes an 11 by 11 box at (7, 7), which can extend past the image.
    int num5 = (int) Math.Round(this.size + 0.01);
    int num6 = num5 * 2;
    this.SetOutputBounds(new Rectangle(rectangle.X - num5, rectangle.Y - num5, rectangle.Width + num6, rectangle.Height + num6));
  }

  private void BuildKernel()
  {
    // Adding 0.01 before rounding makes halves round up despite Math.Round's default of rounding
    // to even: size 2.5 gives radius 3, not 2.
    int num1 = (int) Math.Round(this.size + 0.01);
    int num2 = (int) Math.Round((double) num1 * 2.0 + 1.0);
    this.kernel = new int[num2][];
    for (int index = 0; index < this.kernel.Length; ++index)
      this.kernel[index] = new int[num2];
    // Cells within distance size + 1 get 255 times the remaining distance. For size 2 the centre
    // gets 765, distance 1 gets 510, and the corner at about 2.83 gets 43; values above 255 are
    // clamped when applied.
    double num3 = (this.size + 1.0) * (this.size + 1.0);
    for (int index1 = -num1; index1 <= num1; ++index1)
    {
      for (int index2 = -num1; index2 <= num1; ++index2)
      {
        if ((double) (index2 * index2 + index1 * index1) <= num3)
          this.kernel[index1 + num1][index2 + num1] = (int) (255.0 * (this.size + 1.0 - Math.Sqrt((double) (index2 * index2 + index1 * index1) + this.offset)));
      }
    }
  }

  private void ApplyKernel(int pixelIndex, byte value)
  {
    int num1 = (int) Math.Round(this.size + 0.01);
    int pixelColumn = pixelIndex % this.GetInputBounds().Width;
    for (int index1 = -num1; index1 <= num1; ++index1)
    {
      for (int index2 = -num1; index2 <= num1; ++index2)
      {
        int index3 = pixelIndex + index1 * this.GetInputBounds().Width + index2;
        int column = pixelColumn + index2;
        // The range check also bounds the column, so stamps stop at the side edges instead of
        // wrapping into the neighbouring row.
        if (index3 >= 0 && index3 < this.GetAlphaMask().Length && column >= 0 && column < this.GetInputBounds().Width)
        {
          int num2 = this.kernel[index1 + num1][index2 + num1];
          if (num2 != 0)
          {
            byte num3 = this.GetAlphaMask()[index3];
            if ((int) num3 < (int) byte.MaxValue)
            {
              // The weight is lowered by the value's shortfall from 255 and clamped, and the mask
              // keeps the larger of the old and new values. Weight 510 with value 128 gives 383,
              // clamped to 255.
              int num4 = num2 - ((int) byte.MaxValue - (int) value);
              int num5 = num4 < 0 ? 0 : (num4 > (int) byte.MaxValue ? (int) byte.MaxValue : num4);
              if ((int) num3 != 0)
                num5 = Math.Max((int) num3, num5);
              this.GetAlphaMask()[index3] = (byte) num5;
            }
          }
        }
      }
    }
  }

  private bool MarkOutside(int[] pixels, int index)
  {
    // The right shift sign-extends the ARGB int, so the mask keeps only the alpha byte.
    int num = pixels[index] >> 24 & (int) byte.MaxValue;
    if (num != 0)
      this.ApplyKernel(index, (byte) num);
    return num > 0;
  }

  private bool MarkInside(int[] pixels, int index)
  {
    // Stamps with the inverse of alpha, so transparent pixels mark the most, while the bounds
    // still track pixels with nonzero alpha.
    int num1 = pixels[index] >> 24 & (int) byte.MaxValue;
    int num2 = 255 - num1;
    if (num2 > 0)
      this.ApplyKernel(index, (byte) num2);
    return num1 > 0;
  }

  private delegate bool PixelPredicate(int[] pixels, int index);
}
