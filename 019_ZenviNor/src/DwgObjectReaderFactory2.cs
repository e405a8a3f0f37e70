/*
 * Supplies the concrete readers that the DwgFileReader base hands out for each kind of drawing
 * object, plus the entry point that reads a whole stream into a CadDocument2. Most creators build
 * a new, empty model object (leader, hatch, image, surface and so on) and pass it, with the object
 * type code and the shared DimensionData, to a matching reader class. Each call therefore yields a
 * reader bound to its own fresh target. ReadDwg parses first and only then stores the parser's
 * class map on the document.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using System;
using System.IO;
using System.Threading;

/// <summary>
/// No fields are kept, so each call returns an independent reader and one factory instance can
/// serve many reads.
/// </summary>
internal sealed class DwgObjectReaderFactory2 : DwgFileReader
{
    public override CadLeaderHandler CreateLeaderReader(AcDbObjectType type, DimensionData reader)
    {
        return new TextEntityState(new CadLeader(), type, reader);
    }

    public override DwgObjectReader CreateViewReader(AcDbObjectType type, DimensionData reader)
    {
        return new ViewTableRecord(new CadViewTableObject(), type, reader);
    }

    public override DwgObjectReader CreateAcDbPlaceholderReader(AcDbObjectType type, DimensionData reader)
    {
        return new PlaceholderReader(new CadPlaceholderObject(), type, reader);
    }

    public override DwgObjectReader CreateHatchReader(AcDbObjectType type, DimensionData reader)
    {
        return new EmptyEntityStub(new CadHatch(), type, reader);
    }

    /// <summary>
    /// Unlike the typed creators, this one takes no object type and no model object; the reader is
    /// built from the DimensionData alone.
    /// </summary>
    public override SectionedRecord2 CreateNonEntityObjectReader(DimensionData reader)
    {
        return new NonEntityObjectReader(reader);
    }

    public override DwgObjectReader CreateWipeoutReader(AcDbObjectType type, DimensionData reader)
    {
        return new SeekUnsupportedHandler(new CadWipeout(), type, reader);
    }

    public override void ReadDwg(Stream stream, CadDocument2 document, DimensionData reader, CancellationToken cancellationToken)
    {
        DwgDocumentReader val;
        try
        {
            val = new DwgDocumentReader(stream, document, reader);
            // The class map is requested only after ParseDocument returns, so the document context
            // comes from a finished parse; if parsing throws, SetDocumentContext is never reached.
            val.ParseDocument(cancellationToken);
            document.SetDocumentContext(val.GetClassMap());
        }
        catch
        {
            // Any exception from construction, parsing, cancellation or setting the context is
            // replaced here by a general Exception whose message comes from the resource table,
            // and the original is not attached as an inner exception.
            throw new Exception(ResourceStrings2.GetString(-923298950));
        }
    }

    public override DwgObjectReader CreateAttribReader(AcDbObjectType type, DimensionData reader)
    {
        return new NoOpDrawingBase(new CadAttrib(), type, reader);
    }

    public override DwgObjectReader CreateAttDefReader(AcDbObjectType type, DimensionData reader)
    {
        return new EmptyDataHandler(new CadAttDef(), type, reader);
    }

    /// <summary>
    /// The helper is built from the DimensionObject itself rather than from a DimensionData, and
    /// this factory always supplies the null variant.
    /// </summary>
    public override DimensionObject.DimensionHelperBase CreateDimensionHelper(DimensionObject reader)
    {
        return new DimensionObject.NullDimensionHelper(reader);
    }

    public override DwgObjectReader CreateDimStyleReader(AcDbObjectType type, DimensionData reader)
    {
        return new DimensionStyleData2(new CadDimensionStyleTable(), type, reader);
    }

    public override DwgObjectReader CreateImageReader(AcDbObjectType type, DimensionData reader)
    {
        // Raster and embedded images use the same reader class; only the model object passed in
        // differs.
        return new BooleanFlagRecord2(new CadRasterImage(), type, reader);
    }

    public override DwgObjectReader CreateEmbeddedImageReader(AcDbObjectType type, DimensionData reader)
    {
        return new BooleanFlagRecord2(new CadEmbeddedImage(), type, reader);
    }

    public override DwgObjectReader CreateLwPolylineReader(AcDbObjectType type, DimensionData reader)
    {
        return new DefaultShortHandler(new CadLwPolyline(), type, reader);
    }

    /// <summary>
    /// Help objects get a reader over the raw BitStreamReader and, below, a writer over a
    /// CadObjectWriter, with no object type or model object involved.
    /// </summary>
    public override OwnedObjectBase CreateAcDbHelpReader(BitStreamReader reader)
    {
        return new TrailerWriter(reader);
    }

    public override CadParameterSink CreateAcDbHelpWriter(CadObjectWriter reader)
    {
        return new CommandWriter(reader);
    }

    /// <summary>
    /// Here the declared return type is the concrete class that is built, whereas most creators
    /// return the DwgObjectReader base.
    /// </summary>
    public override CadMLeaderWrapper CreateMLeaderReader(AcDbObjectType type, DimensionData reader)
    {
        return new CadMLeaderWrapper(new CadMLeader(), type, reader);
    }

    public override DwgObjectReader CreateVertex2dReader(AcDbObjectType type, DimensionData reader)
    {
        return new ObjectRecordHandler2(new Cad2DVertex(), type, reader);
    }

    public override MLeaderStyleHandler CreateMLeaderStyleReader(AcDbObjectType type, DimensionData reader)
    {
        return new DimensionTextStyle(new CadMLeaderStyleObject(), type, reader);
    }

    /// <summary>
    /// No new model object is made: the reader fills the ContextData already held by the given
    /// CadMLeader, so the entity must exist before its context is read.
    /// </summary>
    public override ContextDataReader CreateAcDbObjectContext(CadMLeader entity, DimensionData reader)
    {
        return new MLeaderContextDataReader(entity.ContextData, reader);
    }

    public override DwgObjectReader CreateXRecordReader(AcDbObjectType type, DimensionData reader)
    {
        return new ByteDataReader(new CadXRecord(), type, reader);
    }

    public override DwgObjectReader CreateRegionReader(AcDbObjectType type, DimensionData reader)
    {
        return new ReactorCodec(new CadRegion(), type, reader);
    }

    public override DwgObjectReader CreateSolid3DReader(AcDbObjectType type, DimensionData reader)
    {
        return new ExtraDataReader2(new Cad3DSolid(), type, reader);
    }

    public override DwgObjectReader CreatePlaneSurfaceReader(AcDbObjectType type, DimensionData reader)
    {
        return new ChainedRecordBase(new CadPlaneSurface(), type, reader);
    }

    public override DwgObjectReader CreateExtrudedSurfaceReader(AcDbObjectType type, DimensionData reader)
    {
        return new EntityReaderBase2(new CadExtrudedSurface(), type, reader);
    }

    public override DwgObjectReader CreateLoftedSurfaceReader(AcDbObjectType type, DimensionData reader)
    {
        return new CursorReader(new CadLoftedSurface(), type, reader);
    }

    public override DwgObjectReader CreateRevolvedSurfaceReader(AcDbObjectType type, DimensionData reader)
    {
        return new DefaultSetupStep(new CadRevolvedSurface(), type, reader);
    }

    public override DwgObjectReader CreateSweptSurfaceReader(AcDbObjectType type, DimensionData reader)
    {
        return new ClassDataSection(new CadSweptSurface(), type, reader);
    }

    public override DwgObjectReader CreateMaterialReader(AcDbObjectType type, DimensionData reader)
    {
        return new MaterialDataReader(new CadMaterial(), type, reader);
    }
}
