/*
 * Abstract base for image exporters that report save support and must supply LoadMetaImage. The
 * page-event helpers pass this object, and the page and container for RaisePageEvent, to the
 * shared script engine along with its resource stream.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
internal abstract class PageEventBase : ImageExporterBase {

    protected abstract SelneNo.FileFormats.Emf.MetaImage LoadMetaImage();

    protected PageEventBase() {
    }

    protected override bool SupportsSave() {
        return true;
    }

    protected void RaisePageEvent(Aspose.Rendering.GarmenixPage page, MetaImageContainer container) {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", new object[] { this, page, container });
    }

    private bool CheckPageEvent() {
        // The engine result is unboxed to bool, so a null result throws NullReferenceException and
        // a non-bool result throws InvalidCastException.
        return (bool)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", new object[] { this });
    }
}
