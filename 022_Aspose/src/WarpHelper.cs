/*
 * Translates warp settings into a warp type and applies a fixed squash-and-restore resize to pixel
 * data. MapWarpStyle depends only on the style, the rotation and the sign of the value.
 * ApplyDistortionScale round-trips the pixels through a temporary layer.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.Warp;

internal static class WarpHelper
{
    internal static WarpType MapWarpStyle(WarpSettings settings)
    {
        var wType = WarpType.None;
        // A zero value gives None for every style. Only Arc and Arch use the sign: Arc, vertical,
        // value -20 gives ArchRight. Rise maps opposite to ArcUpper (horizontal gives ArchLeft),
        // and any style not listed below stays None.
        if (settings.Value != 0)
        {
            var isHorizontal = settings.Rotate == Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpRotates.Horizontal;
            switch (settings.Style)
            {
                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.Arc:
                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.Arch:
                    wType = isHorizontal ? (settings.Value > 0 ? WarpType.ArchUp : WarpType.ArchDown) : (settings.Value > 0? WarpType.ArchLeft : WarpType.ArchRight);
                    break;

                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.ArcUpper: 
                    wType = isHorizontal ? WarpType.ArchUp : WarpType.ArchLeft;
                    break;

                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.ArcLower: 
                    wType = isHorizontal ? WarpType.ArchDown : WarpType.ArchRight;
                    break;

                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.Bulge:
                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.Flag:
                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.Fish: 
                    wType = isHorizontal ? WarpType.Horizontal : WarpType.Vertical;
                    break;

                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.Rise: 
                    wType = isHorizontal ? WarpType.ArchLeft : WarpType.ArchUp;
                    break;

                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.Wave:
                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.Twist: 
                    wType = WarpType.Wave;
                    break;

                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.Squeeze: 
                case Aspose.PSD.FileFormats.Psd.Layers.Warp.WarpStyles.Inflate: 
                    wType = WarpType.None;
                    break;
            }
        }

        return wType;
    }

    internal static PixelsData ApplyDistortionScale(PixelsData source, bool fancy)
    {
        // The pixels go into a temporary layer sized to the source bounds, are resized, and are
        // then resized back to the original size centre to centre. With fancy, a 200×100 image
        // goes to 140×100 and back. Otherwise the width is scaled by 1.13 and the height by 0.65,
        // truncated to whole pixels, before being restored.
        using (var layer = new Layer())
        {
            layer.Bottom = source.Bounds.Height;
            layer.Right = source.Bounds.Width;
            layer.SaveArgb32Pixels(source.Bounds, source.Pixels);
            if (fancy)
            {
                layer.Resize((int)(layer.Width * 0.7), layer.Height);
                layer.Resize(source.Bounds.Width, source.Bounds.Height, ResizeType.CenterToCenter);
            }
            else
            {
                layer.Resize((int)(layer.Width * 1.13), (int)(layer.Height * 0.65));
                layer.Resize(source.Bounds.Width, source.Bounds.Height, ResizeType.CenterToCenter);
            }
            // The result is read before the using block disposes the layer, so the returned data
            // does not depend on the layer afterwards.
            return new PixelsData(layer.LoadArgb32Pixels(layer.Bounds), layer.Bounds);
        }
    }
}
