/// <summary>
/// Maps each STEP item type to its entity name by looking up a resource string with a fixed key for
/// each case. Only ComplexItem, and any value without a case of its own, throw instead of returning
/// a name.
/// </summary>
internal static class StepItemTypeExtensions
{
    /// <summary>
    /// Each call does one resource lookup and no caching happens here, so repeated calls for the
    /// same type look up the same key again.
    /// </summary>
    public static string ToStepName(this ZenviNor.FileFormats.Stp.Items.StepItemType type)
    {
        // Every case returns at once, so no case falls through. A new enum member with no case
        // added here throws at run time instead of failing to compile.
        switch (type)
        {
            // Each key is tied to one case, so moving a key to another case would change the name
            // written for that type without any other error.
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ProductDefinitionFormation:
                return ResourceStrings2.GetString(-923433895);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ProductDefinition:
                return ResourceStrings2.GetString(-923433978);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ShapeRepresentationRelationship:
                return ResourceStrings2.GetString(-923433955);
            // The enum member is spelled as it is declared, and the case must match that exact
            // member.
            case ZenviNor.FileFormats.Stp.Items.StepItemType.AdavncedBrepShapeRepresentation:
                return ResourceStrings2.GetString(-923433531);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ManifoldSolidBrep:
                return ResourceStrings2.GetString(-923433556);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ClosedShell:
                return ResourceStrings2.GetString(-923433598);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.OpenShell:
                return ResourceStrings2.GetString(-923433569);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ShapeDefinitionRepresentation:
                return ResourceStrings2.GetString(-923433618);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ProductDefinitionShape:
                return ResourceStrings2.GetString(-923433656);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ShapeRepresentation:
                return ResourceStrings2.GetString(-923433687);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.GeometricallyBoundedWireframeShapeRepresentation:
                return ResourceStrings2.GetString(-923433714);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.TessellatedShapeRepresentation:
                return ResourceStrings2.GetString(-923433277);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.TriangulatedSurfaceSet:
                return ResourceStrings2.GetString(-923433300);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ComplexTriangulatedSurfaceSet:
                return ResourceStrings2.GetString(-923433331);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.GeometricCurveSet:
                return ResourceStrings2.GetString(-923433354);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.PolyLoop:
                return ResourceStrings2.GetString(-923433396);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.Product:
                return ResourceStrings2.GetString(-923433380);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.Representation:
                return ResourceStrings2.GetString(-923433426);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ValueRepresentationItem:
                return ResourceStrings2.GetString(-923433415);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.SphericalSurface:
                return ResourceStrings2.GetString(-923433447);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.BoundedSurface:
                return ResourceStrings2.GetString(-923432975);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ConicalSurface:
                return ResourceStrings2.GetString(-923433013);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.BSplineSurface:
                return ResourceStrings2.GetString(-923433051);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ToroidalSurface:
                return ResourceStrings2.GetString(-923433026);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.AdvancedFace:
                return ResourceStrings2.GetString(-923433065);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.AxisPlacement2D:
                return ResourceStrings2.GetString(-923433117);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.AxisPlacement3D:
                return ResourceStrings2.GetString(-923433094);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.BSplineCurveWithKnots:
                return ResourceStrings2.GetString(-923433135);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.BSplineSurfaceWithKnots:
                return ResourceStrings2.GetString(-923433167);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.RationalBSplineSurface:
                return ResourceStrings2.GetString(-923433185);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.CartesianPoint:
                return ResourceStrings2.GetString(-923428609);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.Circle:
                return ResourceStrings2.GetString(-923428663);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.CoordinatesList:
                return ResourceStrings2.GetString(-923428644);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.CylindricalSurface:
                return ResourceStrings2.GetString(-923428683);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.SurfaceOfLinearExtrusion:
                return ResourceStrings2.GetString(-923428725);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.Direction:
                return ResourceStrings2.GetString(-923428759);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.EdgeCurve:
                return ResourceStrings2.GetString(-923428743);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.EdgeLoop:
                return ResourceStrings2.GetString(-923428792);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.Ellipse:
                return ResourceStrings2.GetString(-923428776);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.FaceBound:
                return ResourceStrings2.GetString(-923428822);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.FaceOuterBound:
                return ResourceStrings2.GetString(-923428807);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.FaceSurface:
                return ResourceStrings2.GetString(-923428846);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.FacetedBrep:
                return ResourceStrings2.GetString(-923428369);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.FacetedBrepShapeRepresentation:
                return ResourceStrings2.GetString(-923428356);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ManifoldSurfaceShapeRepresentation:
                return ResourceStrings2.GetString(-923428444);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ShellBasedSurfaceModel:
                return ResourceStrings2.GetString(-923428472);
            // Line uses its key in the same way as the other cases. Only the key differs, not the
            // handling.
            case ZenviNor.FileFormats.Stp.Items.StepItemType.Line:
                return ResourceStrings2.GetString(-923308859);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.OrientedEdge:
                return ResourceStrings2.GetString(-923428504);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.Plane:
                return ResourceStrings2.GetString(-923428540);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.Vector:
                return ResourceStrings2.GetString(-923428536);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.VertexPoint:
                return ResourceStrings2.GetString(-923428517);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.VertexLoop:
                return ResourceStrings2.GetString(-923428568);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.TrimmedCurve:
                return ResourceStrings2.GetString(-923428602);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.SurfaceCurve:
                return ResourceStrings2.GetString(-923428590);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.PCurve:
                return ResourceStrings2.GetString(-923428114);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.DefinitionalRepresentation:
                return ResourceStrings2.GetString(-923428111);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.StyledItem:
                return ResourceStrings2.GetString(-923428129);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.PresentationStyleAssignment:
                return ResourceStrings2.GetString(-923428179);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.SurfaceStyleUsage:
                return ResourceStrings2.GetString(-923428215);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.SurfaceSideStyle:
                return ResourceStrings2.GetString(-923428241);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.SurfaceStyleFillArea:
                return ResourceStrings2.GetString(-923428282);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.FillAreaStyle:
                return ResourceStrings2.GetString(-923428264);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.FillAreaStyleColour:
                return ResourceStrings2.GetString(-923428302);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ColourRGB:
                return ResourceStrings2.GetString(-923428331);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.DraughtingPreDefinedColour:
                return ResourceStrings2.GetString(-923427868);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.DraughtingPreDefinedCurveFont:
                return ResourceStrings2.GetString(-923427904);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.RepresentationRelationship:
                return ResourceStrings2.GetString(-923427928);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.RepresentationRelationshipWithTransformation:
                return ResourceStrings2.GetString(-923427946);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ItemDefinedTransformation:
                return ResourceStrings2.GetString(-923428032);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.CompositeCurve:
                return ResourceStrings2.GetString(-923428050);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.CompositeCurveSegment:
                return ResourceStrings2.GetString(-923428040);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.CurveStyle:
                return ResourceStrings2.GetString(-923428070);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.TriangulatedFace:
                return ResourceStrings2.GetString(-923427608);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ComplexTriangulatedFace:
                return ResourceStrings2.GetString(-923427648);
            case ZenviNor.FileFormats.Stp.Items.StepItemType.TessellatedShell:
                return ResourceStrings2.GetString(-923427680);
            // ComplexItem has no single name of its own, so it shares the default branch and
            // throws like an unlisted value.
            case ZenviNor.FileFormats.Stp.Items.StepItemType.ComplexItem:
            default:
                // The message is a resource string followed by the enum's ToString, which gives
                // the member name, or the number for a value the enum does not define.
                throw new System.InvalidOperationException(ResourceStrings2.GetString(-923427656) + type.ToString());
        }
    }
}
