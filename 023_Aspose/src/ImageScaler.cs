using System;


/// <summary>
/// Performs two-pass image resampling with a weighting filter.
/// </summary>
internal sealed class ImageScaler : IIntArrayTransform
{
  /// <summary>
  /// Padded color planes of the source image.
  /// </summary>
  private byte[][,] sourcePlanes;
  /// <summary>
  /// Color planes after the horizontal pass.
  /// </summary>
  private byte[][,] horizontalPlanes;
  /// <summary>
  /// Color planes after the vertical pass.
  /// </summary>
  private byte[][,] resultPlanes;
  /// <summary>
  /// Resampling filter to be applied.
  /// </summary>
  private FilterBase filter;
  /// <summary>
  /// Initializes a new instance of the <see cref="ImageScaler" /> class.
  /// </summary>
  /// <param name="sampler">
  /// The resampling filter to be applied.
  /// </param>
  /// <exception cref="ArgumentNullException">
  /// Thrown if the sampler is null.
  /// </exception>
  public ImageScaler(FilterBase sampler)
  {
    filter = sampler;
    if (filter == null) {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405626946));
    }
    resultPlanes = new byte[4][,];
  }

  /// <summary>
  /// Performs the image resampling.
  /// </summary>
  /// <param name="pixels">
  /// The original packed pixel data of the source image.
  /// </param>
  /// <param name="sourceWidth">
  /// The original width of the source image.
  /// </param>
  /// <param name="destWidth">
  /// The width of the image after resizing.
  /// </param>
  /// <param name="destHeight">
  /// The height of the image after resizing.
  /// </param>
  /// <returns>
  /// The final resampled pixel data of the resized image.
  /// </returns>
  public int[] Transform(int[] pixels, int sourceWidth, int destWidth, int destHeight)
  {
    // SampleSource splits the packed pixels into planes; plane 0 is read as alpha by the
    // transparency checks, and planes 1 to 3 are packed as bits 16, 8 and 0 of each output pixel.
    var source = new SampleSource(pixels, sourceWidth);
    horizontalPlanes = new byte[source.icp()][,];
    resultPlanes = new byte[source.icp()][,];

    // Each end of every line is mirrored by five samples so the filter support near the edges
    // reads real image values instead of falling off the array.
    int padding = 5;
    int plane;
    int paddedHeight = source.ico() + 2 * padding;
    int scaledHeight;
    double yScale;
    WeightRow[] rows;

    double xScale = (double)destWidth / source.icn();
    yScale = (double)destHeight / source.ico();

    // The vertical pass resamples the padded height, so its output is the padded height scaled and
    // rounded up; with height 10 and yScale 2, that is ceil(2 * 20) = 40 rows, later cut to the
    // destination height.
    scaledHeight = (int)Math.Ceiling(yScale * paddedHeight);

    // The four planes are padded along their second dimension, so only the vertical direction
    // gains the mirrored samples; the horizontal pass works on the unpadded source width.
    sourcePlanes = new byte[][,] {
      Pad(source.d(), padding),
      Pad(source.v(), padding),
      Pad(source.c(), padding),
      Pad(source.t(), padding)
    };

    for (plane = 0; plane < source.icp(); plane++) {
      horizontalPlanes[plane] = new byte[destWidth, paddedHeight];
      resultPlanes[plane] = new byte[destWidth, scaledHeight];
    }

    // The horizontal pass must run first, because the vertical pass reads its alpha and colour
    // values from horizontalPlanes.
    rows = ComputeWeights(source.icn(), destWidth, xScale);
    ResamplePlanes(destWidth, paddedHeight, source.icp(), rows, true);

    rows = ComputeWeights(paddedHeight, scaledHeight, yScale);
    ResamplePlanes(destWidth, scaledHeight, source.icp(), rows, false);

    return ToPixels(destWidth, destHeight);
  }

  /// <summary>
  /// Computes the filter weights of the input samples for each output sample.
  /// </summary>
  /// <param name="inputSize">
  /// The size of the color plane lines before resampling.
  /// </param>
  /// <param name="outputSize">
  /// The size of the color plane lines after resampling.
  /// </param>
  /// <param name="scale">
  /// The ratio of the output size to the input size.
  /// </param>
  /// <returns>
  /// The weighted input samples for each output sample.
  /// </returns>
  private WeightRow[] ComputeWeights(int inputSize, int outputSize, double scale)
  {
    var rows = new WeightRow[outputSize];
    double center, weight;
    int last;
    // When shrinking, the filter support is widened by the inverse scale so every input sample
    // still contributes; with support 2 and scale 0.5 each output reaches 4 samples on each side.
    double support = scale < 1 ? filter.GviFd() / scale : filter.GviFd();

    for (int output = 0; output < outputSize; output++) {
      rows[output].entries = new System.Collections.Generic.List<WeightEntry>();
      rows[output].total = 0;

      // Output sample centres sit at half-integer positions mapped back into input space; with
      // scale 2, output 3 maps to centre 1.75.
      center = (output + 0.5) / scale;
      var first = (int)Math.Floor(center - support);
      last = (int)Math.Ceiling(center + support);

      for (var input = first; input <= last; input++) {
        weight = scale < 1 ? filter.GviFd((center - input - 0.5) * scale) * scale : filter.GviFd(center - input - 0.5);
        // Taps outside the line or with zero weight are dropped, so the rows near the ends hold
        // fewer entries and a smaller total than the interior rows.
        if (weight != 0 && 0 <= input && input < inputSize) {
          var entry = default(WeightEntry);
          entry.index = input;
          entry.weight = weight;
          rows[output].entries.Add(entry);
          rows[output].total += weight;
        }
      }
    }
    return rows;
  }

  /// <summary>
  /// Resamples individual color planes.
  /// </summary>
  /// <param name="width">
  /// The width of the color planes.
  /// </param>
  /// <param name="height">
  /// The height of the color planes.
  /// </param>
  /// <param name="planeCount">
  /// The number of color planes (alpha, red, green, blue).
  /// </param>
  /// <param name="rows">
  /// The weighted input samples for each output sample.
  /// </param>
  /// <param name="horizontal">
  /// Whether the horizontal pass is performed.
  /// </param>
  private void ResamplePlanes(int width, int height, int planeCount, WeightRow[] rows, bool horizontal)
  {
    var outputCount = horizontal ? width : height;
    var lineCount = horizontal ? height : width;

    // Plane 0 is alpha and is never compared against itself; it is always resampled without the
    // transparency handling.
    for (int plane = 0; plane < planeCount; plane++) {
      for (int line = 0; line < lineCount; line++) {
        for (var position = 0; position < outputCount; position++) {
          double sum = 0;
          double weight = 0;
          bool mixed = false;

          double weightSum = 0;
          double valueSum = 0;

          WeightRow row = rows[position];
          int entryCount = row.entries.Count;

          int opaqueCount = 0;
          int transparentCount = 0;
          // Mixed means the taps for this output cover both transparent and visible pixels, and
          // only then are transparent samples left out of the colour sum.
          if (plane > 0) {
            mixed = HasMixedAlpha(row, line, horizontal);
          }

          for (int k = 0; k < entryCount; k++) {
            var item = row.entries[k];

            weight = item.weight;
            if (weight != 0) {
              int index = item.index;

              if (horizontal) {
                byte value = sourcePlanes[plane][index, line];
                byte alpha = sourcePlanes[0][index, line];
                sum = Accumulate(mixed, alpha, sum, value, weight, ref weightSum, ref valueSum, ref opaqueCount, ref transparentCount);
              }
              else {
                byte value = horizontalPlanes[plane][line, index];
                byte alpha = horizontalPlanes[0][line, index];
                sum = Accumulate(mixed, alpha, sum, value, weight, ref weightSum, ref valueSum, ref opaqueCount, ref transparentCount);
              }
            }
          }

          if (horizontal) {
            // In the horizontal pass, a mixed sum is divided by the weights of the visible taps
            // alone, so transparent pixels do not darken the colour; otherwise it is divided by
            // the row total.
            var normalizer = GetNormalizer(mixed, weightSum, row);
            horizontalPlanes[plane][position, line] = (byte)Math.Min(Math.Max(sum / normalizer, 0), 255);
          }
          else {
            // The vertical pass does not normalise; transparent taps are instead filled with the
            // plain average of the visible values, weighted by the taps' own weights.
            sum = CompensateTransparent(mixed, transparentCount, opaqueCount, valueSum, row, line, sum);
            resultPlanes[plane][line, position] = (byte)Math.Min(Math.Max(sum, 0), 255);
          }
        }
      }
    }
  }

  /// <summary>
  /// Adds one weighted sample to the sum; when alpha is mixed, transparent samples are only counted
  /// and the visible ones also add to the weight and value totals.
  /// </summary>
  private double Accumulate(bool mixed, byte alpha, double sum, byte value, double weight, ref double weightSum, ref double valueSum, ref int opaqueCount, ref int transparentCount)
  {
    if (mixed) {
      if (alpha > 0) {
        sum += value * weight;
        weightSum += weight;
        valueSum += value;
        opaqueCount++;
      }
      else {
        transparentCount++;
      }
    }
    else {
      sum += value * weight;
    }
    return sum;
  }

  /// <summary>
  /// Applies only when both transparent and visible taps were seen; the alpha is read from
  /// horizontalPlanes, which matches only the vertical pass that calls this.
  /// </summary>
  private double CompensateTransparent(bool mixed, int transparentCount, int opaqueCount, double valueSum, WeightRow row, int line, double sum)
  {
    // With no visible taps, the average would divide by zero, so that case is left unchanged.
    if (mixed && (transparentCount > 0 && opaqueCount > 0)) {
      var average = valueSum / opaqueCount;
      for (int k = 0; k < row.entries.Count; k++) {
        var weight = row.entries[k].weight;
        var index = row.entries[k].index;
        if (horizontalPlanes[0][line, index] <= 0) {
          sum += average * weight;
        }
      }
    }
    return sum;
  }

  /// <summary>
  /// Chooses the divisor for a horizontal output: the visible weight sum when mixed, otherwise the
  /// full tap weight total.
  /// </summary>
  private double GetNormalizer(bool mixed, double weightSum, WeightRow row)
  {
    double normalizer;

    if (mixed) {
      normalizer = weightSum;
    }
    else {
      normalizer = row.total;
    }

    return normalizer;
  }

  /// <summary>
  /// Returns true as soon as one tap with zero alpha and one with nonzero alpha are found among
  /// this row's entries.
  /// </summary>
  private bool HasMixedAlpha(WeightRow row, int line, bool horizontal)
  {
    bool hasTransparent = false;
    bool hasOpaque = false;
    bool mixed = false;
    for (int k = 0; k < row.entries.Count; k++) {
      int index = row.entries[k].index;

      byte alpha;
      if (horizontal) {
        alpha = sourcePlanes[0][index, line];
      }
      else {
        alpha = horizontalPlanes[0][line, index];
      }

      if (alpha > 0) {
        hasOpaque = true;
      }
      else {
        hasTransparent = true;
      }

      if (hasTransparent & hasOpaque) {
        mixed = true;
        break;
      }
    }

    return mixed;
  }

  /// <summary>
  /// Turns the resampled color planes into an int[] image.
  /// </summary>
  /// <param name="width">
  /// The width of the image.
  /// </param>
  /// <param name="height">
  /// The height of the image.
  /// </param>
  /// <returns>
  /// The image conversion result.
  /// </returns>
  private unsafe int[] ToPixels(int width, int height)
  {
    var packer = new PixelPacker();
    packer.width = width;
    packer.height = height;
    packer.position = 0;

    // The padded rows are removed first so that each plane holds exactly width by height samples
    // before packing.
    int[] pixels = new int[packer.width * packer.height];

    packer.planes = new byte[][,] {
      Unpad(resultPlanes[0], packer.height),
      Unpad(resultPlanes[1], packer.height),
      Unpad(resultPlanes[2], packer.height),
      Unpad(resultPlanes[3], packer.height)
    };

    // Pack fills the array through a pointer in row-major order, using the shared position
    // counter.
    ParallelRunner.d(pixels, null, packer.Pack);

    return pixels;
  }

  /// <summary>
  /// Pads the lines of a color plane by mirroring their ends.
  /// </summary>
  /// <param name="plane">
  /// The color plane to be padded.
  /// </param>
  /// <param name="padCount">
  /// The number of samples to mirror at each end of a line.
  /// </param>
  /// <returns>
  /// The padded color plane.
  /// </returns>
  private byte[,] Pad(byte[,] plane, int padCount)
  {
    int x;
    byte[,] padded;
    int y;
    int column;
    int step;
    int columns = plane.GetLength(0);
    int length = plane.GetLength(1);
    int leftSource;
    int rightTarget;

    // Each line grows by padCount at both ends; the original samples are shifted by padCount.
    int paddedLength = length + 2 * padCount;
    padded = new byte[columns, paddedLength];

    for (y = 0; y < length; y++) {
      int target = y + padCount;

      for (column = 0; column < columns; column++) {
        padded[column, target] = plane[column, y];
      }
    }

    step = 0;
    // The offset grows by 2 each step, so the source stays the same distance inside the edge as
    // the target lies outside it: with padCount 5, targets 4,3,2,1,0 copy from 5,6,7,8,9.
    int offset = 1;
    while (step < padCount) {
      leftSource = step + padCount;
      int leftTarget = leftSource - offset;
      rightTarget = step + length + padCount;
      int rightSource = rightTarget - offset;

      for (x = 0; x < columns; x++) {
        padded[x, leftTarget] = padded[x, leftSource];
        padded[x, rightTarget] = padded[x, rightSource];
      }

      step++;
      offset += 2;
    }

    return padded;
  }

  /// <summary>
  /// Unpads the color plane.
  /// </summary>
  /// <param name="plane">
  /// The color plane to be unpadded.
  /// </param>
  /// <param name="size">
  /// The number of central samples of each line to keep.
  /// </param>
  /// <returns>
  /// The unpadded color plane.
  /// </returns>
  private byte[,] Unpad(byte[,] plane, int size)
  {
    var columns = plane.GetLength(0);
    var length = plane.GetLength(1);
    // A plane shorter than the requested size cannot be cropped and is rejected.
    if (length < size) {
      throw new DecodeException5(string.Format(ResourceStrings.GetString(-1405626939)));
    }

    int y;
    int x;
    var excess = length - size;
    byte[,] result;
    // The kept block is centred; an odd excess drops one more sample at the start than at the end.
    var start = excess % 2 == 0 ? excess / 2 : excess / 2 + 1;

    result = new byte[columns, size];

    for (y = 0; y < size; y++) {
      var source = y + start;
      for (x = 0; x < columns; x++) {
        result[x, y] = plane[x, source];
      }
    }

    return result;
  }

  private struct WeightRow
  {
    public System.Collections.Generic.List<WeightEntry> entries;

    public double total;
  }

  private sealed class PixelPacker
  {
    public PixelPacker()
    {
    }

    public int position;

    public byte[][,] planes;

    public int width;

    public int height;

    internal unsafe void Pack(int* pixels, int* source)
    {
      for (int y = 0; y < height; y++) {
        for (int x = 0; x < width; x++) {
          // Packs the pixel as alpha, red, green, blue from the high byte down.
          pixels[position++] = (int)((uint)(planes[1][x, y] << 16) | (uint)(planes[2][x, y] << 8) | planes[3][x, y] | (uint)planes[0][x, y] << 24 & 0xFFFFFFFF);
        }
      }
    }
  }

  private struct WeightEntry
  {
    public int index;

    public double weight;
  }
}
