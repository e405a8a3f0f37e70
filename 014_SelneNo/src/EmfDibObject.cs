/*
 * Holds a WMF device-independent bitmap together with an EmfDibColors color-usage value for an EMF
 * object, exposed through plain get and set methods with no checks.
 */
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class EmfDibObject : MetaObject
{
    private EmfDibColors colorUsage;

    private WmfDeviceIndependentBitmap bitmap;
    public EmfDibColors GetColorUsage() => colorUsage;

    public void SetColorUsage(EmfDibColors value) => 
        colorUsage = value;

    public WmfDeviceIndependentBitmap GetBitmap() => bitmap;

    public void SetBitmap(WmfDeviceIndependentBitmap value) => 
        bitmap = value;
}
