/*
 * Multiplies the alpha of loaded pixels by a layer mask, one requested rectangle at a time. The
 * constructors build a one-byte-per-pixel mask buffer and a mask rectangle from one of four
 * sources: layer mask data shifted into layer-relative coordinates, a layer (shape layers with a
 * user mask get a merged buffer from GetLayerMaskData), a raw buffer, or the alpha of pixels from
 * another loader. Process applies that state to ARGB32 ints through ApplyMaskToData. ApplyMask
 * does the same for a buffer of single bytes. Outside the mask, the mask data's default colour is
 * used, or 0 for the raw-buffer and loader constructors.
 */
using System;

internal sealed class MaskLoader : Aspose.PSD.IPartialArgb32PixelLoader
{
    private readonly byte _alphaDefault;
    private readonly ChunkedByteArray _maskData;
    private readonly Aspose.PSD.Rectangle _maskRectangle;
    private readonly bool _isPerspectiveMask;

    public MaskLoader(Aspose.PSD.FileFormats.Psd.Layers.LayerMaskData layerMaskData, Aspose.PSD.Rectangle layerRectangle,
        bool isPerspectiveMask = false)
    {
        // A mask needs non-null data, a non-null amod() buffer and a non-empty rectangle;
        // otherwise every field keeps its default (null buffer, empty rectangle), and Process then
        // leaves pixels unchanged.
        var hasMask = layerMaskData != null && layerMaskData.amod() != null &&
                      !layerMaskData.MaskRectangle.IsEmpty;
        if (!hasMask)
        {
            return;
        }

        var mask = layerMaskData.amod();
        var maskRect = layerMaskData.MaskRectangle;
        // Moves the mask into the layer's coordinate space: a mask at (110,50) on a layer at
        // (100,40) becomes (10,10) with the same size.
        _maskRectangle = new Aspose.PSD.Rectangle(maskRect.Left - layerRectangle.Left,
            maskRect.Top - layerRectangle.Top, maskRect.Width, maskRect.Height);
        _isPerspectiveMask = isPerspectiveMask;
        _alphaDefault = layerMaskData.DefaultColor;
        _maskData = mask;
        // The bit depth is inferred from width, height and buffer length, and wider samples are
        // packed to one byte so that one mask index maps to one pixel; perspective masks are kept
        // as they are.
        if (_maskData != null && !_isPerspectiveMask)
        {
            int bitDepth = PsdStringIO.GetBitDepth(_maskRectangle.Width, _maskRectangle.Height, _maskData.GetLength());
            if (PsdStringIO.GetBytesPerSample(bitDepth) > 1)
            {
                _maskData = ColorConverter2.PackPixels(mask, bitDepth);
            }
        }
    }

    public MaskLoader(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, Aspose.PSD.Rectangle layerRectangle,
        bool isPerspectiveMask = false)
        : this(GetLayerMaskData(layer), layerRectangle, isPerspectiveMask)
    {
    }

    /// <summary>
    /// The layer rectangle serves directly as the mask rectangle, and the default alpha is 0, so
    /// pixels outside it become fully transparent in Process.
    /// </summary>
    public MaskLoader(ChunkedByteArray mask, Aspose.PSD.Rectangle layerRectangle)
    {
        _maskRectangle = layerRectangle;
        _alphaDefault = 0;
        _maskData = mask;
    }

    public MaskLoader(Aspose.PSD.IRasterImageArgb32PixelLoader layer, Aspose.PSD.Rectangle layerRectangle)
    {
        var maskLoader = new PixelBuffer2();

        _maskRectangle = layerRectangle;
        // Loads the other source's ARGB pixels for exactly layerRectangle, so each mask index
        // matches a pixel index inside that rectangle.
        layer.LoadPartialArgb32Pixels(layerRectangle, maskLoader);
        _alphaDefault = 0;
        _maskData = ExtractAlpha(maskLoader.acrl());
    }

    public void Process(Aspose.PSD.Rectangle rectangle, int[] data, Aspose.PSD.Point cutFrom,
        Aspose.PSD.Point cutTo)
    {
        if (_maskData != null && _maskData.GetLength() > 0)
        {
            ApplyMaskToData(data, rectangle, _maskData, _maskRectangle, _alphaDefault, _isPerspectiveMask);
        }
    }

    /// <summary>
    /// Scales each byte of a row-major buffer sized to t by mask/255, for example mask 128 on value
    /// 200 gives 25600/255 = 100; bytes outside the mask's intersection with t use the default
    /// alpha instead.
    /// </summary>
    public void ApplyMask(Aspose.PSD.Rectangle t, ChunkedByteArray data)
    {
        var d = _maskData;
        var m = _maskRectangle;
        var alpha = _alphaDefault;
        if (m.IsEmpty)
        {
            return;
        }
        
        var ma = Aspose.PSD.Rectangle.Intersect(m, t);
        for (var x = t.Left; x < t.Right; x++)
        {
            for (var y = t.Top; y < t.Bottom; y++)
            {
                var dataIndex = (x - t.Left) + (y - t.Top) * t.Width;

                byte sd;
                if (x < ma.Left || x >= ma.Right || y < ma.Top || y >= ma.Bottom)
                {
                    sd = alpha;
                }
                else
                {
                    var maskIndex = (x - m.Left) + (y - m.Top) * m.Width;
                    sd = d[maskIndex];
                }

                data[dataIndex] = (byte) (sd * data[dataIndex] / 255);
            }
        }
    }

    /// <summary>
    /// Keeps the top byte of each ARGB value; the byte cast drops the sign extension of the shift,
    /// so 0x80FF0000 yields 128.
    /// </summary>
    internal static ChunkedByteArray ExtractAlpha(int[] data)
    {
        var alpha = new ChunkedByteArray(data.Length);
        for (var i = 0; i < data.Length; i++)
        {
            alpha[i] = (byte)(data[i] >> 24);
        }

        return alpha;
    }

