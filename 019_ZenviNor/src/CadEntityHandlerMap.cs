/*
 * Maps each concrete CAD entity type to a handler instance. The constructor builds the table once,
 * and after that FindEntityHandler only reads from it. FindEntityHandler looks up the exact
 * runtime type of the entity it is given and returns the registered CadEntityHandler, or null if
 * there is none, so callers must handle null. Because matching uses the exact type, related types
 * such as the underlay and polyline variants each need their own entry.
 */
using System;
using System.Collections;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadEntityHandlerMap
{
    /// <summary>
    /// Keys are System.Type objects and values are stored untyped. Values are cast to
    /// CadEntityHandler only at lookup, so a registered object that isn't one fails there with
    /// InvalidCastException rather than here.
    /// </summary>
    private readonly Hashtable _converters = new Hashtable();

    /// <summary>
    /// Hashtable.Add throws ArgumentException on a duplicate key, so registering a type twice makes
    /// construction fail. Each Add creates its own handler instance, so types that share a handler
    /// class, such as the four underlay types, still hold separate objects. The order of
    /// registration has no effect on lookup.
    /// </summary>
    public CadEntityHandlerMap()
    {
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex), new Vertex2DExporter());
        _converters.Add(typeof(Cad2LineAngularDimension), new AngularDimensionSerializer());
        _converters.Add(typeof(Cad3DFace), new Cad3DFaceSerializer());
        _converters.Add(typeof(Cad3DSolid), new Cad3DSolidHandler());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad3DVertex), new Vertex3DWriter());
        _converters.Add(typeof(CadAcadProxyEntity), new CadAcadProxyEntitySerializer());
        _converters.Add(typeof(CadAcidBlockReferenceEntity), new AcidBlockReferenceWriter());
        _converters.Add(typeof(CadAlignedDimension), new DimensionEntityWriter());
        _converters.Add(typeof(CadAngularDimension), new CadAngularDimensionHandler());
        _converters.Add(typeof(CadArc), new CadArcHandler());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttDef), new CadAttDefWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttrib), new CadAttribWriter());
        _converters.Add(typeof(CadBody), new BodyEntityWriter());
        _converters.Add(typeof(CadCircle), new CadCircleHandler());
        _converters.Add(typeof(CadCoordinationModel), new CoordinationModelWriter());
        _converters.Add(typeof(CadDiametricDimension), new DiametricDimensionWriter());
        _converters.Add(typeof(CadDimensionOrdinate), new CadDimensionOrdinateSerializer());
        _converters.Add(typeof(CadEllipse), new EllipseWriter());
        _converters.Add(typeof(CadExtrudedSurface), new ExtrusionWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadFaceRecord), new EntityFaceWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch), new HatchWriter());
        _converters.Add(typeof(CadHelix), new EntityWriter9());
        _converters.Add(typeof(CadInsertObject), new InsertObjectWriter());
        _converters.Add(typeof(CadLeader), new CadLeaderWriter());
        _converters.Add(typeof(CadLight), new CadLightWriter());
        _converters.Add(typeof(CadLine), new LineWriter2());
        _converters.Add(typeof(CadLoftedSurface), new LoftedSurfaceWriter());
        _converters.Add(typeof(CadLwPolyline), new LwPolylineTagWriter());
        _converters.Add(typeof(CadMesh), new CadMeshWriter());
        _converters.Add(typeof(CadMLeaderStyle), new CadMLeaderStyleWriter2());
        _converters.Add(typeof(CadMLeader), new MLeaderWriter());
        _converters.Add(typeof(CadMText), new MTextEntityWriter());
        _converters.Add(typeof(CadMultiLine), new CadMultiLineHandler());
        _converters.Add(typeof(CadOle2Frame), new Ole2FrameWriter());
        _converters.Add(typeof(CadOleFrame), new OleFrameWriter());
        _converters.Add(typeof(CadPlaneSurface), new CadPlaneSurfaceWriter());
        _converters.Add(typeof(CadPoint), new CadPointWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadPolygonMeshVertex), new PolygonMeshEntityWriter());
        _converters.Add(typeof(CadRadialDimension), new CadRadialDimensionHandler());
        _converters.Add(typeof(CadRasterImage), new RasterImageWriter());
        _converters.Add(typeof(CadRay), new RayEntityWriter());
        _converters.Add(typeof(CadRegion), new RegionWriter());
        _converters.Add(typeof(CadRevolvedSurface), new RevolvedSurfaceWriter());
        _converters.Add(typeof(CadRotatedDimension), new RotatedDimensionWriter());
        _converters.Add(typeof(CadSection), new SectionEntityWriter());
        _converters.Add(typeof(CadSeqend), new CadEntityWriter());
        _converters.Add(typeof(CadShape), new CadShapeWriter());
        _converters.Add(typeof(CadSolid), new CadSolidWriter());
        _converters.Add(typeof(CadSpline), new CadSplineEntityWriter());
        _converters.Add(typeof(CadSun), new CadSunWriter());
        _converters.Add(typeof(CadSweptSurface), new SweptSurfaceWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.AcadTable.CadTableEntity), new TableEntityWriter());
        _converters.Add(typeof(CadText), new CadTextWriter());
        _converters.Add(typeof(CadTolerance), new ToleranceEntityWriter());
        _converters.Add(typeof(CadTrace), new TraceEntityWriter());
        // The Dgn, Pdf and Dwf underlay types are listed next to CadUnderlay because lookup
        // matches exact runtime types only. Dropping one of these lines would make
        // FindEntityHandler return null for that type.
        _converters.Add(typeof(CadUnderlay), new CadUnderlayWriter());
        _converters.Add(typeof(CadDgnUnderlay), new CadUnderlayWriter());
        _converters.Add(typeof(CadPdfUnderlay), new CadUnderlayWriter());
        _converters.Add(typeof(CadDwfUnderlay), new CadUnderlayWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadVertexPolyFaceMesh), new PolyFaceMeshWriter2());
        _converters.Add(typeof(CadViewport), new ViewportSerializer());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Wipeout.CadWipeoutBase), new WipeoutEntityWriter());
        _converters.Add(typeof(CadXLine), new XLineWriter());
        // For the same exact-type reason, each of the four polyline kinds has its own key and its
        // own CadPolylineHandler instance.
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline3D), new CadPolylineHandler());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline), new CadPolylineHandler());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyFaceMesh), new CadPolylineHandler());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolygonMesh), new CadPolylineHandler());
        // CadWipeout has its own entry next to CadWipeoutBase, because an instance whose runtime
        // type is CadWipeout would not match the CadWipeoutBase key.
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Wipeout.CadWipeout), new WipeoutEntityWriter());
        _converters.Add(typeof(CadArcLengthDimension), new ArcLengthDimensionWriter());
    }

    /// <summary>
    /// Relies on GetType, so a null targetObject throws NullReferenceException, and a subclass of a
    /// registered type gets null unless it has its own entry. For example, a CadPdfUnderlay matches
    /// the CadPdfUnderlay key, not the CadUnderlay key.
    /// </summary>
    public CadEntityHandler FindEntityHandler(CadEntityBase targetObject)
    {
        Type type = targetObject.GetType();
        if (_converters.ContainsKey(type))
        {
            return (CadEntityHandler)_converters[type];
        }
        // Null means there is no handler for this exact type, and callers must check for it before
        // use.
        return null;
    }
}
