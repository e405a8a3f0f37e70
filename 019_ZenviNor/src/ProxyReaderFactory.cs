/*
 * Factory that maps each object kind to its reader or writer class. Each Create method builds a
 * new handler over a fresh, empty CAD object of the matching kind, passing on the requested type
 * and context unchanged. CreateHeaderReader instead wraps the raw header bytes with the document
 * and shared context. Each call returns a new instance, and nothing is cached between calls.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Creates DWG object readers.
/// </summary>
internal sealed class ProxyReaderFactory : ObjectReaderFactory
{

    #region Public Methods

    /// <inheritdoc />
    public override DwgObjectReader CreateProxyReader(AcDbObjectType type, DimensionData context)
    {
        // The handler owns this new proxy entity, which starts empty.
        return new ProxyEntityReader(new ZenviNor.FileFormats.Cad.CadObjects.CadAcadProxyEntity(), type, context);
    }

    /// <inheritdoc />
    public override DwgObjectReader CreateProxyObjectReader(AcDbObjectType type, DimensionData context)
    {
        // Proxy objects get a separate handler and an empty CadProxyObject, not the proxy entity
        // used above.
        return new HeaderFlagsWriter(new CadProxyObject(), type, context);
    }

    /// <inheritdoc />
    public override DwgObjectReader CreateMTextReader(AcDbObjectType type, DimensionData context)
    {
        return new MTextSerializer(new ZenviNor.FileFormats.Cad.CadObjects.CadMText(), type, context);
    }

    /// <inheritdoc />
    public override DwgObjectReader CreateAttribReader(AcDbObjectType type, DimensionData context)
    {
        // Attributes are handled by MTextRecord around a new CadAttrib.
        return new MTextRecord(new ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttrib(), type, context);
    }

    /// <inheritdoc />
    public override DwgObjectReader CreateAttDefReader(AcDbObjectType type, DimensionData context)
    {
        return new AttDefMTextWriter(new ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttDef(), type, context);
    }

    /// <inheritdoc />
    public override DwgObjectReader CreateMLineStyleReader(AcDbObjectType type, DimensionData context)
    {
        return new MLineStyleData(new ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleObject(), type, context);
    }

    /// <inheritdoc />
    public override CadHeaderReader CreateHeaderReader(byte[] content, CadDocument2 context, DimensionData commonContext)
    {
        // The only method that takes raw bytes and both contexts instead of a type and one
        // context.
        return new PayloadReader6(content, context, commonContext);
    }

    /// <inheritdoc />
    public override DwgObjectReader CreateDetailViewStyleReader(AcDbObjectType type, DimensionData context)
    {
        // Detail view styles use LayerPropertiesUpdater over a new DetailViewStyle.
        return new LayerPropertiesUpdater(new DetailViewStyle(), type, context);
    }

    /// <inheritdoc />
    public override DwgObjectReader CreateSectionViewStyleReader(AcDbObjectType type, DimensionData context)
    {
        return new SectionViewStyleWriter(new ZenviNor.FileFormats.Cad.CadObjects.CadSectionViewStyle(), type, context);
    }
    #endregion
}
