/// <summary>
/// Registers the drawing entity handlers.
/// </summary>
[Metadata(ConfigKey.Initializer)]
internal sealed class ServiceRegistrar
{
    /// <summary>
    /// Registers 44 handlers with EntityHandlerRegistry, each newly constructed with no arguments.
    /// The method keeps no state and has no guard, so each call repeats every registration.
    /// </summary>
    internal static void RegisterServices()
    {
        // Registration follows this list exactly. Nothing here sorts or removes duplicates, so any
        // precedence between handlers comes from this order and from how the registry treats it.
        EntityHandlerRegistry.Register(new DgnUnderlayHandler());
        EntityHandlerRegistry.Register(new CadEntityHandler4());
        EntityHandlerRegistry.Register(new AcadProxyEntityHandler());
        EntityHandlerRegistry.Register(new Cad3DFaceConverter());
        EntityHandlerRegistry.Register(new SolidEntity2());
        EntityHandlerRegistry.Register(new CadArcSweepCalculator());
        EntityHandlerRegistry.Register(new CircleEntityHandler());
        EntityHandlerRegistry.Register(new AttDefConverter());
        EntityHandlerRegistry.Register(new DimensionEntityConverter());
        EntityHandlerRegistry.Register(new ArcDimension());
        EntityHandlerRegistry.Register(new EllipseExporter());
        EntityHandlerRegistry.Register(new ExtrudedSurfaceType());
        EntityHandlerRegistry.Register(new HatchEntityConverter());
        EntityHandlerRegistry.Register(new HelixConverter());
        EntityHandlerRegistry.Register(new InsertEntityHandler());
        EntityHandlerRegistry.Register(new CadLeaderConverter());
        EntityHandlerRegistry.Register(new LineEntityConverter2());
        EntityHandlerRegistry.Register(new LwPolylineConverter());
        EntityHandlerRegistry.Register(new MeshConverter());
        EntityHandlerRegistry.Register(new MLeaderEntityHandler());
        EntityHandlerRegistry.Register(new MTextEntityConverter());
        EntityHandlerRegistry.Register(new CadMultiLineConverter());
        EntityHandlerRegistry.Register(new PlaneSurfaceEntity2());
        EntityHandlerRegistry.Register(new PointEntityConverter2());
        EntityHandlerRegistry.Register(new PolylineConverter());
        EntityHandlerRegistry.Register(new CadRasterImageRenderer());
        EntityHandlerRegistry.Register(new RayEndPointCalculator());
        EntityHandlerRegistry.Register(new CadRevolvedSurfaceEntity());
        EntityHandlerRegistry.Register(new CadSolidConverter());
        EntityHandlerRegistry.Register(new ShapeEntityBuilder());
        EntityHandlerRegistry.Register(new SplineConverter2());
        EntityHandlerRegistry.Register(new SweptSurfaceHandler2());
        EntityHandlerRegistry.Register(new AcadTableEntityHandler());
        EntityHandlerRegistry.Register(new CadTextConverter());
        EntityHandlerRegistry.Register(new TraceHandler());
        EntityHandlerRegistry.Register(new ViewportHandler());
        EntityHandlerRegistry.Register(new XLineGeometry());
        EntityHandlerRegistry.Register(new WipeoutConverter());
        EntityHandlerRegistry.Register(new RegionEntityConverter());
        EntityHandlerRegistry.Register(new BodyEntityHandler());
        EntityHandlerRegistry.Register(new ToleranceEntityHandler());
        EntityHandlerRegistry.Register(new Ole2FrameHandler());
        EntityHandlerRegistry.Register(new AttribEntityType());
        // Adding a handler means adding one more Register call with a new instance. The calls run
        // in sequence, so an exception from a constructor or from Register stops the registrations
        // after it.
        EntityHandlerRegistry.Register(new CadEntityHandler5());
    }
}
