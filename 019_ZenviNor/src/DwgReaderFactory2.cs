using System;
using System.IO;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Concrete factory that maps each kind of drawing object to a reader, pairing a fresh empty model
/// object with the reader that fills it; every call returns new instances, so no reader or model
/// object is shared between calls.
/// </summary>
internal sealed class DwgReaderFactory2 : DwgObjectReaderFactory
{
    #region Overrides of DwgObjectReaderFactory

    /// <summary>
    /// Creates the non entity object reader.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <returns>Non entity all objects reader</returns>
    public override SectionedRecord2 CreateNonEntityObjectReader(DimensionData context)
    {
        // A new reader is created for each call around the given context.
        return new StepInvoker(context);
    }

    /// <summary>
    /// Reades the DWG.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="image">The image.</param>
    /// <param name="context">The context.</param>
    /// <param name="token">The async cancellation token.</param>
    /// <exception cref="System.Exception">Cannot read AcDbObjects. DWG file error</exception>
    public override void ReadDwg(Stream stream, CadDocument2 image, DimensionData context, System.Threading.CancellationToken token)
    {
        // The header record is built from the context before the try block, so a failure here
        // propagates unwrapped; only the steps below are rewrapped.
        EntityRecord5 fileheader = new EntityRecord5(context);
        try
        {
            CadDocumentReader reader = new CadDocumentReader(stream, fileheader, image);
            // ReadBody must run before the object map and class registry are requested, since both
            // are taken from this reader only after the body has been read.
            reader.ReadBody();
            // The image receives the class registry before any object is loaded, so objects
            // created during Process can resolve their classes through the document.
            image.SetDocumentContext(reader.GetClassRegistry());

            // The same stream is handed on for object reading, so the loader starts from wherever
            // ReadBody left its position.
            EntityLoader readPerformer = new EntityLoader(stream, reader.GetObjectMap(), reader.GetClassRegistry(), image, context);
            // The token is passed straight through, so cancellation is observed only inside
            // Process; cancellation raised there is caught and rewrapped like any other failure.
            readPerformer.Process(token);
        }
        catch (Exception ex)
        {
            // The original message is appended directly after the fixed text with no separator
            // between them.
            throw new System.Exception("Cannot read AcDbObjects. DWG file error" + ex.Message, ex);
        }
    }

    /// <summary>
    /// Creates the color reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG object color reader</returns>
    public override DwgObjectReader CreateColorReader(AcDbObjectType type, DimensionData context)
    {
        // Each call creates a new, empty color object for the reader to fill.
        return new CadColorObject(new CadDbColor(), type, context);
    }

    /// <summary>
    /// Creates the leader reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG object leader reader</returns>
    public override CadLeaderHandler CreateLeaderReader(AcDbObjectType type, DimensionData context)
    {
        return new ViewportDefaults(new CadLeader(), type, context);
    }

    /// <summary>
    /// Creates the header reader.
    /// </summary>
    /// <param name="handleSectionData">The handle section data.</param>
    /// <param name="fileheader">The fileheader.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG object section handle reader</returns>
    public override CadHeaderReader CreateHeaderReader(byte[] handleSectionData, CadDocument2 fileheader, DimensionData context)
    {
        return new CadHeaderVariables(handleSectionData, fileheader, context);
    }

    /// <summary>
    /// Creates the proxy object reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG proxy object reader</returns>
    public override DwgObjectReader CreateProxyObjectReader(AcDbObjectType type, DimensionData context)
    {
        return new ConfigurableBase(new CadProxyObject(), type, context);
    }

    /// <summary>
    /// Creates the proxy reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG object proxy reader</returns>
    public override DwgObjectReader CreateProxyReader(AcDbObjectType type, DimensionData context)
    {
        return new ApplicationEntityDefaults(new CadAcadProxyEntity(), type, context);
    }

    /// <summary>
    /// Creates the cm color.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="position">The position.</param>
    /// <param name="version">The version.</param>
    /// <param name="isR2004Plus">The R2004+ flag.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG CM color object</returns>
    public override ExtendedRecord4 CreateCmColor(BitBuffer stream, long position, CompressedDataBuffer version, int isR2004Plus, DimensionData context)
    {
        // Only the stream, position and context are used; the version and R2004+ arguments are
        // accepted but not passed to the color object.
        return new ExtendedRecord4(stream, position, context);
    }

