/*
 * Supplies the concrete readers and writers that a DWG load uses, one factory method per object
 * kind, and drives the load itself in ReadDwg. Almost every Create method pairs a newly
 * constructed empty CAD object with a reader that fills it, together with the shared DimensionData
 * context. ReadDwg reads the file body first, then gives the document the class registry, and only
 * then walks the object graph with the object map and registry the body reader produced. Failures
 * anywhere in that sequence come back as a plain Exception carrying a resource-based prefix and
 * the original message.
 */
using System;
using System.Text;
using System.Threading;
using System.IO;


using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;

/// <summary>
/// Sealed override of every factory hook of DwgObjectReaderFactory. Each call builds new reader and
/// target objects, so no reader instance is shared between two calls.
/// </summary>
internal sealed class DwgReaderFactory : DwgObjectReaderFactory
{
    /// <summary>
    /// Returns a LengthProvider bound to the supplied context. It is the reader used for objects
    /// that are not entities.
    /// </summary>
    public override SectionedRecord2 CreateNonEntityObjectReader(DimensionData dwgReaderContext)
    {
        return new LengthProvider(dwgReaderContext);
    }
    /// <summary>
    /// The header reader works directly on the raw header bytes, writes into the given drawing, and
    /// shares the same context.
    /// </summary>
    public override CadHeaderReader CreateHeaderReader(byte[] buffer, CadDocument2 drawing, DimensionData ctx)
    {
        return new HeaderVariableWriter(buffer, drawing, ctx);
    }
    public override void ReadDwg(Stream inputData, CadDocument2 drawing1, DimensionData drawingContext, CancellationToken token)
    {
        // This record wraps the reading context and is handed to the body reader as its per-entity
        // state.
        EntityRecord5 entityRecord = new EntityRecord5(drawingContext);
        try
        {
            CadDocumentReader dwgFileReader = new CadDocumentReader(inputData, entityRecord, drawing1);


            // ReadBody runs before the object map and class registry are requested below. Without
            // it the graph reader would be built from whatever the reader held before the body was
            // read.
            dwgFileReader.ReadBody();
            // The registry is attached to the document before SegmentFactory runs, so objects read
            // in Process see the document context already set.
            drawing1.SetDocumentContext(dwgFileReader.GetClassRegistry());

            // The graph reader reads from the same stream as the body reader. It locates objects
            // through the map obtained from that pass.
            SegmentFactory graphReader = new SegmentFactory(
            inputData,
                dwgFileReader.GetObjectMap(),
                dwgFileReader.GetClassRegistry(), drawing1, drawingContext);

            // The token is passed through, so Process can stop early when cancellation is
            // requested.
            graphReader.Process(token);
        }
        catch (Exception ex)
        {
            // Every exception, including one thrown for cancellation, becomes a new Exception
            // whose text is the resource message followed by the original message. Callers
            // therefore cannot catch by the original type. No inner exception is attached, so the
            // original stack trace is lost.
            throw new Exception(ResourceStrings2.GetString(-923298233) + ex.Message);
        }
    }
    public override DwgObjectReader CreateColorReader(AcDbObjectType objectType, DimensionData ctx)
    {
        // Wraps a new CadDbColor, so each color object read gets its own instance.
        return new CadColorObject(new CadDbColor(), objectType, ctx);
    }
    public override DwgObjectReader CreateProxyObjectReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new ObjectDataReader2(new CadProxyObject(), objectType, ctx);
    }

    /// <summary>
    /// The record is built from the bit buffer, the data count and the context only.
    /// </summary>
    public override ExtendedRecord4 CreateCmColor(BitBuffer obj, long dataCount,
        CompressedDataBuffer objectType, int flag, DimensionData ctx)
    {
        return new ExtendedRecord4(obj, dataCount, ctx);
    }

    /// <summary>
    /// Helper reader layered over an existing bit stream, so it reads from that stream's current
    /// position.
    /// </summary>
    public override OwnedObjectBase CreateAcDbHelpReader(BitStreamReader data)
    {
        return new ByteFieldReader(data);
    }

    /// <summary>
    /// Write-side counterpart of CreateAcDbHelpReader; it wraps the given object writer.
    /// </summary>
    public override CadParameterSink CreateAcDbHelpWriter(CadObjectWriter data)
    {
        return new BinaryValueWriter(data);
    }

    public override DwgObjectReader CreateAcDbPlaceholderReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new WipeoutObjectReader(new CadPlaceholderObject(), objectType, ctx);
    }
    public override DwgObjectReader CreateDictionaryVarReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new DictionaryVarObject(new CadDictionaryVar(), objectType, ctx);
    }

    public override DwgObjectReader CreateBlockControlReader(AcDbObjectType objectType, DimensionData ctx)
    {
        // The reader is tagged with the fixed BLOCK_CONTROL_OBJ type, whatever objectType the
        // caller passes. The other control-table factories below follow the same pattern with
        // their own constants.
        return new BlockControlReader(new CadBlockTableObject(), AcDbObjectType.BLOCK_CONTROL_OBJ, ctx);
    }
    public override DwgObjectReader CreateAppIdControlReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new AppIdControlReader(new CadAppIdTableObject(), AcDbObjectType.APPID_CONTROL_OBJ, ctx);
    }

    public override DwgObjectReader CreateDimstyleControlReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new DimStyleControlReader(new CadDimensionStyleTable(), AcDbObjectType.DIMSTYLE_CONTROL_OBJ, ctx);
    }
    public override DwgObjectReader CreateUCSControlReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new UcsControlReader(new CadUcsTableObject(), AcDbObjectType.UCS_CONTROL_OBJ, ctx);
    }

    public override DwgObjectReader CreateLinetypeControlReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new LinetypeControlReader(new CadLineTypeTableObject(), AcDbObjectType.LTYPE_CONTROL_OBJ, ctx);
    }

    public override DwgObjectReader CreateStyleControlReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new StyleControlReader(new CadStyleTableObject(), AcDbObjectType.STYLE_CONTROL_OBJ, ctx);
    }

    public override DwgObjectReader CreateVportControlReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new VportControlReader(new CadVportTableObject(), AcDbObjectType.VPORT_CONTROL_OBJ, ctx);
    }

    public override DwgObjectReader CreateViewControlReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new ViewControlReader(new CadViewTableObject(), AcDbObjectType.VIEW_CONTROL_OBJ, ctx);
    }

    public override DwgObjectReader CreateLayerControlReader(AcDbObjectType objectType, DimensionData ctx)
    {
        // Layer control uses CadLayerTable as its target, whereas most of the other tables use a
        // "...TableObject" type.
        return new LayerControlReader(new CadLayerTable(), AcDbObjectType.LAYER_CONTROL_OBJ, ctx);
    }
    public override DwgObjectReader CreateBlockHeaderReader(AcDbObjectType objectType, DimensionData ctx)
    {
        // Block headers use the same CadBlockTableObject target type as the block control, but a
        // different reader and the fixed BLOCK_HEADER type.
        return new BitmapPreviewBlock(new CadBlockTableObject(), AcDbObjectType.BLOCK_HEADER, ctx);
    }
    public override DwgObjectReader CreateLayoutReader(AcDbObjectType objectType, DimensionData ctx)
    {
        // From here on, the readers take the caller's objectType instead of a fixed constant.
        return new LayoutReader(new CadLayout(), objectType, ctx);
    }
    public override DwgObjectReader CreateDictionaryReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new DictionaryHandler(new CadDictionary(), objectType, ctx);
    }
    public override DwgObjectReader CreateAcDbDictionaryWdfltReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new DictionaryDefaultsUpdater(new CadDictionaryWithDefault(), objectType, ctx);
    }

    public override DwgObjectReader CreateSortEntsTableReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new DictionaryRecord(new SortEntsTableObject2(), objectType, ctx);
    }

    /// <summary>
    /// The four polyline variants that follow (plain, 3D, polyface mesh, polygon mesh) each get
    /// their own target type and reader.
    /// </summary>
    public override DwgObjectReader CreatePolylineReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new PolylineHandler(new CadPolyline(), objectType, ctx);
    }

    public override DwgObjectReader CreatePolyline3DReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new Polyline3DRecord(new CadPolyline3D(), objectType, ctx);
    }

    public override DwgObjectReader CreatePolyFaceMeshReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new PolyFaceMeshObject(new CadPolyFaceMesh(), objectType, ctx);
    }

    public override DwgObjectReader CreatePolygonMeshReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new PolygonMeshEntry2(new CadPolygonMesh(), objectType, ctx);
    }

    public override DwgObjectReader CreateMTextReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new TextSpacingHandler(new CadMText(), objectType, ctx);
    }

    public override DwgObjectReader CreateInsertReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new BlockScaleHandler(new CadInsertObject(), objectType, ctx);
    }

    public override DwgObjectReader CreateViewPortReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new ViewportSettingsRecord(new CadViewport(), objectType, ctx);
    }
    public override DwgObjectReader CreateViewPortHeaderReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new ViewportObject(new CadViewport(), objectType, ctx);
    }

    public override DwgObjectReader CreateMInsertReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new CadEntityValidator(new CadInsertObject(), objectType, ctx);
    }

    public override DwgObjectReader CreateHatchReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new HatchEntityHandler(new CadHatch(), objectType, ctx);
    }

    #region override for DB

    public override BinaryRecord8 CreateAcDbClassesReader(byte[] buffer, DwgObjectList header, DimensionData ctx)
    {
        // The casts restate the parameters' own types. The classes section is read from the raw
        // buffer together with the object list.
        return new PreviewSection((byte[])buffer, (DwgObjectList)header, (DimensionData)ctx);
    }
    public override CadMLeaderWrapper CreateMLeaderReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new DimensionLeaderWriter(new CadMLeader(), objectType, ctx);
    }
    /// <summary>
    /// Wraps the ContextData of an MLeader that already exists, for example one returned through
    /// CreateMLeaderReader. A null obj throws NullReferenceException when ContextData is read.
    /// </summary>
    public override ContextDataReader CreateAcDbObjectContext(CadMLeader obj, DimensionData ctx)
    {
        CadMLeader mLeaderObject = obj;
        return new ContextDataReader(
            mLeaderObject.ContextData,
            ctx);
    }

    public override DwgObjectReader CreateMLineStyleReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new MLineStyleObjectHandler(new CadMLineStyleObject(), objectType, ctx);
    }



    public override DwgObjectReader CreateUcsReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new UcsTableHandler(new CadUcsTableObject(), objectType, ctx);
    }
    public override DwgObjectReader CreateViewReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new ViewTableEntry(new CadViewTableObject(), objectType, ctx);
    }
    public override DwgObjectReader CreateDimStyleReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new DimensionStyleWriter2(new CadDimensionStyleTable(), objectType, ctx);
    }

    public override DwgObjectReader CreateXRecordReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new XRecordCloning(new CadXRecord(), objectType, ctx);
    }

    public override DwgObjectReader CreateAcshHistoryClassReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new AcshHistoryObject(new CadAcshHistoryClass(), objectType, ctx);
    }
    public override DwgObjectReader CreateSpatialFilterReader(AcDbObjectType objectType, DimensionData ctx)
    {
        return new SpatialFilterObject(new CadSpatialFilter(), objectType, ctx);
    }

    public override DwgObjectReader CreatePlotSettingsReader(AcDbObjectType objectType, DimensionData ctx)
    {
        // Plot settings are read into a new CadPlotSettings, and the reader keeps the caller's
        // objectType.
        return new CadObjectInitializer(new CadPlotSettings(), objectType, ctx);
    }

    #endregion
}
