/*
 * Provides in-place filters over packed 32-bit ARGB pixels: gamma, brightness, contrast,
 * grayscale, an Otsu threshold, and a tiled adaptive binarization. Every filter unpacks red from
 * bits 16-23, green from bits 8-15 and blue from bits 0-7, and writes alpha (bits 24-31) back
 * unchanged. ComputeOtsuThreshold builds a 256-bin luminance histogram and passes it to
 * FindOtsuThreshold. ApplyAdaptiveThreshold first turns each tile gray with ToGrayscale, so the
 * blue byte alone carries the gray level. It then joins the tiles into one integral image and
 * rewrites each tile pixel as black or white against its local window.
 */
using System;

/// <summary>
/// Represents helper actions with pixels.
/// </summary>
[MarkerAttribute2]
internal static class PixelFilters
{
  /// <summary>
  /// Adjusts RGB gamma.
  /// </summary>
  /// <param name="gammaR">Gamma red multiplier.</param>
  /// <param name="gammaG">Gamma green multiplier.</param>
  /// <param name="gammaB">Gamma blue multiplier.</param>
  public static void ApplyGamma(int[] argbPixels, float gammaR, float gammaG, float gammaB)
  {
    int _index, _argb;
    // One 256-entry lookup table per channel, indexed by the channel byte, so Math.Pow runs 768
    // times instead of three times per pixel.
    byte[] _gammaR = new byte[256];
    byte[] _gammaG = new byte[256];
    byte[] _gammaB = new byte[256];

    for (_index = 0; _index < 256; ++_index)
    {
      // out = round(255 * (in/255)^(1/gamma)), capped at 255; with gamma 2, input 64 gives
      // 0.251^0.5 = 0.501, times 255 = 127.75, plus 0.5 truncates to 128, so gamma above 1
      // brightens mid tones.
      _gammaR[_index] = (byte) Math.Min(255, (int) ((255.0*Math.Pow(_index/255.0, 1.0/gammaR)) + 0.5));
      _gammaG[_index] = (byte) Math.Min(255, (int) ((255.0*Math.Pow(_index/255.0, 1.0/gammaG)) + 0.5));
      _gammaB[_index] = (byte) Math.Min(255, (int) ((255.0*Math.Pow(_index/255.0, 1.0/gammaB)) + 0.5));
    }

    for (int i = 0; i < argbPixels.Length; i++)
    {
      _argb = argbPixels[i];

      int _r = (_argb >> 16) & 255;
      int _g = (_argb >> 8) & 255;
      int _b = _argb & 255;

      // The unchecked cast is needed because 0xFF000000 exceeds int.MaxValue; << binds tighter
      // than |, so each looked-up byte lands in its own channel.
      argbPixels[i] = (_argb & unchecked ((int) 0xFF000000)) | _gammaR[_r] << 16 | _gammaG[_g] << 8 | _gammaB[_b];
    }
  }

  /// <summary>
  /// Adjusts the brightness of the image.
  /// </summary>
  /// <param name="nOffset">Value offset. Range 
  /// is [-255, 255].</param>
  public static void AdjustBrightness(int[] argbPixels, int nOffset)
  {
    // check args
    if (nOffset < -255)
      nOffset = -255;
    else if (nOffset > 255)
      nOffset = 255;

    for (int i = 0; i < argbPixels.Length; i++)
    {
      int _argb = argbPixels[i];

      // Each channel is offset and clamped separately; with offset 100 a red of 200 becomes 300
      // and is clamped to 255, with offset -50 a red of 30 becomes -20 and is clamped to 0.
      int _red = ((_argb >> 16) & 255) + nOffset;
      if (_red < 0)
        _red = 0;
      else if (_red > 255)
        _red = 255;

      int _green = ((_argb >> 8) & 255) + nOffset;
      if (_green < 0)
        _green = 0;
      else if (_green > 255)
        _green = 255;

      int _blue = (_argb & 255) + nOffset;
      if (_blue < 0)
        _blue = 0;
      else if (_blue > 255)
        _blue = 255;

      argbPixels[i] = (_argb & unchecked ((int) 0xFF000000)) | (_red << 16) | (_green << 8) | _blue;
    }
  }