    /// <summary>
    /// Creates the bit thickness.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="position">The position.</param>
    /// <returns>DWG BitThickness object</returns>
    public override BitPackedValue CreateBitThickness(BitBuffer stream, long position)
    {
        return new DoubleValueRecord(stream, position);
    }

    /// <summary>
    /// Creates the bit extrusion.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="position">The position.</param>
    /// <returns>DWG BitExrusion object</returns>
    public override Point3dCodec CreateBitExtrusion(BitBuffer stream, long position)
    {
        return new Vector3Serializer2(stream, position);
    }

    /// <summary>
    /// Creates the encoded color.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="position">The position.</param>
    /// <returns>DWG Encoded color object</returns>
    public override ObjectState CreateEncColor(BitBuffer stream, long position)
    {
        // Read-side overload; the write-side overload below takes a writer instead of a stream and
        // position.
        return new ObjectState(stream, position);
    }

    /// <summary>
    /// Creates the encoded color.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <returns>DWG encoded color object</returns>
    public override RecordWriter3 CreateEncColor(BitWriter5 entity)
    {
        // Write-side counterpart of the encoded color reader.
        return new RecordWriter3(entity);
    }

    /// <summary>
    /// Creates the ac database class reader.
    /// </summary>
    /// <param name="classesSectionData">The classes section data.</param>
    /// <param name="version">The version.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG object section class reader</returns>
    public override BinaryRecord8 CreateAcDbClassesReader(byte[] classesSectionData, DwgObjectList version, DimensionData context)
    {
        return new PreviewSection(classesSectionData, version, context);
    }

    /// <summary>
    /// Creates the ac database help reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>DWG object help reader</returns>
    public override OwnedObjectBase CreateAcDbHelpReader(BitStreamReader reader)
    {
        return new DelegatingCodeAdapter(reader);
    }

    /// <summary>
    /// Creates the ac database help writer.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <returns>DWG object help writer</returns>
    public override CadParameterSink CreateAcDbHelpWriter(CadObjectWriter writer)
    {
        // Write-side counterpart of the help reader.
        return new OwnerFieldWriter(writer);
    }

    /// <summary>
    /// Creates the layer reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG layer reader</returns>
    public override DwgObjectReader CreateLayerReader(AcDbObjectType type, DimensionData context)
    {
        // The layer reader and the layer control reader both target a layer table object but use
        // different reader types.
        return new FlagsCodec(new CadLayerTable(), type, context);
    }

    /// <summary>
    /// Creates the ml style reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG object MLText style reader</returns>
    public override DwgObjectReader CreateMLineStyleReader(AcDbObjectType type, DimensionData context)
    {
        return new ExtendedMLineStyleObjectHandler(new CadMLineStyleObject(), type, context);
    }

    /// <summary>
    /// Creates the ac database placeholder reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG DBPlaceholder object reader</returns>
    public override DwgObjectReader CreateAcDbPlaceholderReader(AcDbObjectType type, DimensionData context)
    {
        return new ViewportTableWriter(new CadPlaceholderObject(), type, context);
    }

    /// <summary>
    /// Creates the UCS reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG UCS table reader</returns>
    public override DwgObjectReader CreateUcsReader(AcDbObjectType type, DimensionData context)
    {
        // The UCS reader and the UCS control reader both target a UCS table object; only the
        // control reader pins the object type.
        return new UcsTableReader(new CadUcsTableObject(), type, context);
    }

    /// <summary>
    /// Creates the view reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG view table reader</returns>
    public override DwgObjectReader CreateViewReader(AcDbObjectType type, DimensionData context)
    {
        // The view reader and the view control reader both target a view table object; only the
        // control reader pins the object type.
        return new ViewTableReader(new CadViewTableObject(), type, context);
    }

    /// <summary>
    /// Creates the block control reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG block control table reader</returns>
    public override DwgObjectReader CreateBlockControlReader(AcDbObjectType type, DimensionData context)
    {
        // The type argument is ignored here; the reader is always created for BLOCK_CONTROL_OBJ,
        // whatever the caller passes.
        return new ResetHandler(new CadBlockTableObject(), AcDbObjectType.BLOCK_CONTROL_OBJ, context);
    }

