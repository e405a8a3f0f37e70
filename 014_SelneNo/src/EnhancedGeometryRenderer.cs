/*
 * Renders enhanced-geometry shapes whose type is not in KnownNames.Names by handing each element
 * of the enhanced path to its own handler. Objects of other kinds, shapes with a null or empty
 * path, and shapes with a listed type are skipped without touching the context.
 */
using System;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class EnhancedGeometryRenderer : OdObjectVisitor
{
    protected override void VisitObject(VectorRasterizationContext context, global::SelneNo.FileFormats.OpenDocument.OdObject odObject)
    {
        var odEnhancedGeometry = odObject as OdEnhancedGeometry;
        if (odEnhancedGeometry == null)
        {
            return;
        }

        if (odEnhancedGeometry.EnhancedPath == null || odEnhancedGeometry.EnhancedPath.Length == 0)
        {
            return;
        }

        if (IsKnownName(odEnhancedGeometry.Type))
        {
            return;
        }

        // Context flags are set before the rasterizer calls, and the path items are handled
        // between bpmn and bpmo, so every item runs inside that pair.
        context.SetDirty(false);
        context.SetCropped(true);
        context.GetRasterizer().bpmn();
        foreach (var item in odEnhancedGeometry.EnhancedPath)
        {
            OdObjectMapper.CreateHandler(item).Visit(context, item);
        }

        context.GetRasterizer().bpmo();
    }

    /// <summary>
    /// Uses a linear, case-sensitive exact comparison. A null name matches only a null entry in the
    /// list.
    /// </summary>
    private static bool IsKnownName(string name)
    {
        foreach (var item in KnownNames.Names)
        {
            if (item == name)
            {
                return true;
            }
        }

        return false;
    }
}