  /// <summary>
  /// Adjusts the contrast of the image.
  /// </summary>
  /// <param name="nValue">Value that indicates 
  /// the contrast offset. It is in the range of (-100, 100);</param>
  public static void AdjustContrast(int[] argbPixels, float nValue)
  {
    // check args
    if (nValue < -100)
      nValue = -100;
    else if (nValue > 100)
      nValue = 100;

    // The factor is ((100 + v) / 100) squared: v = 0 gives 1 (no change), v = 50 gives 2.25, and v
    // = -100 gives 0, which collapses every channel to mid gray.
    nValue = (100.0f + nValue)/100.0f;
    nValue *= nValue;

    for (int i = 0; i < argbPixels.Length; i++)
    {
      int _argb = argbPixels[i];

      float _red = ((_argb >> 16) & 255)/255.0f;
      float _green = ((_argb >> 8) & 255)/255.0f;
      float _blue = (_argb & 255)/255.0f;

      // Stretches each channel around the midpoint 0.5 and scales back to 0-255; with factor 2.25
      // a red of 200 gives (0.784 - 0.5) * 2.25 + 0.5 = 1.139, times 255 = 290.5, which the clamp
      // below lowers to 255.
      _red = (((_red - 0.5f) * nValue) + 0.5f) * 255.0f;
      _green = (((_green - 0.5f) * nValue) + 0.5f) * 255.0f;
      _blue = (((_blue - 0.5f) * nValue) + 0.5f) * 255.0f;

      if (_red < 0)
        _red = 0;
      else if (_red > 255.0f)
        _red = 255.0f;

      if (_green < 0)
        _green = 0;
      else if (_green > 255.0f)
        _green = 255.0f;

      if (_blue < 0)
        _blue = 0;
      else if (_blue > 255.0f)
        _blue = 255.0f;

      // The (byte) casts truncate the clamped floats, so a mid gray of 127.5 is stored as 127.
      argbPixels[i] = (_argb & unchecked ((int) 0xFF000000)) | ((byte) _red << 16) | ((byte) _green << 8) |
                      (byte) _blue;
    }
  }

  /// <summary>
  /// Calculates OTSU threshold using image histogram.
  /// </summary>
  public static byte ComputeOtsuThreshold(int[][] image)
  {
    // One bin per gray level, 0 to 255.
    int[] data = new int[256];
    {
      // compute histogram
      int _dataSize = 0;
      int _size;
      foreach (int[] t in image)
      {
        for (int _i = 0; _i < t.Length; _i++)
        {
          // Luminance uses the Rec. 709 weights, which sum to 1, so the result never exceeds 255
          // and the byte cast only truncates the fraction.
          byte _gray = (byte) (0.2126*((t[_i] >> 16) & 0xff) +
                               0.7152*((t[_i] >> 8) & 0xff) +
                               0.0722*(t[_i] & 0xff));

          data[_gray]++;
        }
        // Rows may differ in length, so the pixel total is summed row by row; an empty image gives
        // total 0 and an all-zero histogram, for which FindOtsuThreshold returns 0.
        _size = t.Length;

        _dataSize += _size;
      }

      // compute
      byte _result = FindOtsuThreshold(data, _dataSize);
      
      return _result;
    }
  }

  /// <summary>
  /// Finds the OTSU threshold for the given histogram.
  /// </summary>
  /// <param name="histogram">Histogram of gray levels.</param>
  /// <param name="total">Total count of pixels.</param>
  public static byte FindOtsuThreshold(int[] histogram, int total)
  {
    int _i;
    float _sum = 0;

    // _sum is the weighted sum of all levels (level times count), from which the foreground mean
    // is derived at each step.
    for (_i = 0; _i < histogram.Length; _i++)
    {
      _sum += _i*histogram[_i];
    }

    float _sumB = 0;
    int _wB = 0;
    int _wF;

    float _varMax = 0;
    int _threshold = 0;

    // Each level i is tried as a split: background holds levels 0..i, foreground holds the rest.
    for (_i = 0; _i < histogram.Length; _i++)
    {
      _wB += histogram[_i];

      // Leading empty bins are skipped so the background mean never divides by zero.
      if (_wB == 0)
        continue;

      _wF = total - _wB;

      // Once the background holds all pixels the foreground is empty and no later split can score,
      // so the sweep stops; this relies on total equal to the histogram sum.
      if (_wF == 0)
        break;

      _sumB += (float) (_i*histogram[_i]);
      float _mB = _sumB/_wB;
      float _mF = (_sum - _sumB)/_wF;

      // Calculate between-class variance
      float _varBetween = (float) _wB*(float) _wF*(_mB - _mF)*(_mB - _mF);

      // Check if new maximum found
      if (_varBetween > _varMax)
      {
        // Strict > keeps the lowest level among equal scores, so in that example levels 11..199
        // tie with 10 and the threshold stays 10.
        _varMax = _varBetween;
        _threshold = _i;
      }
    }

    return (byte) _threshold;
  }

