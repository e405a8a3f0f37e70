/*
 * Reads a stream into a CadDocument2 in two passes and acts as the factory that supplies a reader
 * for each object kind the second pass asks for. ReadDwg first runs ImageReader2 over the stream.
 * It then passes the code page from the conversion options to the load options' style. Finally it
 * hands the stream to ObjectWriterBase2 together with this instance, so that pass can call back
 * into the Create methods. Each Create method pairs a newly constructed, empty CAD object with the
 * reader class for that kind, the type tag and the load options. The class keeps no state between
 * calls.
 */
using System;
using System.IO;
using System.Threading;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Has no fields, so one instance can be passed to the processor as its reader source and reused
/// for any number of objects. The overridden Create methods are declared by the base class.
/// </summary>
internal sealed class DwgReader : DwgObjectReaderFactory
{
    /// <summary>
    /// A failure in any step is rethrown as a plain Exception, including a cancellation raised
    /// inside Process, so callers can tell failures apart only by message text.
    /// </summary>
    public override void ReadDwg(Stream stream, CadDocument2 objects, DimensionData loadOptions, CancellationToken cancellationToken)
    {
        Exception ex = null;
        // Both readers below get this same ConversionOptions instance, so any setting the first
        // pass stores in it is seen by the code-page step and by object processing.
        ConversionOptions options = new ConversionOptions(loadOptions);
        try
        {
            // Runs first and its return value is not kept; only its effects on the stream, options
            // and objects carry forward to the next two lines.
            new ImageReader2(stream, options, objects).ReadBody();
            // The code page is read from options only after the body pass has run, so a value set
            // during that pass is the one handed to the style.
            loadOptions.GetStyle().ddsj(options.GetCodePage());
            // Passing this lets the processor obtain a reader for each object type through the
            // Create methods below. The token is only forwarded here, so any cancellation check
            // happens inside Process.
            new ObjectWriterBase2(stream, options, objects, loadOptions, this).Process(cancellationToken);
        }
        catch (Exception ex1)
        {
            // The caught exception is kept in the local only to build the message on the next
            // line.
            ex = ex1;
            // The new message is a resource string followed by the original message. The original
            // exception is not passed as an inner exception, so its type and stack trace are not
            // in what the caller receives.
            throw new Exception(ResourceStrings2.GetString(-923298233) + ex.Message);
        }
    }

    /// <summary>
    /// Unlike the other members, this one is not an override and returns a header reader. The
    /// argument order changes on the way through: loadOptions goes to the constructor before
    /// codepage, and the CadDocument2 arrives under the name bitStream.
    /// </summary>
    public CadHeaderReader2 CreateFromBytes(byte[] dataBytes, CadDocument2 bitStream, CodePages codepage, DimensionData loadOptions)
    {
        return new CadHeaderReader2(dataBytes, bitStream, loadOptions, codepage);
    }

    /// <summary>
    /// The buffer, handle and container are passed through unchanged to TypedValueReader2 together
    /// with the load options.
    /// </summary>
    public override CadXdataReader CreateExtendedObjectReader(
      BitBuffer serializerCommon,
      long dictionaryItemHandle,
      CadXdataContainer xdataContainer,
      DimensionData loadOptions)
    {
        return new TypedValueReader2(serializerCommon, dictionaryItemHandle, xdataContainer, loadOptions);
    }

