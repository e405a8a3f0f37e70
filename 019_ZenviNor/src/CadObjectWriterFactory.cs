using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Background;
using ZenviNor.FileFormats.Cad.CadObjects.DimAssoc;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Image object writter 
/// </summary>
internal class CadObjectWriterFactory : CadEntityFactory
{
    /// <summary>
    /// Creates the block entity writer.
    /// </summary>
    public override PolylineWriter CreateContext(DimensionData data, BitWriter5 writer, AcDbObjectList objects, IndexedEntityList entities, DwgObjectList classes)
    {
        return new CadEntityWriter4(data, writer, objects, entities, classes);
    }
    /// <summary>
    /// Gets MS DWG Writer
    /// </summary>
    public override CadHeaderReader3 CreateReader()
    {
        return new CadHeaderWriter2(wrappedStream, GetEldeTix(), readContext);
    }
    /// <summary>
    /// Gets AcAdObject writer
    /// </summary>
    public override CadParameterSink CreateSource(CadObjectWriter objectWriter)
    {
        return new PrimitiveWriter4(objectWriter);
    }
    /// <summary>
    /// Creates the writer for the x data container.
    /// </summary>
    public override XdataWriter CreateXdata(BitWriter5 writer, CadXdataContainer xDataContainer, DimensionData data)
    {
        return new CodePageStringWriter(data, writer, xDataContainer);
    }
    /// <summary>
    /// Creates the writer for the proxy object.
    /// </summary>
    public override CadObjectRecord3 CreateHji(BitWriter5 writer, CadProxyObject proxyObject, DimensionData data)
    {
        return new RecordSaver(writer, proxyObject, data);
    }
    /// <summary>
    /// Creates the writer for the application identifier table control.
    /// </summary>
    public override CadObjectRecord3 CreateAppIdControl(BitWriter5 writer, CadAppIdTableObject cadAppIdTableObject, DimensionData data)
    {
        return new DimensionStyleOverrideEntry(writer, cadAppIdTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad application identifier table object.
    /// </summary>
    public override CadObjectRecord3 CreateAppIdBlock(BitWriter5 writer, CadAppIdTableObject cadAppIdTableObject, DimensionData data)
    {
        return new DimensionOverrides(writer, cadAppIdTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad arc.
    /// </summary>
    public override CadObjectRecord3 CreateArc(BitWriter5 writer, CadArc cadArc, DimensionData data)
    {
        return new CadArcWriter(writer, cadArc, data);
    }
    /// <summary>
    /// Creates the writer for the att definition.
    /// </summary>
    public override CadObjectRecord3 CreateAttDef(BitWriter5 writer, CadAttDef attDef, DimensionData data)
    {
        return new DefaultTableObject(writer, attDef, data);
    }
    /// <summary>
    /// Creates the writer for the attribute.
    /// </summary>
    public override CadObjectRecord3 CreateAttrib(BitWriter5 writer, CadAttrib attrib, DimensionData data)
    {
        return new LockPositionEntity(writer, attrib, data);
    }
    /// <summary>
    /// Creates the writer for the block entity.
    /// </summary>
    public override CadObjectRecord3 CreateBlockEntity(BitWriter5 writer, CadBlockEntity blockEntity, DimensionData data)
    {
        return new blf(writer, blockEntity, data);
    }
    /// <summary>
    /// Creates the writer for the block table control.
    /// </summary>
    public override CadObjectRecord3 CreateBlockControl(BitWriter5 writer, CadBlockTableObject cadBlockTableObject, DimensionData data)
    {
        return new TextObjectBase(writer, cadBlockTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad block table object.
    /// </summary>
    public override CadObjectRecord3 __nb5d6dafe5b2f2d32567a83fd(BitWriter5 writer, CadBlockTableObject cadBlockTableObject, DimensionData data)
    {
        return new BlockRecordWriter(writer, cadBlockTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad block name entity.
    /// </summary>
    public override CadObjectRecord3 CreateBlockName(BitWriter5 writer, CadBlockNameEntity cadBlockNameEntity, DimensionData data)
    {
        return new OwnerProcessor(writer, cadBlockNameEntity, data);
    }
    /// <summary>
    /// Creates the writer for the cad circle.
    /// </summary>
    public override CadObjectRecord3 CreateCircle(BitWriter5 writer, CadCircle cadCircle, DimensionData data)
    {
        return new NamedControl(writer, cadCircle, data, AcDbObjectType.CIRCLE);
    }
    /// <summary>
    /// Creates the writer for the db color.
    /// </summary>
    public override CadObjectRecord3 CreateDbColor(BitWriter5 writer, CadDbColor cadDbColor, DimensionData data)
    {
        return new MeshEntityObject(writer, cadDbColor, data);
    }
    /// <summary>
    /// Creates the writer for the detail view style.
    /// </summary>
    public override CadObjectRecord3 CreateDetailViewStyle(BitWriter5 writer, DetailViewStyle detailViewStyle, DimensionData data)
    {
        return new ResettableWidget(writer, detailViewStyle, data);
    }
    /// <summary>
    /// Creates the writer for the DGN definition.
    /// </summary>
    public override CadObjectRecord3 __nafa288ff9b444c7f64914609(BitWriter5 writer, CadDgnDefinition cadDgnDefinition, DimensionData data)
    {
        return new afw(writer, cadDgnDefinition, data);
    }
    /// <summary>
    /// Creates the writer for the CAD DGN underlay.
    /// </summary>
    public override CadObjectRecord3 CreateDgnUnderlay(BitWriter5 writer, CadDgnUnderlay cadDgnUnderlay, DimensionData data)
    {
        return new ubd(writer, cadDgnUnderlay, data);
    }
    /// <summary>
    /// Creates the writer for the cad dim association.
    /// </summary>
    public override CadObjectRecord3 CreateDimAssoc(BitWriter5 writer, CadDimAssoc cadDimAssoc, DimensionData data)
    {
        return new EntityWriterAdapter(writer, cadDimAssoc, data);
    }
    /// <summary>
    /// Creates the owner helper for the dimension renderer.
    /// </summary>
    public override DimensionRenderer.OwnerHelper CreateLwObject(DimensionRenderer renderer)
    {
        return new DimensionRenderer.FlagsWriter(renderer);
    }
    /// <summary>
    /// Creates the writer for the cad aligned dimension.
    /// </summary>
    public override CadObjectRecord3 CreateAlignedDimension(BitWriter5 writer, CadAlignedDimension alignedDimension, DimensionData data)
    {
        return new ObjectTailWriter(writer, alignedDimension, data);
    }
    /// <summary>
    /// Creates the writer for the two line angular dimension.
    /// </summary>
    public override CadObjectRecord3 CreateTwoLineAngularDimension(BitWriter5 writer, Cad2LineAngularDimension twoLineAngularDimension, DimensionData data)
    {
        return new PageLifecycleHost(writer, twoLineAngularDimension, data);
    }
    /// <summary>
    /// Creates the writer for the angular dimension.
    /// </summary>
    public override CadObjectRecord3 CreateAngularDimension(BitWriter5 writer, CadAngularDimension cadAngularDimension, DimensionData data)
    {
        return new zgt(writer, cadAngularDimension, data);
    }
    /// <summary>
    /// Creates the writer for the arc length dimension.
    /// </summary>
    public override CadObjectRecord3 CreateArcLengthDimension(BitWriter5 writer, CadArcLengthDimension cadArcLengthDimension, DimensionData data)
    {
        return new SettingsEntryWriter(writer, cadArcLengthDimension, data);
    }
    /// <summary>
    /// Creates the writer for the diameter dimension.
    /// </summary>
    public override CadObjectRecord3 CreateDiametricDimension(BitWriter5 writer, CadDiametricDimension cadDiametricDimension, DimensionData data)
    {
        return new StringSectionWriter(writer, cadDiametricDimension, data);
    }
    /// <summary>
    /// Creates the writer for the jogged dimension.
    /// </summary>
    public override CadObjectRecord3 __n5e915055b72aa477decfa3c0(BitWriter5 writer, CadJoggedDimension cadJoggedDimension, DimensionData data)
    {
        return new TextEditorControl(writer, cadJoggedDimension, data);
    }
    /// <summary>
    /// Creates the writer for the rotated dimension.
    /// </summary>
    public override CadObjectRecord3 __nfeee3d4480d967dde4bf2a22(BitWriter5 writer, CadRotatedDimension cadRotatedDimension, DimensionData data)
    {
        return new RecordWriter(writer, cadRotatedDimension, data);
    }
    /// <summary>
    /// Creates the writer for the ordinate dimension.
    /// </summary>
    public override CadObjectRecord3 CreateOrdinateDimension(BitWriter5 writer, CadDimensionOrdinate cadDimensionOrdinate, DimensionData data)
    {
        return new aatu(writer, cadDimensionOrdinate, data);
    }
    /// <summary>
    /// Creates the writer for the radial dimension.
    /// </summary>
    public override CadObjectRecord3 CreateRadialDimension(BitWriter5 writer, CadRadialDimension cadRadialDimension, DimensionData data)
    {
        return new SessionHandler(writer, cadRadialDimension, data);
    }
    /// <summary>
    /// Creates the writer for the dimension style table control.
    /// </summary>
    public override CadObjectRecord3 CreateDimStyleBlockTable(BitWriter5 writer, CadDimensionStyleTable cadDimensionStyleTable, DimensionData data)
    {
        return new ExtensionEntityObject(writer, cadDimensionStyleTable, data);
    }
    /// <summary>
    /// Creates the writer for the DWF definition.
    /// </summary>
    public override CadObjectRecord3 CreateDwfDefinition(BitWriter5 writer, CadDwfDefinition cadDwfDefinition, DimensionData data)
    {
        return new hxx(writer, cadDwfDefinition, data);
    }
    /// <summary>
    /// Creates the writer for the CAD DWF underlay.
    /// </summary>
    public override CadObjectRecord3 CreateDwfUnderlay(BitWriter5 writer, CadDwfUnderlay cadDwfUnderlay, DimensionData data)
    {
        return new fkz(writer, cadDwfUnderlay, data);
    }
    /// <summary>
    /// Creates the writer for the cad ellipse.
    /// </summary>
    public override CadObjectRecord3 CreateEllipse(BitWriter5 writer, CadEllipse cadEllipse, DimensionData data)
    {
        return new BasicObjectRecord(writer, cadEllipse, data);
    }
    /// <summary>
    /// Creates the writer for the 3D face.
    /// </summary>
    public override CadObjectRecord3 CreateFace3D(BitWriter5 writer, Cad3DFace cad3DFace, DimensionData data)
    {
        return new PlotSettingsEntry(writer, cad3DFace, data);
    }
    /// <summary>
    /// Creates the writer for the gradient background.
    /// </summary>
    public override CadObjectRecord3 __neee4f3dd6e9f8233cf03e677(BitWriter5 writer, CadGradientBackground cadGradientBackground, DimensionData data)
    {
        return new AttributeHandler2(writer, cadGradientBackground, data);
    }
    /// <summary>
    /// Creates the writer for the hatch.
    /// </summary>
    public override CadObjectRecord3 CreateHatch(BitWriter5 writer, CadHatch cadHatch, DimensionData data)
    {
        return new SplineEntityLoader(writer, cadHatch, data);
    }
    /// <summary>
    /// Creates the writer for the acsh history class.
    /// </summary>
    public override CadObjectRecord3 __ndced2adce07128358db989cd(BitWriter5 writer, CadAcshHistoryClass cadAcshHistoryClass, DimensionData data)
    {
        return new NamedSectionWriter(writer, cadAcshHistoryClass, data);
    }
    /// <summary>
    /// Creates the writer for the cad field list.
    /// </summary>
    public override CadObjectRecord3 CreateFieldList(BitWriter5 writer, CadFieldList cadFieldList, DimensionData data)
    {
        return new CadTextEditor(writer, cadFieldList, data);
    }
    /// <summary>
    /// Creates the writer for the cad field.
    /// </summary>
    public override CadObjectRecord3 CreateField(BitWriter5 writer, CadField cadField, DimensionData data)
    {
        return new DocumentLoader3(writer, cadField, data);
    }
    /// <summary>
    /// Creates the writer for the cad group.
    /// </summary>
    public override CadObjectRecord3 CreateGroup(BitWriter5 writer, CadGroup cadGroup, DimensionData data)
    {
        return new StartupSequence(writer, cadGroup, data);
    }
    /// <summary>
    /// Creates the writer for the cad insert.
    /// </summary>
    public override CadObjectRecord3 __n0b8179e4f1a3649fdde3c37c(BitWriter5 writer, CadInsertObject cadInsert, DimensionData data)
    {
        return new LayoutWriter2(writer, cadInsert, data, AcDbObjectType.INSERT);
    }
    /// <summary>
    /// Selects the entity styleи
    /// </summary>
    public override CadObjectRecord3 __n42760316431bbac0f4555437(BitWriter5 writer, CadInsertObject cadObject, DimensionData data)
    {
        return new PlotSettingsWriter2(writer, cadObject, data);
    }
    /// <summary>
    /// Creates the writer for the raster image definition reactor.
    /// </summary>
    public override CadObjectRecord3 CreateImageDefReactor(BitWriter5 writer, CadRasterImageDefReactor cadRasterImageDefReactor, DimensionData data)
    {
        return new RecordProcessor(writer, cadRasterImageDefReactor, data);
    }
    /// <summary>
    /// Creates the writer for the raster variables.
    /// </summary>
    public override CadObjectRecord3 CreateRasterVariables(BitWriter5 writer, CadRasterVariablesObject cadRasterVariables, DimensionData data)
    {
        return new StateResetHandler2(writer, cadRasterVariables, data);
    }
    /// <summary>
    /// Creates the writer for the cad raster image definition.
    /// </summary>
    public override CadObjectRecord3 CreateImageDef(BitWriter5 writer, CadRasterImageDef cadRasterImageDef, DimensionData data)
    {
        return new HeaderWriter2(writer, cadRasterImageDef, data);
    }
    /// <summary>
    /// Creates the writer for the cad raster image.
    /// </summary>
    public override CadObjectRecord3 CreateImage(BitWriter5 writer, CadRasterImage cadRasterImage, DimensionData data)
    {
        return new DocumentNodeState(writer, cadRasterImage, data);
    }
    /// <summary>
    /// Creates the writer for the cad line.
    /// </summary>
    public override CadObjectRecord3 CreateLine(BitWriter5 writer, CadLine cadLine, DimensionData data)
    {
        return new CadEntityPartWriter(writer, cadLine, data);
    }
    /// <summary>
    /// Creates the writer for the line type table control.
    /// </summary>
    public override CadObjectRecord3 CreateLineTypeControl(BitWriter5 writer, CadLineTypeTableObject cadLineTypeTableObject, DimensionData data)
    {
        return new EntityWriter3(writer, cadLineTypeTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad layout.
    /// </summary>
    public override CadObjectRecord3 CreateLayout(BitWriter5 writer, CadLayout cadLayout, DimensionData data)
    {
        return new ShadePlotObject(writer, cadLayout, data);
    }
    /// <summary>
    /// Creates the writer for the cad leader.
    /// </summary>
    public override CadObjectRecord3 __nedec20385646654f94ddf567(BitWriter5 writer, CadLeader cadLeader, DimensionData data)
    {
        return new NoOpInitializer(writer, cadLeader, data);
    }
    /// <summary>
    /// Creates the writer for the cad m leader.
    /// </summary>
    public override CadObjectRecord3 CreateMLeader(BitWriter5 writer, CadMLeader cadMLeader, DimensionData data)
    {
        return new DefaultLeaderStyleBuilder(writer, cadMLeader, data);
    }
    /// <summary>
    /// Creates the writer for the context data of the cad m leader.
    /// </summary>
    public override MLeaderContextHandler CreateMLeaderContext(BitWriter5 writer, CadMLeader cadMLeader, DimensionData data)
    {
        return new MLeaderLineWriter(writer, cadMLeader.ContextData, data);
    }
    /// <summary>
    /// Creates the writer for the cad plot settings.
    /// </summary>
    public override CadObjectRecord3 CreatePlotSettings(BitWriter5 writer, CadPlotSettings cadPlotSettings, DimensionData data)
    {
        return new LayoutObjectWriter(writer, cadPlotSettings, data);
    }
    /// <summary>
    /// Creates the writer for the cad lightweight polyline.
    /// </summary>
    public override CadObjectRecord3 CreateLwPolyline(BitWriter5 writer, CadLwPolyline cadLwPolyline, DimensionData data)
    {
        return new FlaggedObject(writer, cadLwPolyline, data);
    }
    /// <summary>
    /// Creates the writer for the cad point.
    /// </summary>
    public override CadObjectRecord3 __nb33ca29e9f7a90143bafdeca(BitWriter5 writer, CadPoint cadPoint, DimensionData data)
    {
        return new CachedCircleExporter(writer, cadPoint, data);
    }
    /// <summary>
    /// Creates the writer for the cad polyline.
    /// </summary>
    public override CadObjectRecord3 CreatePolyline2D(BitWriter5 writer, CadPolyline cadPolyline, DimensionData data)
    {
        return new ButtonControl(writer, cadPolyline, data);
    }
    /// <summary>
    /// Creates the writer for the cad polyline 3D.
    /// </summary>
    public override CadObjectRecord3 CreatePolyline3D(BitWriter5 writer, CadPolyline3D cadPolyline, DimensionData data)
    {
        return new DwgTextWriter(writer, cadPolyline, data);
    }
    /// <summary>
    /// Creates the writer for the cad polyface mesh.
    /// </summary>
    public override CadObjectRecord3 CreatePolyFaceMesh(BitWriter5 writer, CadPolyFaceMesh cadPolyFaceMesh, DimensionData data)
    {
        return new AttributeEntityBase(writer, cadPolyFaceMesh, data);
    }
    /// <summary>
    /// Creates the writer for the cad polygon mesh.
    /// </summary>
    public override CadObjectRecord3 CreatePolygonMesh(BitWriter5 writer, CadPolygonMesh cadPolygonMesh, DimensionData data)
    {
        return new NameFieldWriter(writer, cadPolygonMesh, data);
    }
    /// <summary>
    /// Creates the writer for the rapid RT render settings.
    /// </summary>
    public override CadObjectRecord3 CreateRapidRtRenderSettings(BitWriter5 writer, RapidRtRenderSettings renderSettings, DimensionData data)
    {
        return new SimpleTableStyleObject(writer, renderSettings, data);
    }
    /// <summary>
    /// Creates the writer for the cad ray.
    /// </summary>
    public override CadObjectRecord3 CreateRay(BitWriter5 writer, CadRay cadRay, DimensionData data)
    {
        return new ExtendedEntity(writer, cadRay, data);
    }
    /// <summary>
    /// Creates the writer for the cad vba project.
    /// </summary>
    public override CadObjectRecord3 __n0ac6cfde8ff21196edbd9a44(BitWriter5 writer, CadVbaProject cadVbaProject, DimensionData data)
    {
        return new SectionView(writer, cadVbaProject, data);
    }
    /// <summary>
    /// Creates the writer for the cad 2D vertex.
    /// </summary>
    public override CadObjectRecord3 CreateVertex2D(BitWriter5 writer, Cad2DVertex cad2DVertex, DimensionData data)
    {
        return new VertexIdEditor(writer, cad2DVertex, data);
    }
    /// <summary>
    /// Creates the writer for the cad 3D vertex.
    /// </summary>
    public override CadObjectRecord3 CreateVertex3D(BitWriter5 writer, Cad3DVertex cad3DVertex, DimensionData data)
    {
        return new TextStyleEntity(writer, cad3DVertex, data);
    }
    /// <summary>
    /// Creates the writer for the cad polygon mesh vertex.
    /// </summary>
    public override CadObjectRecord3 CreateMeshVertex(BitWriter5 writer, CadPolygonMeshVertex cadPolygonMeshVertex, DimensionData data)
    {
        return new TextStyleEntity(writer, cadPolygonMeshVertex, data);
    }
    /// <summary>
    /// Creates the writer for the vertex of the poly face mesh.
    /// </summary>
    public override CadObjectRecord3 __n2daa119719f88e97df47bbad(BitWriter5 writer, CadVertexPolyFaceMesh cadVertexPolyFaceMesh, DimensionData data)
    {
        return new TextStyleEntity(writer, cadVertexPolyFaceMesh, data);
    }
    /// <summary>
    /// Creates the writer for the face record.
    /// </summary>
    public override CadObjectRecord3 CreateFaceRecord(BitWriter5 writer, CadFaceRecord cadFaceRecord, DimensionData data)
    {
        return new CadTextWriterBase(writer, cadFaceRecord, data);
    }
    /// <summary>
    /// Creates the writer for the cad seqend.
    /// </summary>
    public override CadObjectRecord3 CreateSeqend(BitWriter5 writer, CadSeqend cadSeqend, DimensionData data)
    {
        return new DocumentPartWriter(writer, cadSeqend, data);
    }
    /// <summary>
    /// Creates the writer for the cad m leader style object.
    /// </summary>
    public override CadObjectRecord3 CreateMLeaderStyle(BitWriter5 writer, CadMLeaderStyleObject cadMLeaderStyleObject, DimensionData data)
    {
        return new aatv(writer, cadMLeaderStyleObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad m line style object.
    /// </summary>
    public override CadObjectRecord3 CreateMLineStyle(BitWriter5 writer, CadMLineStyleObject mlineStyleObject, DimensionData data)
    {
        return new StatefulComponent(writer, mlineStyleObject, data);
    }
    /// <summary>
    /// Creates the writer for the multi line.
    /// </summary>
    public override CadObjectRecord3 CreateMultiLine(BitWriter5 writer, CadMultiLine mLine, DimensionData data)
    {
        return new PipelineStage2(writer, mLine, data);
    }
    /// <summary>
    /// Creates the writer for the placeholder object.
    /// </summary>
    public override CadObjectRecord3 CreatePlaceholder(BitWriter5 writer, CadPlaceholderObject placeholder, DimensionData data)
    {
        return new DimensionStyleEntry2(writer, placeholder, data);
    }
    /// <summary>
    /// Creates the writer for the cad layer table.
    /// </summary>
    public override CadObjectRecord3 __nd42feba6bd253b4aff1c11a2(BitWriter5 writer, CadLayerTable cadLayerTable, DimensionData data)
    {
        return new LayerTableBuilder(writer, cadLayerTable, data);
    }
    /// <summary>
    /// Creates the writer for the layer table control.
    /// </summary>
    public override CadObjectRecord3 CreateLayerControl(BitWriter5 writer, CadLayerTable cadLayer, DimensionData data)
    {
        return new EntityOverrides(writer, cadLayer, data);
    }
    /// <summary>
    /// Creates the writer for the cad dictionary.
    /// </summary>
    public override CadObjectRecord3 CreateDictionary(BitWriter5 writer, CadDictionary cadDictionary, DimensionData data)
    {
        return new CaptionControl(writer, cadDictionary, data);
    }
    /// <summary>
    /// Creates the writer for the cad dictionary variables.
    /// </summary>
    public override CadObjectRecord3 CreateDictionaryVar(BitWriter5 writer, CadDictionaryVar cadDictionaryVar, DimensionData data)
    {
        return new DocumentWriter(writer, cadDictionaryVar, data);
    }
    /// <summary>
    /// Creates the writer for the cad dictionary with default.
    /// </summary>
    public override CadObjectRecord3 __nd83913ebfed86653dd9956b7(BitWriter5 writer, CadDictionaryWithDefault cadDictionaryWithDefault, DimensionData data)
    {
        return new TextFieldWriter(writer, cadDictionaryWithDefault, data);
    }
    /// <summary>
    /// Creates the writer for the cad material.
    /// </summary>
    public override CadObjectRecord3 CreateMaterial(BitWriter5 writer, CadMaterial cadMaterial, DimensionData data)
    {
        return new FileProcessor(writer, cadMaterial, data);
    }
    /// <summary>
    /// Creates the writer for the cad mesh.
    /// </summary>
    public override CadObjectRecord3 CreateMesh(BitWriter5 writer, CadMesh cadMesh, DimensionData data)
    {
        return new PlotStyleTableEntry(writer, cadMesh, data);
    }
    /// <summary>
    /// Creates the writer for the section view style.
    /// </summary>
    public override CadObjectRecord3 CreateSectionViewStyle(BitWriter5 writer, CadSectionViewStyle cadSectionStyle, DimensionData data)
    {
        return new LeaderEntityWriter(writer, cadSectionStyle, data);
    }
    /// <summary>
    /// Creates the writer for the cad sky light background.
    /// </summary>
    public override CadObjectRecord3 CreateSkyLightBackground(BitWriter5 writer, CadSkyLightBackGround cadSkyLightBackGround, DimensionData data)
    {
        return new ReportPage(writer, cadSkyLightBackGround, data);
    }
    /// <summary>
    /// Creates the writer for the solid background.
    /// </summary>
    public override CadObjectRecord3 CreateSolidBackground(BitWriter5 writer, CadSolidBackground cadSolidBackground, DimensionData data)
    {
        return new DocumentSession2(writer, cadSolidBackground, data);
    }
    /// <summary>
    /// Creates the writer for the cad 3D solid.
    /// </summary>
    public override CadObjectRecord3 CreateSolid3D(BitWriter5 writer, Cad3DSolid cad3DSolid, DimensionData data)
    {
        return new CadLoader2(writer, cad3DSolid, data);
    }
    /// <summary>
    /// Creates the writer for the cad solid.
    /// </summary>
    public override CadObjectRecord3 CreateSolid(BitWriter5 writer, CadSolid cadSolid, DimensionData data)
    {
        return new ExtendedTableObject(writer, cadSolid, data);
    }
    /// <summary>
    /// Creates the writer for the cad scale.
    /// </summary>
    public override CadObjectRecord3 CreateScale(BitWriter5 writer, CadScale cadScale, DimensionData data)
    {
        return new RasterEntityObject(writer, cadScale, data);
    }
    /// <summary>
    /// Creates the writer for the sort ents table.
    /// </summary>
    public override CadObjectRecord3 __n2a3abfe3f3c69ec8dec4a6fb(BitWriter5 writer, SortEntsTableObject2 sortEntsTable, DimensionData data)
    {
        return new TextEntityObject(writer, sortEntsTable, data);
    }
    /// <summary>
    /// Creates the writer for the cad spline.
    /// </summary>
    public override CadObjectRecord3 CreateSpline(BitWriter5 writer, CadSpline cadSpline, DimensionData data)
    {
        return new CadBlockObjectLoader(writer, cadSpline, data);
    }
    /// <summary>
    /// Creates the writer for the cad style.
    /// </summary>
    public override CadObjectRecord3 CreateStyle(BitWriter5 writer, CadStyleTableObject cadStyleTableObject, DimensionData data)
    {
        return new CadStyleTableEditor(writer, cadStyleTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the style table control.
    /// </summary>
    public override CadObjectRecord3 CreateStyleControl(BitWriter5 writer, CadStyleTableObject cadStyleTableObject, DimensionData data)
    {
        return new PltStateResetCommand(writer, cadStyleTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad table style.
    /// </summary>
    public override CadObjectRecord3 CreateTableStyle(BitWriter5 writer, CadTableStyle cadTableStyle, DimensionData data)
    {
        return new TableStyleObject(writer, cadTableStyle, data);
    }
    /// <summary>
    /// Creates the writer for the cad text.
    /// </summary>
    public override CadObjectRecord3 CreateText(BitWriter5 writer, CadText cadText, DimensionData data)
    {
        return new CadEntityObjectLoader(writer, cadText, data);
    }
    /// <summary>
    /// Creates the writer for the cad m text.
    /// </summary>
    public override CadObjectRecord3 CreateMText(BitWriter5 writer, CadMText cadMText, DimensionData data)
    {
        return new HeightDimensionEditor(writer, cadMText, data);
    }
    /// <summary>
    /// Creates the writer for the cad ole2 frame.
    /// </summary>
    public override CadObjectRecord3 CreateOle2Frame(BitWriter5 writer, CadOle2Frame cadObject, DimensionData data)
    {
        return new TableEntry2(writer, cadObject, data);
    }
    /// <summary>
    /// Creates the writer for the PDF definition.
    /// </summary>
    public override CadObjectRecord3 CreatePdfDefinition(BitWriter5 writer, CadPdfDefinition cadPdfDefinition, DimensionData data)
    {
        return new pzz(writer, cadPdfDefinition, data);
    }
    /// <summary>
    /// Creates the writer for the CAD PDF underlay.
    /// </summary>
    public override CadObjectRecord3 CreatePdfUnderlay(BitWriter5 writer, CadPdfUnderlay cadPdfUnderlay, DimensionData data)
    {
        return new wth(writer, cadPdfUnderlay, data);
    }
    /// <summary>
    /// Creates the writer for the persistent subentity manager.
    /// </summary>
    public override CadObjectRecord3 CreatePersSubentManager(BitWriter5 writer, CadAcDbPersSubentManager cadAcDbPersSubentManager, DimensionData data)
    {
        return new ReadOnlyHeaderWriter(writer, cadAcDbPersSubentManager, data);
    }
    /// <summary>
    /// Creates the writer for the associative persistent subentity manager.
    /// </summary>
    public override CadObjectRecord3 CreateAssocPersSubentManager(BitWriter5 writer, CadAcDbAssocPersSubentManager cadAcDbAssocPersSubentManager, DimensionData data)
    {
        return new ObjectLoader(writer, cadAcDbAssocPersSubentManager, data);
    }
    /// <summary>
    /// Creates the writer for the cad acad evaluation graph.
    /// </summary>
    public override CadObjectRecord3 CreateEvaluationGraph(BitWriter5 writer, CadAcadEvaluationGraph cadAcadEvaluationGraph, DimensionData data)
    {
        return new TableEntryNode(writer, cadAcadEvaluationGraph, data);
    }
    /// <summary>
    /// Creates the writer for the cad acsh box class.
    /// </summary>
    public override CadObjectRecord3 CreateAcshBox(BitWriter5 writer, CadAcshBoxClass cadAcshBoxClass, DimensionData data)
    {
        return new EditedTextEntity(writer, cadAcshBoxClass, data);
    }
    /// <summary>
    /// Creates the writer for the cad acsh cone class.
    /// </summary>
    public override CadObjectRecord3 CreateAcshCone(BitWriter5 writer, CadAcshConeClass cadAcshConeClass, DimensionData data)
    {
        return new ModelRecordWriter(writer, cadAcshConeClass, data);
    }
    /// <summary>
    /// Creates the writer for the cad acsh cylinder class.
    /// </summary>
    public override CadObjectRecord3 CreateAcshCylinder(BitWriter5 writer, CadAcshCylinderClass cadAcshCylinderClass, DimensionData data)
    {
        return new ExtendedEntityLoader(writer, cadAcshCylinderClass, data);
    }
    /// <summary>
    /// Creates the writer for the cad acsh pyramid class.
    /// </summary>
    public override CadObjectRecord3 CreateAcshPyramid(BitWriter5 writer, CadAcshPyramidClass cadAcshPyramidClass, DimensionData data)
    {
        return new ResettableTextNode(writer, cadAcshPyramidClass, data);
    }
    /// <summary>
    /// Creates the writer for the cad acsh sphere class.
    /// </summary>
    public override CadObjectRecord3 CreateAcshSphere(BitWriter5 writer, CadAcshSphereClass cadAcshSphereClass, DimensionData data)
    {
        return new GenericEntityLoader(writer, cadAcshSphereClass, data);
    }
    /// <summary>
    /// Creates the writer for the cad acsh torus class.
    /// </summary>
    public override CadObjectRecord3 __n8494b5d8cccecd5c43e4a638(BitWriter5 writer, CadAcshTorusClass cadAcshTorusClass, DimensionData data)
    {
        return new ResultTextWriter(writer, cadAcshTorusClass, data);
    }
    /// <summary>
    /// Creates the writer for the cad acsh wedge class.
    /// </summary>
    public override CadObjectRecord3 CreateAcshWedge(BitWriter5 writer, CadAcshWedgeClass cadAcshWedgeClass, DimensionData data)
    {
        return new TextBodyObject(writer, cadAcshWedgeClass, data);
    }
    /// <summary>
    /// Creates the writer for the UCS table control.
    /// </summary>
    public override CadObjectRecord3 CreateUcsControl(BitWriter5 writer, CadUcsTableObject cadUcsTableObject, DimensionData data)
    {
        return new TextEntryBase(writer, cadUcsTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad UCS table object.
    /// </summary>
    public override CadObjectRecord3 CreateUcs(BitWriter5 writer, CadUcsTableObject cadUcsTableObject, DimensionData data)
    {
        return new CadTextWriter2(writer, cadUcsTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the view table control.
    /// </summary>
    public override CadObjectRecord3 CreateViewControl(BitWriter5 writer, CadViewTableObject cadViewTableObject, DimensionData data)
    {
        return new zgv(writer, cadViewTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad visual style.
    /// </summary>
    public override CadObjectRecord3 __neab49083bb3e0a38ce74327c(BitWriter5 writer, CadVisualStyle cadVisualStyle, DimensionData data)
    {
        return new TextEntityRecord(writer, cadVisualStyle, data);
    }
    /// <summary>
    /// Creates the writer for the cad vlo vl object.
    /// </summary>
    public override CadObjectRecord3 CreateVloVl(BitWriter5 writer, CadVloVlObject cadVloVlObject, DimensionData data)
    {
        return new TextEntry2(writer, cadVloVlObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad xrecord.
    /// </summary>
    public override CadObjectRecord3 CreateXRecord(BitWriter5 writer, CadXRecord cadXRecord, DimensionData data)
    {
        return new BlockRecordNode(writer, cadXRecord, data);
    }
    /// <summary>
    /// Creates the writer for the cad line type table object.
    /// </summary>
    public override CadObjectRecord3 CreateLineType(BitWriter5 writer, CadLineTypeTableObject cadLineTypeTableObject, DimensionData data)
    {
        return new LinetypeShapeTable(writer, cadLineTypeTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad dimension style table.
    /// </summary>
    public override CadObjectRecord3 CreateDimStyleTable(BitWriter5 writer, CadDimensionStyleTable cadDimensionStyleTable, DimensionData data)
    {
        return new DimensionStyleEntry(writer, cadDimensionStyleTable, data);
    }
    /// <summary>
    /// Creates the writer for the viewport table control.
    /// </summary>
    public override CadObjectRecord3 CreateVportControl(BitWriter5 writer, CadVportTableObject cadVportTableObject, DimensionData data)
    {
        return new LayerDescriptor(writer, cadVportTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad vport table object.
    /// </summary>
    public override CadObjectRecord3 CreateVport(BitWriter5 writer, CadVportTableObject cadVportTableObject, DimensionData data)
    {
        return new VportTableWriter2(writer, cadVportTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad viewport.
    /// </summary>
    public override CadObjectRecord3 CreateViewport(BitWriter5 writer, CadViewport cadViewport, DimensionData data)
    {
        return new HeaderSectionWriter(writer, cadViewport, data);
    }
    /// <summary>
    /// Creates the writer for the cad view table object.
    /// </summary>
    public override CadObjectRecord3 CreateView(BitWriter5 writer, CadViewTableObject cadViewTableObject, DimensionData data)
    {
        return new ShortValueWriter(writer, cadViewTableObject, data);
    }
    /// <summary>
    /// Creates the writer for the cad x line.
    /// </summary>
    public override CadObjectRecord3 CreateXLine(BitWriter5 writer, CadXLine cadXLine, DimensionData data)
    {
        return new EditSession(writer, cadXLine, data);
    }
    /// <summary>
    /// Creates the writer for the cad wipeout.
    /// </summary>
    public override CadObjectRecord3 CreateWipeout(BitWriter5 writer, CadWipeout cadWipeout, DimensionData data)
    {
        return new DimensionRecordWriter(writer, cadWipeout, data);
    }
    /// <summary>
    /// Creates the writer for the cad wipeout variables.
    /// </summary>
    public override CadObjectRecord3 CreateWipeoutVariables(BitWriter5 writer, CadWipeoutVariables cadVariables, DimensionData data)
    {
        return new TextEntityWrapper2(writer, cadVariables, data);
    }

    /// <summary>
    /// Execute write CAD
    /// </summary>
    public override void ThrowUnsupported()
    {
        // Builds every DWG section into one segment, then streams the page map, file header and
        // trailing parts; any failure is rethrown wrapped, with the original exception kept as the
        // inner exception.
        try
        {
            // The object header owns the shared write context; every later section writer and the
            // final stream writers read from this same context, so it must exist before any
            // section is built.
            ObjectHeader objectHeader = new ObjectHeader(readContext);
            objectHeader.GetContext().fbvc(ResourceStrings2.GetString(-923363005));
            // Sections are only collected here; nothing reaches the output stream until Build is
            // called after the last AddEntry.
            var cadSectionSegment = new SectionWriter(objectHeader.GetContext());

            // The summary info section is written only when the drawing carries a summary wrapper;
            // a null wrapper leaves the section out entirely rather than writing an empty one.
            if (GetEldeTix().Header.PropertiesSummaryInfoWrapper != null)
            {
                var summaryInfoData = new BitWriter5();
                new TextValueSetter(summaryInfoData, GetEldeTix(), readContext).__ne5c0762881e26772641c6f9a();
                // GetWrittenBits returns the bit buffer, and ToByteArray packs it into bytes from
                // bit offset zero, so any trailing partial byte is carried into the last byte of
                // the section.
                cadSectionSegment.AddEntry(SectionKind.SummaryInfo, ByteConverter.ToByteArray(summaryInfoData.GetWrittenBits(), 0L));
            }

            // The preview section is always added, even when the drawing has no thumbnail, unlike
            // the summary, app info and VBA sections, which are conditional.
            var previewData = new BitWriter5();
            new ThumbnailSectionWriter(previewData, GetEldeTix(), readContext).Close();
            cadSectionSegment.AddEntry(SectionKind.Preview, ByteConverter.ToByteArray(previewData.GetWrittenBits(), 0L));

            // App info is skipped when the header has none, so a drawing loaded without it is
            // saved without that section.
            if (GetEldeTix().Header.AppInfo != null)
            {
                var appInfoData = new BitWriter5();
                new AppInfoWriter(appInfoData, GetEldeTix(), readContext).Close();
                cadSectionSegment.AddEntry(SectionKind.AppInfo, ByteConverter.ToByteArray(appInfoData.GetWrittenBits(), 0L));
            }

            // Both checks are needed: fnlu() may be null, and a non-null result with an empty
            // VbaData array would otherwise produce an empty VBA section.
            if (GetEldeTix().fnlu() != null && GetEldeTix().fnlu().VbaData.Length != 0)
            {
                var vbaProjectData = new BitWriter5();
                new VbaProjectWriter(vbaProjectData, GetEldeTix(), readContext).Close();
                cadSectionSegment.AddEntry(SectionKind.VbaProject, ByteConverter.ToByteArray(vbaProjectData.GetWrittenBits(), 0L));
            }

            // The auxiliary header section is always written and does not depend on any optional
            // header data.
            var auxHeaderData = new BitWriter5();
            new HeaderWriter14(auxHeaderData, GetEldeTix(), readContext).Close();
            cadSectionSegment.AddEntry(SectionKind.AuxHeader, ByteConverter.ToByteArray(auxHeaderData.GetWrittenBits(), 0L));

            // The class list is built once and shared: the classes section serialises it here, and
            // the object tree builder below uses the same list, so both must see the same classes
            // in the same order.
            DwgObjectList classes = GetClasses();
            DwgHeaderSection classesSection = new DwgHeaderSection(null, classes, readContext);
            // Process writes into the section's own buffer; the BitWriter5 passed in is a fresh
            // one, and the bytes are read back through classesSection.reader below.
            classesSection.Process(new BitWriter5());
            byte[] classesData = ByteConverter.ToByteArray(classesSection.reader.GetBuffer().GetWrittenBits(), 0L);
            cadSectionSegment.AddEntry(SectionKind.Classes, classesData);

            var objectsData = new BitWriter5();
            // Building the object tree fills the shared context with the data the handles, free
            // space and stream writers read later, so this step must come before them.
            new CadTreeBuilder(GetEldeTix(), objectsData, objectHeader.GetContext(), classes, readContext).Build();
            byte[] objects = ByteConverter.ToByteArray(objectsData.GetWrittenBits(), 0L);
            cadSectionSegment.AddEntry(SectionKind.AcDbObjects, objects);

            // The header section is produced by the reader returned from CreateReader, which here
            // is a CadHeaderWriter2; its output is taken from its own buffer after Close.
            var dwgObjectsWriter = CreateReader();
            dwgObjectsWriter.Close();
            byte[] format = ByteConverter.ToByteArray(dwgObjectsWriter.GetBuffer().GetWrittenBits(), 0L);
            cadSectionSegment.AddEntry(SectionKind.Header, format);

            // The handles section is built from fbvy() of the shared context, which the object
            // tree build above has filled; moving this before the object build would write an
            // incomplete handle map.
            var documentAdapter = new CadProxyObjectWriter(objectHeader.GetContext().fbvy());
            documentAdapter.Close();
            cadSectionSegment.AddEntry(SectionKind.Handles, documentAdapter.GetData());

            // The free space section takes the count of fbvx() from the context, so it also
            // depends on the object tree having been built first.
            byte[] otherData = new PropertySetWriter(GetEldeTix(), objectHeader.GetContext().fbvx().Count, readContext).ToBytes();
            cadSectionSegment.AddEntry(SectionKind.ObjFreeSpace, otherData);

            var templateData = new BitWriter5();
            // The template section is written with an empty description and the fixed value 1, not
            // taken from the drawing.
            new SafeSummaryInfoWriter(templateData, string.Empty, 1, readContext).__ne5c0762881e26772641c6f9a();
            cadSectionSegment.AddEntry(SectionKind.Template, ByteConverter.ToByteArray(templateData.GetWrittenBits(), 0L));

            var revHistoryData = new BitWriter5();
            new NamedValueDispatcher(revHistoryData, readContext).Close();
            cadSectionSegment.AddEntry(SectionKind.RevHistory, ByteConverter.ToByteArray(revHistoryData.GetWrittenBits(), 0L));

            // Extra raw sections kept on the image are appended after the generated ones; each key
            // is cast straight to SectionKind, and null payloads are skipped so they add no empty
            // entry.
            foreach (KeyValuePair<int, byte[]> current in GetEldeTix().SectionsData)
            {
                if (current.Value != null)
                {
                    cadSectionSegment.AddEntry((SectionKind)current.Key, current.Value);
                }
            }

            // Build must run after the last AddEntry and before the page and header writers below,
            // which read the layout it produces from the shared context.
            cadSectionSegment.Build();

            // The order of these stream writes is fixed: the section page map first, then the file
            // header, then the padding and style sections, and only after those the R2004 writer,
            // version and preview.
            new SectionPageWriter(wrappedStream.Stream, objectHeader.GetContext()).Close();
            new Dwg2004HeaderWriter(wrappedStream.Stream, objectHeader.GetContext(), readContext).Close();
            // The padding and style sections are added after Build and after the header has been
            // written, so they are not part of the section set that the built layout describes.
            cadSectionSegment.AddPaddingSection();
            cadSectionSegment.AddStyleSection();

            new DwgR2004Writer(wrappedStream.Stream, objectHeader.GetContext()).Close();
            new VersionWriter(wrappedStream.Stream, GetEldeTix().Header.AcadVersion).Close();
            new DwgPreviewWriter(wrappedStream.Stream, GetEldeTix(), objectHeader).Close();
        }
        catch (Exception ex)
        {
            // Every failure, including errors from the stream, is reported as the same generic
            // exception with a resource message; the cause is kept only as the inner exception.
            throw new Exception(ResourceStrings2.GetString(-923362991), ex);
        }
    }
    
    /// <summary>
    /// Gets the classes.
    /// </summary>
    /// <returns></returns>
    private DwgObjectList GetClasses()
    {
        // One record is produced for each class entity, in the order the image lists them; an
        // empty ClassEntities collection yields an empty list, not null.
        var result = new DwgObjectList();
        foreach (CadClassEntity cadClassEntity in GetEldeTix().ClassEntities)
        {
            ObjectHeaderData val2 = new ObjectHeaderData();
            val2.SetSecondLabel(cadClassEntity.Name);
            val2.SetThirdLabel(cadClassEntity.CppName);
            val2.SetFirstLabel(cadClassEntity.ApplicationName);
            // ProxyCapabilitiesFlag is narrowed to short, so a value outside the short range is
            // truncated rather than rejected.
            val2.SetSecondCode((short)cadClassEntity.ProxyCapabilitiesFlag);
            val2.SetFirstCode(cadClassEntity.Classnum);
            val2.SetFourthCode(cadClassEntity.DwgVer);
            val2.SetFifthCode(cadClassEntity.ItemClassId);
            val2.SetSeventhCode(cadClassEntity.MaintenanceRelease);
            val2.SetSixthValue(cadClassEntity.CountForCustomClass);
            // The sixth flag is set only for a count above zero, so a zero or negative count is
            // stored with the flag cleared while the raw count is still written.
            val2.SetSixthFlag(cadClassEntity.CountForCustomClass > 0);
            // val2 is copied into val only for the Add call below; both names refer to the same
            // record.
            ObjectHeaderData val = val2;
            result.Add(val);
        }
        return result;
    }
}