  /// <summary>
  /// Converts image to grayscale.
  /// </summary>
  public static void ToGrayscale(int[] argbPixels)
  {
    for (int i = 0; i < argbPixels.Length; i++)
    {
      byte _gray = (byte) (0.2126*((argbPixels[i] >> 16) & 0xff) +
                           0.7152*((argbPixels[i] >> 8) & 0xff) +
                           0.0722*(argbPixels[i] & 0xff));

      // The alpha byte is masked after the arithmetic shift so negative pixels keep only their own
      // 8 alpha bits, and the gray value is copied into all three color channels.
      argbPixels[i] = (argbPixels[i] >> 24 & 0xFF) << 24 | _gray << 16 | _gray << 8 | _gray;
    }
  }

  /// <summary>
  /// Converts color pixel to grayscale.
  /// </summary>
  /// <param name="argb">Color pixel.</param>
  [MarkerAttribute2]
  public static int ToGrayPixel(int argb)
  {
    // Same luminance weights as ToGrayscale, for a single pixel.
    byte _gray = (byte) (0.2126*((argb >> 16) & 0xff) +
                         0.7152*((argb >> 8) & 0xff) +
                         0.0722*(argb & 0xff));

    return ((argb >> 24 & 0xFF) << 24 | (_gray << 16) | (_gray << 8) | _gray);
  }

