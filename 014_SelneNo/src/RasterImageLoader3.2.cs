/*
 * Serves a LayerState's 32-bit pixel ints through the Color, Argb32 and raw-byte loader
 * interfaces. Each load walks the regions yielded by layer.GetPixels().bxlz(area, true). For every
 * region, the loader receives the bounds, the data, the top-left corner and the (Right, Bottom)
 * point. HasPixelData reports the layer's IsTransparent flag. The constructor stores the layer
 * before registering the instance through alt.aceh.
 */
using System;
using SelneNo;
internal sealed class RasterImageLoader3 : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader {
    private readonly LayerState layer;
    public RasterImageLoader3(LayerState layerState) {
        layer = layerState;
        Register();
    }
    public bool IsRawDataAvailable => false;
    /// <summary>
    /// IsRawDataAvailable is false and reading RawDataSettings throws NotSupportedException, yet
    /// LoadRawData below still produces bytes.
    /// </summary>
    public RawDataSettings RawDataSettings => throw new NotSupportedException();
    public int GetBitsPerPixel() {
        return 32;
    }
    public bool HasPixelData() {
        return layer.IsTransparent;
    }
    public void LoadPartialPixels(Rectangle area, IPartialPixelLoader loader) {
        foreach (BufferRegion<int> scanl in layer.GetPixels().bxlz(area, true)) {
            Color[] pixels = ColorUtils.ToColors(scanl.Data);
            loader.Process(scanl.Bounds, pixels, scanl.Bounds.Location, new Point(scanl.Bounds.Right, scanl.Bounds.Bottom));
        }
    }
    public void LoadPartialArgb32Pixels(Rectangle area, IPartialArgb32PixelLoader loader) {
        foreach (BufferRegion<int> scanl in layer.GetPixels().bxlz(area, true)) {
            loader.Process(scanl.Bounds, scanl.Data, scanl.Bounds.Location, new Point(scanl.Bounds.Right, scanl.Bounds.Bottom));
        }
    }
    public void LoadRawData(Rectangle area, RawDataSettings settings, IPartialRawDataLoader loader) {
        foreach (BufferRegion<int> scanl in layer.GetPixels().bxlz(area, true)) {
            // Each int becomes four bytes, most significant first, so 0x80FF2010 yields 0x80,
            // 0xFF, 0x20, 0x10 and the array is four times the region's length.
            byte[] bytes = new byte[scanl.Data.Length * 4];
            int pos = 0;
            int length = scanl.Data.Length;
            for (int i = 0; i < length; i++) {
                int s = scanl.Data[i];
                bytes[pos++] = (byte)(s >> 24);
                bytes[pos++] = (byte)(s >> 16);
                bytes[pos++] = (byte)(s >> 8);
                bytes[pos++] = (byte)s;
            }
            loader.Process(scanl.Bounds, bytes, scanl.Bounds.Location, new Point(scanl.Bounds.Right, scanl.Bounds.Bottom));
        }
    }
    private void Register() {
        alt.aceh(alt.acef(), StringTable.GetString(1522926108), this);
    }
}
