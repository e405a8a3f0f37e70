/*
 * Turns a WMF create-pattern-brush object into a device-independent bitmap record and registers it
 * in the object table under the brush's index. The header copies planes, size and a mapped bit
 * count from the brush's bitmap, and uses uncompressed RGB with a 40-byte header. The pattern
 * bytes serve as both the image data and its declared size.
 */
using System;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class PatternBrushRecordHandler2 : WmfObjectHandler
{
    public override void ProcessObject(WmfObject wmfObject, bool update, IBorderSettings settings)
    {
        WmfCreatePatternBrush patternBrush = wmfObject as WmfCreatePatternBrush;
        // Any other object type throws an ArgumentException whose message names this handler and
        // the type received.
        if (patternBrush == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }

        WmfDeviceIndependentBitmap bitmap = new WmfDeviceIndependentBitmap
        {
            Header = new WmfBitmapInfoHeader
            {
                Planes = patternBrush.Bitmap.Planes,
                Width = patternBrush.Bitmap.Width,
                Height = patternBrush.Bitmap.Height,
                BitCount = WmfBitmapConverter.MapBitCount(patternBrush.Bitmap.BitsPixel),
                ColorImportant = 0,
                ColorUsed = 0,
                Compression = WmfCompression.BI_RGB,
                HeaderSize = 40,
                ImageSize = patternBrush.Pattern.Length
            },
            AData = patternBrush.Pattern
        };

        DeviceIndependentBitmapRecord record = new DeviceIndependentBitmapRecord();
        record.SetColorUsage(EmfDibColors.DIB_RGB_COLORS);
        record.SetDibBitmap(bitmap);
        settings.GetStyle().GetObjectTable().Register(patternBrush.Index, record);
    }
}