  /// <summary>
  /// Binarizes image using adaptive threshold technic.
  /// </summary>
  /// <param name="rectangle">Size of the portion of the
  /// image to be binarized.</param>
  /// <param name="percent">a threshold [0, 1], which represents the value that is subtracted from t.
  /// Recomended value is 0.15.
  /// </param>
  /// <param name="windowsSize">Windows size, or -1 to derive it from the width.
  /// </param>
  public static void ApplyAdaptiveThreshold(PixelSource[] imageMatrixes, DataSource2 rectangle,
                                            double percent, int windowsSize)
  {
    if (imageMatrixes == null)
      throw new ArgumentNullException("imageMatrixes");

    // Starts from an empty rectangle and grows it by union to the bounds of all tiles.
    IntRect _imageRectangle = IntRect.GetEmpty();

    foreach (PixelSource _imageMatrix in imageMatrixes)
    {
      IntRect _rectangle = _imageMatrix.GetRectangle();
      // A tile at Left 0 must start where the bounds so far end (its Top equals their Bottom), and
      // any other tile must end at that same Bottom, so tiles are expected band by band, each band
      // listed left to right.
      if ((_rectangle.Left() == 0 && _rectangle.Top() != _imageRectangle.Bottom()) ||
          (_rectangle.Left() > 0 && _rectangle.Bottom() != _imageRectangle.Bottom()))
      {
        throw new ArgumentOutOfRangeException("imageMatrixes", "All the matrixes must have the same rectangle.");
      }

      _imageRectangle = IntRect.Union(_imageRectangle, _imageMatrix.GetRectangle());
    }

    // The processing rectangle must have a positive size no larger than the combined tile bounds;
    // only its width and height are used, so it is anchored at the origin.
    if (rectangle.GetWidth() > _imageRectangle.GetWidth() ||
        rectangle.GetHeight() > _imageRectangle.GetHeight() ||
        rectangle.GetWidth() <= 0 || rectangle.GetHeight() <= 0)
    {
      throw new ArgumentOutOfRangeException("rectangle", "Rectangle is outside the image.");
    }

    // -1 asks for a derived size; any other value must be above 1 and no larger than the width or
    // the height of the image.
    if (windowsSize != -1 && (windowsSize <= 1 ||
                              (windowsSize > _imageRectangle.GetWidth() || windowsSize > _imageRectangle.GetHeight())))
    {
      throw new ArgumentOutOfRangeException("windowsSize",
                                            "Windows size must be greater than 1 and less then the width or the height of the image.");
    }

    // An out-of-range percent falls back to 0.15 rather than throwing.
    percent = percent < 0 || percent > 1 ? 0.15 : percent;

    int _width = rectangle.GetWidth();
    int _height = rectangle.GetHeight();

    int _windowsSize = windowsSize;
    if (windowsSize == -1)
      _windowsSize = Math.Max(3, rectangle.GetWidth()/8|1)/2;

    // convert to grayscale

    foreach (PixelSource _imageMatrix in imageMatrixes)
    {
      // The tile arrays are changed in place here; later passes read their blue byte as the gray
      // level.
      int[] _argbPixels = _imageMatrix.GetPixels();

      ToGrayscale(_argbPixels);
    }
    {
      // pixel channel will no longer have the pixel value, but rather the sum of pixels up to 
      // this point.

      // i.e. 
      // before:
      // 0 1 1 1 0
      // 0 1 0 1 0
      // 0 0 1 0 0

      // after:
      // 0 1 2 3 3
      // 0 2 4 5 5
      // 0 2 5 6 6

      int[] pixelChannel = new int[_width*_height];
      {
        // Each tile pixel is placed at its own position in one row-major image _width pixels
        // wide, and pixels outside the rectangle are skipped.
        foreach (PixelSource _imageMatrix in imageMatrixes)
        {
          IntRect _tileRect = _imageMatrix.GetRectangle();
          int _tileWidth = _tileRect.GetWidth();
          int[] _argbPixels = _imageMatrix.GetPixels();
          for (int i = 0; i < _argbPixels.Length; i++)
          {
            // i%_tileWidth and i/_tileWidth give the column and row inside a row-major tile; for a
            // tile at Left 64 that is 32 wide, i = 40 lands at x = 72, one row below the tile's
            // Top.
            int _px = _tileRect.Left() + i%_tileWidth;
            int _py = _tileRect.Top() + i/_tileWidth;
            if (_px >= 0 && _px < _width && _py >= 0 && _py < _height)
              pixelChannel[_py*_width + _px] = _argbPixels[i] & 0xff;
          }
        }
      }
      // Summed-area table: each entry holds the sum of every gray value at or above and at or left
      // of it.
      int[] sum = new int[_width*_height];
      // Columns go left to right because each entry adds the finished entry of the previous column
      // in its row; _line is the running sum of the current column down to y.
      for (int x = 0; x < _width; x++)
      {
        int _line = 0;

        for (int y = 0; y < _height; y++)
        {
          int _index = y*_width + x;
          _line += pixelChannel[_index];

          if (x == 0)
          {
            sum[_index] = _line;
          }
          else
          {
            sum[_index] = sum[_index - 1] + _line;
          }
        }
      }

      foreach (PixelSource _imageMatrix in imageMatrixes)
      {
        IntRect _tmpRect = _imageMatrix.GetRectangle();

        // The tile is clipped to the processing rectangle so every index into sum and pixelChannel
        // stays in range.
        int _xStart = Math.Max(_tmpRect.Left(), 0);
        int _xStop = Math.Min(_tmpRect.Right(), _width);

        _tmpRect = _imageMatrix.GetRectangle();

        int _yStart = Math.Max(_tmpRect.Top(), 0);
        int _yStop = Math.Min(_tmpRect.Bottom(), _height);

        int[] _argbPixels = _imageMatrix.GetPixels();

        for (int y = _yStart; y < _yStop; y++)
        {
          // Index into the tile's own array for the first clipped pixel of row y; it then steps by
          // one along the row.
          int _offset = (y - _tmpRect.Top())*_tmpRect.GetWidth() + (_xStart - _tmpRect.Left());
          for (int x = _xStart; x < _xStop; x++)
          {
            int _xLeft = (x - _windowsSize < 0) ? 0 : x - _windowsSize;
            int _xRight = (x + _windowsSize >= _width) ? _width - 1 : x + _windowsSize;

            // The Prev index is clamped to 0 rather than -1 at the left edge, so the table lookups
            // stay inside the array; _yTopPrev does the same at the top edge.
            int _xLeftPrev = _xLeft - 1 < 0 ? 0 : _xLeft - 1;

            int _index = y*_width + x;

            int _yTop = (y - _windowsSize < 0) ? 0 : y - _windowsSize;
            int _yBottom = (y + _windowsSize >= _height) ? _height - 1 : y + _windowsSize;

            int _yTopPrev = _yTop - 1 < 0 ? 0 : _yTop - 1;

            // Window sum from four table corners by inclusion-exclusion: bottom-right, minus the
            // strip above, minus the strip to the left, plus the doubly subtracted top-left
            // corner.
            int _line = sum[_yBottom*_width + _xRight] - sum[_yTopPrev*_width + _xRight] - sum[_yBottom*_width + _xLeftPrev] +
                        sum[_yTopPrev*_width + _xLeftPrev];
            int _s = (_xRight - _xLeft)*(_yBottom - _yTop);
            // A pixel turns black when its value times the window area is at most the window sum
            // less percent; with sum 1000, area 4 and percent 0.15, the limit is 850, so gray 200
            // (800) goes black and 220 (880) goes white.
            byte _value = pixelChannel[_index]*_s <= (long) (_line*(1.0 - percent)) ? (byte) 0 : (byte) 255;
            // Alpha is kept and the result is written to all three color channels of the tile
            // pixel.
            _argbPixels[_offset] = _argbPixels[_offset] & unchecked ((int) 0xff000000) | (_value << 16) | (
              _value << 8) | _value;

            _offset++;
          }
        }
      }
    }
  }
}