    /// <summary>
    /// Creates the application id control reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG application id control table reader</returns>
    public override DwgObjectReader CreateAppIdControlReader(AcDbObjectType type, DimensionData context)
    {
        // The type argument is ignored; the reader is always created for APPID_CONTROL_OBJ.
        return new StreamResetStep(new CadAppIdTableObject(), AcDbObjectType.APPID_CONTROL_OBJ, context);
    }

    /// <summary>
    /// Creates the dimstyle control reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG dimension style control table reader</returns>
    public override DwgObjectReader CreateDimstyleControlReader(AcDbObjectType type, DimensionData context)
    {
        // The type argument is ignored; the reader is always created for DIMSTYLE_CONTROL_OBJ.
        return new SceneProcessor(new CadDimensionStyleTable(), AcDbObjectType.DIMSTYLE_CONTROL_OBJ, context);
    }

    /// <summary>
    /// Creates the UCS control reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG UCS cotrol table reader</returns>
    public override DwgObjectReader CreateUCSControlReader(AcDbObjectType type, DimensionData context)
    {
        // The type argument is ignored; the reader is always created for UCS_CONTROL_OBJ.
        return new StateHandler3(new CadUcsTableObject(), AcDbObjectType.UCS_CONTROL_OBJ, context);
    }

    /// <summary>
    /// Creates the linetype control reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG line type control table reader</returns>
    public override DwgObjectReader CreateLinetypeControlReader(AcDbObjectType type, DimensionData context)
    {
        // The type argument is ignored; the reader is always created for LTYPE_CONTROL_OBJ.
        return new TimerState(new CadLineTypeTableObject(), AcDbObjectType.LTYPE_CONTROL_OBJ, context);
    }

    /// <summary>
    /// Creates the style control reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG text style control table reader</returns>
    public override DwgObjectReader CreateStyleControlReader(AcDbObjectType type, DimensionData context)
    {
        // The type argument is ignored; the reader is always created for STYLE_CONTROL_OBJ.
        return new CounterUcsRecord(new CadStyleTableObject(), AcDbObjectType.STYLE_CONTROL_OBJ, context);
    }

    /// <summary>
    /// Creates the vport control reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG vport control table reader</returns>
    public override DwgObjectReader CreateVportControlReader(AcDbObjectType type, DimensionData context)
    {
        // The type argument is ignored; the reader is always created for VPORT_CONTROL_OBJ.
        return new HandleUcsRecord(new CadVportTableObject(), AcDbObjectType.VPORT_CONTROL_OBJ, context);
    }

    /// <summary>
    /// Creates the view control reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG view control table reader</returns>
    public override DwgObjectReader CreateViewControlReader(AcDbObjectType type, DimensionData context)
    {
        // The type argument is ignored; the reader is always created for VIEW_CONTROL_OBJ.
        return new ScheduledTask(new CadViewTableObject(), AcDbObjectType.VIEW_CONTROL_OBJ, context);
    }

    /// <summary>
    /// Creates the layer control reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG layer control table reader</returns>
    public override DwgObjectReader CreateLayerControlReader(AcDbObjectType type, DimensionData context)
    {
        // The type argument is ignored; the reader is always created for LAYER_CONTROL_OBJ.
        return new LayoutInitializer(new CadLayerTable(), AcDbObjectType.LAYER_CONTROL_OBJ, context);
    }

    /// <summary>
    /// Creates the block header reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG block header reader</returns>
    public override DwgObjectReader CreateBlockHeaderReader(AcDbObjectType type, DimensionData context)
    {
        // The type argument is ignored; the reader is always created for BLOCK_HEADER, and the
        // target is a block table object, as with the block control reader.
        return new LayoutPointerResolver(new CadBlockTableObject(), AcDbObjectType.BLOCK_HEADER, context);
    }

    /// <summary>
    /// Creates the layout reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG layout reader</returns>
    public override DwgObjectReader CreateLayoutReader(AcDbObjectType type, DimensionData context)
    {
        return new LayoutPlotNameSetter(new CadLayout(), type, context);
    }

    /// <summary>
    /// Creates the dictionary reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG dictionary reader</returns>
    public override DwgObjectReader CreateDictionaryReader(AcDbObjectType type, DimensionData context)
    {
        return new ByteStreamReader(new CadDictionary(), type, context);
    }

    /// <summary>
    /// Creates the ac database dictionary wdflt reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG default dictionary reader</returns>
    public override DwgObjectReader CreateAcDbDictionaryWdfltReader(AcDbObjectType type, DimensionData context)
    {
        return new CadPlaceholderHandler(new CadDictionaryWithDefault(), type, context);
    }