    /// <summary>
    /// Writes only byte 3 of each int, which is the alpha byte on little-endian layouts; colour
    /// channels are never touched.
    /// </summary>
    private static void ApplyMaskToData(int[] data, Aspose.PSD.Rectangle rectangle, ChunkedByteArray mask,
        Aspose.PSD.Rectangle maskRectangle, byte alphaDefault, bool perspectiveMask)
    {
        if (maskRectangle.IsEmpty)
        {
            return;
        }

        var maskIntersect = Aspose.PSD.Rectangle.Intersect(maskRectangle, rectangle);

        var startX = perspectiveMask ? 0 : rectangle.Left;
        var startY = perspectiveMask ? 0 : rectangle.Top;
        // A default of 0xff would leave alpha unchanged, so the outer pass is skipped; otherwise
        // columns and then rows outside the intersection get the default, and corner pixels are
        // simply written twice.
        if (alphaDefault != 0xff)
        {
            for (var x = startX; x < rectangle.Right; x++)
            {
                if (x >= maskIntersect.Left && x < maskIntersect.Right)
                {
                    continue;
                }

                var dataX = x - rectangle.Left;
                for (var y = startY; y < rectangle.Bottom; y++)
                {
                    Buffer.SetByte(data, (dataX + (y - rectangle.Top) * rectangle.Width) * 4 + 3, alphaDefault);
                }
            }

            for (var y = startY; y < rectangle.Bottom; y++)
            {
                if (y >= maskIntersect.Top && y < maskIntersect.Bottom)
                {
                    continue;
                }

                // Folding -rectangle.Left into the row offset lets x be used in absolute
                // coordinates when indexing.
                var dataY = (y - rectangle.Top) * rectangle.Width - rectangle.Left;
                for (var x = startX; x < rectangle.Right; x++)
                {
                    Buffer.SetByte(data, (x + dataY) * 4 + 3, alphaDefault);
                }
            }
        }

        // Clamps the mask intersection to the loop's start, so the inner pass covers only pixels
        // that have both a mask byte and a data slot.
        var interectLeft = Math.Max(startX, maskIntersect.Left);
        var interectRight = Math.Min(rectangle.Right, maskIntersect.Right);
        var interectTop = Math.Max(startY, maskIntersect.Top);
        var interectBottom = Math.Min(rectangle.Bottom, maskIntersect.Bottom);

        for (var y = interectTop; y < interectBottom; y++)
        {
            var dataY = (y - startY) * rectangle.Width - startX;
            var maskY = (y - maskRectangle.Top) * maskRectangle.Width - maskRectangle.Left;
            for (var x = interectLeft; x < interectRight; x++)
            {
                var dataIndex = x + dataY;
                var maskIndex = x + maskY;
                var maskByte = mask[maskIndex];
                // New alpha is mask times old alpha over 255: a mask of 128 on alpha 255 gives
                // 32640/255 = 128.
                Buffer.SetByte(data, dataIndex * 4 + 3, (byte)(maskByte * (data[dataIndex] >> 24 & 0xff) / 255));
            }
        }
    }

    /// <summary>
    /// True only for a shape layer whose mask data is the short form and whose flags are not None.
    /// </summary>
    internal static bool HasShapeMask(Aspose.PSD.FileFormats.Psd.Layers.Layer layer)
    {
        return layer is Aspose.PSD.FileFormats.Psd.Layers.ShapeLayer && layer.LayerMaskData is Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataShort &&
               !(layer.LayerMaskData.Flags == Aspose.PSD.FileFormats.Psd.Layers.LayerMaskFlags.None);
    }

    /// <summary>
    /// For shape layers with full mask data and a user mask, this builds a buffer over the union of
    /// layer.ammo() and the user mask rectangle. It copies user mask bytes inside that rectangle
    /// and writes 0xff, leaving pixels unmasked, everywhere else. The buffer is set on full.amof()
    /// through amod. Any other layer returns its LayerMaskData unchanged, which may be null.
    /// </summary>
    private static Aspose.PSD.FileFormats.Psd.Layers.LayerMaskData GetLayerMaskData(
        Aspose.PSD.FileFormats.Psd.Layers.Layer layer)
    {
        if (layer is Aspose.PSD.FileFormats.Psd.Layers.ShapeLayer && layer.LayerMaskData is Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataFull full &&
            full.UserMaskData != null)
        {
            // For example, ammo() at (0,0,10,10) and a user mask at (5,5,10,10) give a union of
            // (0,0,15,15), which needs 225 bytes.
            Aspose.PSD.Rectangle u = Aspose.PSD.Rectangle.Union(layer.ammo(), full.UserMaskRectangle);
            ChunkedByteArray output = new ChunkedByteArray(u.Height * u.Width);

            for (int x = u.Left; x < u.Right; x++)
            {
                int sxi = x - full.UserMaskRectangle.Left;
                int oix = x - u.Left;
                for (int y = u.Top; y < u.Bottom; y++)
                {
                    int syi = (sxi + (y - full.UserMaskRectangle.Top) * full.UserMaskRectangle.Width);
                    int outIndex = (oix + (y - u.Top) * u.Width);

                    if (full.UserMaskRectangle.Contains(x, y))
                    {
                        output[outIndex] = full.UserMaskData[syi];
                    }
                    else
                    {
                        output[outIndex] = 0xff;
                    }
                }
            }

            Aspose.PSD.FileFormats.Psd.Layers.LayerMaskData lm = full.amof();
            lm.amod(output);
            lm.MaskRectangle = u;

            return lm;
        }

        return layer.LayerMaskData;
    }
}
