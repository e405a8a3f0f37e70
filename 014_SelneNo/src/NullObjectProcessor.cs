/// <summary>
/// Does nothing when an object's drawing ends, and returns null as the clip path.
/// </summary>
internal sealed class NullObjectProcessor : ClipGraphicObjectBase {
    internal override void EndDrawObject(CdrRenderContext context, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject) {
    }
    protected override CompositeShape CreateClipPath(SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, CdrRenderContext context) {
        return null;
    }
}