    /// <summary>
    /// Creates the dictionary varb reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG dictionaty var reader</returns>
    public override DwgObjectReader CreateDictionaryVarReader(AcDbObjectType type, DimensionData context)
    {
        return new StateController(new CadDictionaryVar(), type, context);
    }

    /// <summary>
    /// Creates the sort ens table reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG sort ents table reader</returns>
    public override DwgObjectReader CreateSortEntsTableReader(AcDbObjectType type, DimensionData context)
    {
        return new UpdateCounter(new SortEntsTableObject2(), type, context);
    }

    /// <summary>
    /// Creates the dim style reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG dimension style table reader</returns>
    public override DwgObjectReader CreateDimStyleReader(AcDbObjectType type, DimensionData context)
    {
        // The dimension style reader and the dimension style control reader both target a
        // dimension style table.
        return new DimensionStyleApplier(new CadDimensionStyleTable(), type, context);
    }

    /// <summary>
    /// Creates the line reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG line entity reader</returns>
    public override DwgObjectReader CreateLineReader(AcDbObjectType type, DimensionData context)
    {
        return new TwoPointEntityHandler(new CadLine(), type, context);
    }

    /// <summary>
    /// Creates the vport reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG view port wntity reader</returns>
    public override DwgObjectReader CreateVPortReader(AcDbObjectType type, DimensionData context)
    {
        // The vport reader shares its target type with the vport control reader, which pins the
        // object type.
        return new ViewportTableEntry2(new CadVportTableObject(), type, context);
    }

    /// <summary>
    /// Creates the polyline reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG polyline entity reader</returns>
    public override DwgObjectReader CreatePolylineReader(AcDbObjectType type, DimensionData context)
    {
        return new PolylineHandler(new CadPolyline(), type, context);
    }

    /// <summary>
    /// Creates the polyline3 d reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG polyline 3d entity reader</returns>
    public override DwgObjectReader CreatePolyline3DReader(AcDbObjectType type, DimensionData context)
    {
        return new Polyline3DRecord(new CadPolyline3D(), type, context);
    }

    /// <summary>
    /// Creates the poly face mesh reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG polyface mesh reader</returns>
    public override DwgObjectReader CreatePolyFaceMeshReader(AcDbObjectType type, DimensionData context)
    {
        return new PolyFaceMeshObject(new CadPolyFaceMesh(), type, context);
    }

    /// <summary>
    /// Creates the polygon mesh reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG polygon mesh reader</returns>
    public override DwgObjectReader CreatePolygonMeshReader(AcDbObjectType type, DimensionData context)
    {
        return new PolygonMeshEntry2(new CadPolygonMesh(), type, context);
    }

    /// <summary>
    /// Creates the att def reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG attribute describer entity reader</returns>
    public override DwgObjectReader CreateAttDefReader(AcDbObjectType type, DimensionData context)
    {
        // Attribute definitions and attributes use different readers, each with its own model
        // type.
        return new TextEntityStreamer(new CadAttDef(), type, context);
    }

    /// <summary>
    /// Creates the face3d reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG 3d face reader</returns>
    public override DwgObjectReader CreateFace3dReader(AcDbObjectType type, DimensionData context)
    {
        return new QuadrilateralShape(new Cad3DFace(), type, context);
    }

    /// <summary>
    /// Creates the text reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG text reader</returns>
    public override DwgObjectReader CreateTextReader(AcDbObjectType type, DimensionData context)
    {
        return new AttributeDefinitionCodec(new CadText(), type, context);
    }

    /// <summary>
    /// Creates the m text reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG multiline text reader</returns>
    public override DwgObjectReader CreateMTextReader(AcDbObjectType type, DimensionData context)
    {
        return new MTextEntityHandler(new CadMText(), type, context);
    }

    /// <summary>
    /// Creates the tolerance reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG tolerance reader</returns>
    public override DwgObjectReader CreateToleranceReader(AcDbObjectType type, DimensionData context)
    {
        return new ScalarPairWriter(new CadTolerance(), type, context);
    }

    /// <summary>
    /// Creates the insert reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG insert transform reader</returns>
    public override DwgObjectReader CreateInsertReader(AcDbObjectType type, DimensionData context)
    {
        // Insert and multiple insert readers both fill an insert object but use different reader
        // types, so both kinds of entity end up as the same model type.
        return new InsertScaleReader(new CadInsertObject(), type, context);
    }

