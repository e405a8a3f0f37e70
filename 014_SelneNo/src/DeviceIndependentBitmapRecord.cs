/*
 * Holds a metafile record's color-usage value and device-independent bitmap, each stored and read
 * through plain accessors without checks.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class DeviceIndependentBitmapRecord : SelneNo.FileFormats.Emf.MetaObject
{
    private EmfDibColors colorUsage;
    private WmfDeviceIndependentBitmap dibBitmap;
    public DeviceIndependentBitmapRecord()
    {
    }

    public EmfDibColors GetColorUsage()
    {
        return this.colorUsage;
    }

    public void SetColorUsage(EmfDibColors value)
    {
        this.colorUsage = value;
    }

    public WmfDeviceIndependentBitmap GetDibBitmap()
    {
        return this.dibBitmap;
    }

    public void SetDibBitmap(WmfDeviceIndependentBitmap value)
    {
        this.dibBitmap = value;
    }
}
