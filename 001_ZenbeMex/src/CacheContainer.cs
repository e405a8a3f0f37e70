/*
 * Bundles the per-document geometry, identifier and metadata components, all created together with
 * the container and exposed through the IDocumentContext accessors. Dispose releases the geometry
 * through Dispose and the identifiers through bkyo.
 */
#pragma warning disable 1591

internal sealed class CacheContainer : IDocumentContext, System.IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly wqm geometry = new wqm();

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly StateProvider identifiers = new StateProvider();

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly DataTable2 metadata = new FormatResolver();

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    internal CacheContainer()
    {
        // Logs a fixed StringTable message each time a container is constructed.
        Logger.emqj(StringTable.cgza(1246007688));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IGeometryProvider Geometry()
    {
        return geometry;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IFieldCatalog FieldCatalog()
    {
        // Returns the geometry instance again, so Geometry() and FieldCatalog() hand out one
        // shared object and its state.
        return geometry;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public DataTable2 Metadata()
    {
        return metadata;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IIdentifierLookup Identifiers()
    {
        return identifiers;
    }

    public void Dispose()
    {
        geometry.Dispose();
        identifiers.bkyo();
    }
}