    /// <summary>
    /// Creates the view port reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG viewport reader</returns>
    public override DwgObjectReader CreateViewPortReader(AcDbObjectType type, DimensionData context)
    {
        // The viewport reader and the viewport header reader both fill a viewport object through
        // different reader types.
        return new ViewportReader(new CadViewport(), type, context);
    }

    /// <summary>
    /// Creates the view port header reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG viewport header reader</returns>
    public override DwgObjectReader CreateViewPortHeaderReader(AcDbObjectType type, DimensionData context)
    {
        // Same model type as the viewport reader; only the reader differs.
        return new DefaultNodeWriter(new CadViewport(), type, context);
    }

    /// <summary>
    /// Creates the minsert reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG insert transform reader</returns>
    public override DwgObjectReader CreateMInsertReader(AcDbObjectType type, DimensionData context)
    {
        // Same model type as the insert reader; only the reader differs.
        return new BlockEntityReader(new CadInsertObject(), type, context);
    }

    /// <summary>
    /// Creates the light weight polyline reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG light weight polyline reader</returns>
    public override DwgObjectReader CreateLwPolylineReader(AcDbObjectType type, DimensionData context)
    {
        return new PolylineVertexWriter(new CadLwPolyline(), type, context);
    }

    /// <summary>
    /// Creates the hatch reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG hatch entity reader</returns>
    public override DwgObjectReader CreateHatchReader(AcDbObjectType type, DimensionData context)
    {
        return new HatchEntityHandler(new CadHatch(), type, context);
    }

    /// <summary>
    /// Creates the attrib reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG attribute entity reader</returns>
    public override DwgObjectReader CreateAttribReader(AcDbObjectType type, DimensionData context)
    {
        // Separate reader from the attribute definition reader, filling an attribute rather than
        // an attribute definition.
        return new TextEntityCodec(new CadAttrib(), type, context);
    }

    /// <summary>
    /// Creates the dimension helper.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <returns>DWG dimension helper</returns>
    public override DimensionObject.DimensionHelperBase CreateDimensionHelper(DimensionObject entity)
    {
        // The helper is bound to the given entity and is not a reader.
        return new DimensionObject.DimensionHelperBase(entity);
    }

    /// <summary>
    /// Creates the x record reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG X record reader</returns>
    public override DwgObjectReader CreateXRecordReader(AcDbObjectType type, DimensionData context)
    {
        return new StorageFlagHandler(new CadXRecord(), type, context);
    }

    /// <summary>
    /// Creates the acsh history class reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG history object class reader</returns>
    public override DwgObjectReader CreateAcshHistoryClassReader(AcDbObjectType type, DimensionData context)
    {
        return new ViewportResetter(new CadAcshHistoryClass(), type, context);
    }

    /// <summary>
    /// Creates the OL e2 fac e reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG OLE frame reader</returns>
    public override DwgObjectReader CreateOLE2FACEReader(AcDbObjectType type, DimensionData context)
    {
        return new Ole2FrameEntity(new CadOle2Frame(), type, context);
    }

    /// <summary>
    /// Creates the spatial filter reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG spatial filter reader</returns>
    public override DwgObjectReader CreateSpatialFilterReader(AcDbObjectType type, DimensionData context)
    {
        return new DeferredStep(new CadSpatialFilter(), type, context);
    }

    /// <summary>
    /// Creates the table style reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG table style reader</returns>
    public override DwgObjectReader CreateTableStyleReader(AcDbObjectType type, DimensionData context)
    {
        return new TableStyleReader(new CadTableStyle(), type, context);
    }

    /// <summary>
    /// Creates the acad table reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG table entity reader</returns>
    public override DwgObjectReader CreateAcadTableReader(AcDbObjectType type, DimensionData context)
    {
        return new TableScaleLoader(new CadTableEntity(), type, context);
    }

    /// <summary>
    /// Creates the plot settings reader.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="context">The context.</param>
    /// <returns>DWG plot settings reader</returns>
    public override DwgObjectReader CreatePlotSettingsReader(AcDbObjectType type, DimensionData context)
    {
        return new PlotViewNameApplier(new CadPlotSettings(), type, context);
    }

    #endregion
}