    /// <summary>
    /// Proxy objects are read into a fresh CadAcadProxyEntity, with the caller's type tag kept.
    /// </summary>
    public override DwgObjectReader CreateProxyReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new ApplicationEntityDefaults(new CadAcadProxyEntity(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateBlockReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new CadBlockEntityReader2(new CadBlockNameEntity(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateVPortReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new VPortTableReader(new CadVportTableObject(), objectType, loadOptions);
    }

    /// <summary>
    /// The viewport header reader and the viewport reader below both fill a new CadViewport, each
    /// through a different reader class.
    /// </summary>
    public override DwgObjectReader CreateViewPortHeaderReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new VisibilityFlagWriter(new CadViewport(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateViewPortReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new ViewportEntityWriter(new CadViewport(), objectType, loadOptions);
    }

    /// <summary>
    /// This R11 reader and the R11 polyline and vertex readers below are the only ones that also
    /// receive this factory. Its target object is a CadDimensionOrdinate, the same kind the
    /// ordinate reader below uses.
    /// </summary>
    public override DwgObjectReader CreateR11CommonDimensionReader(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new CadPolylineEntity(new CadDimensionOrdinate(), objectType, loadOptions, this);
    }

    public override DwgObjectReader CreateDimensionOrdinateReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new DimensionDataMapper(new CadDimensionOrdinate(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateDimensionLinearReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new DimensionDataBinder(new CadRotatedDimension(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateDimensionAlignedReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new DimensionSync2(new CadAlignedDimension(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateDimensionAng3PtReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new DimensionSync(new CadAngularDimension(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateDimensionAng2LnReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new DimensionEntityAdapter(new Cad2LineAngularDimension(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateDimensionRadiusReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new DimensionEntityMapper(new CadRadialDimension(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateDimensionDiameterReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new DimensionDataSync(new CadDiametricDimension(), objectType, loadOptions);
    }

    /// <summary>
    /// Fills the same CadPolyline kind as CreatePolylineReader but through a different reader
    /// class, and also receives this factory.
    /// </summary>
    public override DwgObjectReader CreateR11CommonPolylineReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new PolylineEntityWriter(new CadPolyline(), objectType, loadOptions, this);
    }

    public override DwgObjectReader CreatePolyline3DReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new MLineStyleMapper(new CadPolyline3D(), objectType, loadOptions);
    }

    public override DwgObjectReader CreatePolyFaceMeshReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new PolyfaceMeshHandler(new CadPolyFaceMesh(), objectType, loadOptions);
    }

    public override DwgObjectReader CreatePolygonMeshReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new PolylineEntityAdapter(new CadPolygonMesh(), objectType, loadOptions);
    }

    public override DwgObjectReader CreatePolylineReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new PolylineEntity(new CadPolyline(), objectType, loadOptions);
    }

    public override DwgObjectReader CreatePointReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new PointEntityHandler(new CadPoint(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateCircleReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new CircleEntityCodec(new CadCircle(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateLineReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new EntityGeometryHandler(new ZenviNor.FileFormats.Cad.CadObjects.CadLine(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateTextReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new TextStyleHandler(new CadText(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateArcReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new ArcEntityConverter(new CadArc(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateSolidReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new QuadCornerHandler(new CadSolid(), objectType, loadOptions);
    }

    /// <summary>
    /// End-of-block records are read into a CadBlockNameEntity, the same object kind as
    /// CreateBlockReader, but through ActionHandler instead.
    /// </summary>
    public override DwgObjectReader CreateEndBlockReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new ActionHandler(new CadBlockNameEntity(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateInsertReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new BlockInsertEntity(new CadInsertObject(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateAttDefReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new AttributeDefinitionHandler(new CadAttDef(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateAttribReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new TextEntityReader(new CadAttrib(), objectType, loadOptions);
    }

    /// <summary>
    /// Sequence-end markers get their own empty CadSeqend, with the caller's type tag kept.
    /// </summary>
    public override DwgObjectReader CreateSeqendReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new DelegatingObjectHandler(new CadSeqend(), objectType, loadOptions);
    }

    /// <summary>
    /// The R11 vertex reader fills a Cad2DVertex, as CreateVertex2dReader does, but through a
    /// different reader class that also receives this factory.
    /// </summary>
    public override DwgObjectReader CreateR11CommonVertexReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new MeshVertexSource2(new Cad2DVertex(), objectType, loadOptions, this);
    }

    /// <summary>
    /// Face-mesh vertices and 3D vertices, on the next method, share the PolylineWidthEntity reader
    /// class; only the object instance differs.
    /// </summary>
    public override DwgObjectReader CreateVertexPfaceReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new PolylineWidthEntity(new CadVertexPolyFaceMesh(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateVertex3dReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new PolylineWidthEntity(new Cad3DVertex(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateVertex2dReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new WidthVertexHandler(new Cad2DVertex(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateFaceRecordReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new MeshVertexSetter(new CadFaceRecord(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateFace3dReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new CornerPointsHandler(new Cad3DFace(), objectType, loadOptions);
    }

    /// <summary>
    /// objectType is ignored and BLOCK_HEADER is passed instead, so the reader's tag is fixed
    /// whatever the caller supplies. The LTYPE, APPID and DIMSTYLE readers below do the same, while
    /// the layer, style, view, UCS and vport readers pass the caller's tag through.
    /// </summary>
    public override DwgObjectReader CreateBlockHeaderReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new BlockTableRecord(new CadBlockTableObject(), AcDbObjectType.BLOCK_HEADER, loadOptions);
    }

    public override DwgObjectReader CreateLayerReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new LayerRecordHandler(new CadLayerTable(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateStyleReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new TextStyleSerializer(new CadStyleTableObject(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateLTypeReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        // The tag is fixed to LTYPE regardless of the objectType argument.
        return new LinetypeRecord(new CadLineTypeTableObject(), AcDbObjectType.LTYPE, loadOptions);
    }

    public override DwgObjectReader CreateViewReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new ViewRecord(new CadViewTableObject(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateUcsReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        return new UcsEntityData(new CadUcsTableObject(), objectType, loadOptions);
    }

    public override DwgObjectReader CreateAppIdReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        // The tag is fixed to APPID regardless of the objectType argument.
        return new AppNameInitializer(new CadAppIdTableObject(), AcDbObjectType.APPID, loadOptions);
    }

    public override DwgObjectReader CreateDimStyleReader(AcDbObjectType objectType, DimensionData loadOptions)
    {
        // The tag is fixed to DIMSTYLE regardless of the objectType argument.
        return new DimensionStyleWriter(new CadDimensionStyleTable(), AcDbObjectType.DIMSTYLE, loadOptions);
    }
}
