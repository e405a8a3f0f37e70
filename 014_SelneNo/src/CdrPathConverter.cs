/// <summary>
/// Turns a CDR path object into a clip path. CreateClipPath builds a CdrPath from the object's
/// points and point types and hands it to CdrPathBuilder. It returns null for any object that is
/// not a CdrPathObject, and EndObject does nothing.
/// </summary>
internal sealed class CdrPathConverter : CdrClipPathBase {
    public CdrPathConverter() {
    }

    internal override void EndObject(CdrRasterizer renderer, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject) {
    }

    protected override Aspose.Rendering.GarmenixPath CreateClipPath(SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, CdrRasterizer renderer) {
        SelneNo.FileFormats.Cdr.Objects.CdrPathObject pathObject = cdrObject as SelneNo.FileFormats.Cdr.Objects.CdrPathObject;
        if (pathObject == null) {
            return null;
        }
        return CdrPathBuilder.CreatePath(CdrPath.CreateFromPoints(pathObject.Points, pathObject.PointTypes), true);
    }
}
