/*
 * Reads a DWG stream into a CadDocument2, and acts as the factory that the reading code calls to
 * get one reader for each object kind. ReadDwg parses the file header first. The context it yields
 * holds the section table that drives every later step: entities are processed, then each named
 * section is looked up and, when present, passed to its own reader or stored raw in the drawing's
 * numbered section map. The Create methods keep no state. Each call builds a fresh target object
 * where one is needed and wraps it in a reader, together with the object type and the
 * DimensionData bit source. Any exception raised while reading is rethrown as a plain Exception
 * whose message is a resource prefix followed by the original message.
 */
using System;
using System.IO;
using System.Threading;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.DimAssoc;
using ZenviNor.FileFormats.Cad.CadObjects.Background;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;

/// <summary>
/// Provides methods to read AutoCAD drawing file.
/// </summary>
internal class DwgFileReader : DwgObjectReaderFactory {
	/// <summary>
	/// Reads the content of the DWG file into the drawing document.
	/// </summary>
	/// <param name="stream">The stream.</param>
	/// <param name="cadDrawing">Target drawing document.</param>
	/// <param name="loadContext">The load context.</param>
	/// <param name="cancellationToken">The cancellation token.</param>
	public override void ReadDwg(Stream stream, CadDocument2 cadDrawing, DimensionData loadContext, CancellationToken cancellationToken) {
		// The header object is built over the caller's load context and filled by the parser
		// below. Every later step reads its context, owner and section table, so nothing else in
		// this method may run before that ReadBody call completes.
		ObjectHeader headerRead = new ObjectHeader(loadContext);
		try {
			// Parses the stream into headerRead. If the stream cannot be parsed, the exception
			// raised here goes to the catch block at the end of the method, like every other
			// failure in this try.
			new HeaderParser(stream, headerRead).ReadBody();
			// Entities are processed against the parsed context and owner before any named section
			// is looked at. The cancellation token is passed only to this step; none of the
			// section readers below receive it.
			CadEntityProcessor entityProcessor = new CadEntityProcessor(headerRead.GetContext(), cadDrawing, headerRead.GetOwner());
			entityProcessor.Process(cancellationToken);
			// Each section is found by a name taken from the resource table. A null descriptor
			// means that section is absent. Every block below checks for null, so a file that
			// lacks a section skips that step and goes on to the next one.
			SymbolEntry2 sectionDescriptor = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923299059));
			if (sectionDescriptor != null) {
				// The header section goes through the overridable CreateHeaderReader, which
				// returns a CadHeaderWriter here. It writes into cadDrawing using the same
				// loadContext that the header object was built with.
				this.CreateHeaderReader(sectionDescriptor.GetOwner().GetData(), cadDrawing, loadContext).ReadBody();
			}
			// The object list from the parsed context is attached to the drawing at this point.
			// That is after entity processing and the header section, and before any of the
			// remaining section readers run.
			cadDrawing.SetDocumentContext(headerRead.GetContext().GetObjectList());
			SymbolEntry2 sectionDescriptorClasses = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923299045));
			if (sectionDescriptorClasses != null) {
				// The section bytes come from the descriptor's owner. This reader writes straight
				// into cadDrawing, and the reader object is not kept after ReadBody returns.
				new StringRecordReader(sectionDescriptorClasses.GetOwner().GetData(), cadDrawing).ReadBody();
			}
			SymbolEntry2 appInfoDescriptor = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923298572));
			if (appInfoDescriptor != null) {
				// Unlike the other section readers, AppInfoReader also receives headerRead, so it
				// has the parsed file header as well as the drawing to work with.
				new AppInfoReader(appInfoDescriptor.GetOwner().GetData(), cadDrawing, headerRead).ReadBody();
			}
			SymbolEntry2 revHistoryDescriptor = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923298623));
			if (revHistoryDescriptor != null) {
				// Like the classes step, this reader is built over the section bytes and the
				// drawing, run once, and then dropped.
				new RevHistorySerializer(revHistoryDescriptor.GetOwner().GetData(), cadDrawing).ReadBody();
			}
			SymbolEntry2 secDescrAcDbObjects = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923298597));
			if (secDescrAcDbObjects != null) {
				// The raw bytes are added to the drawing's section map under key 14 before they
				// are parsed. The drawing therefore holds them even if the parse that follows
				// throws.
				byte[] objectsData = secDescrAcDbObjects.GetOwner().GetData();
				cadDrawing.GetSectionsByNumber().Add(14, objectsData);
				CadObjectSectionReader objectsReader = new CadObjectSectionReader(objectsData, cadDrawing);
				// ReadBody must complete before GetResult is read. The linker then receives both
				// the drawing and the object reader's result, so it runs only when this section
				// exists.
				objectsReader.ReadBody();
				AcisEntityLinker.LinkAcisEntities(cadDrawing, objectsReader.GetResult());
			}
			SymbolEntry2 vbaDescriptor = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923298625));
			if (vbaDescriptor != null) {
				// Runs only when the named section is present, and fills cadDrawing from the
				// section bytes.
				new VbaProjectExtractor(vbaDescriptor.GetOwner().GetData(), cadDrawing).ReadBody();
			}
			SymbolEntry2 thumbnailDescriptor = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923298679));
			if (thumbnailDescriptor != null) {
				// The same pattern again: the section bytes plus the drawing, read once and not
				// kept.
				new ThumbnailReader2(thumbnailDescriptor.GetOwner().GetData(), cadDrawing).ReadBody();
			}
			SymbolEntry2 streamDescriptor = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923298714));
			if (streamDescriptor != null) {
				// This reader and the next one receive loadContext instead of cadDrawing. What
				// they read goes into the load context rather than directly into the drawing.
				new ObjectStreamReader(streamDescriptor.GetOwner().GetData(), loadContext).ReadBody();
			}
			SymbolEntry2 blockDescriptor = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923298703));
			if (blockDescriptor != null) {
				new BinaryBlockReader(blockDescriptor.GetOwner().GetData(), loadContext).ReadBody();
			}
			SymbolEntry2 secDescr10 = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923298743));
			if (secDescr10 != null) {
				// Goes through the overridable CreateTemplateReader. The returned reader gets only
				// the byte array, no drawing or context, and is discarded after ReadBody.
				CreateTemplateReader(secDescr10.GetOwner().GetData()).ReadBody();
			}
			SymbolEntry2 secDescr11 = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923298779));
			if (secDescr11 != null) {
				// This section and the next are not parsed. Their bytes are stored unchanged under
				// keys 12 and 13 of the drawing's numbered section map.
				cadDrawing.GetSectionsByNumber().Add(12, secDescr11.GetOwner().GetData());
			}
			SymbolEntry2 secDescr12 = headerRead.GetContext().GetSections().FindByName(ResourceStrings2.GetString(-923298757));
			if (secDescr12 != null) {
				cadDrawing.GetSectionsByNumber().Add(13, secDescr12.GetOwner().GetData());
			}
		} catch (Exception exception) {
			// Every failure in the try block is rethrown as a new Exception built from a resource
			// prefix plus the original message alone. This includes failures in the header parse,
			// entity processing and the factory-made readers. Callers therefore see only the base
			// Exception type and the combined text.
			throw new Exception(ResourceStrings2.GetString(-923298796) + exception.Message);
		}
	}
	/// <summary>
	/// Builds a new CadBlockTableObject on each call. The objectType argument is not forwarded: the
	/// reader is always created with AcDbObjectType.BlockHeader, whatever the caller passes.
	/// </summary>
	public override DwgObjectReader CreateBlockHeaderReader(AcDbObjectType objectType, DimensionData mapBits) {
		CadBlockTableObject cadTable = new CadBlockTableObject();
		return new CadBlockRecordObject(cadTable, AcDbObjectType.BlockHeader, mapBits);
	}
	/// <summary>
	/// Returns a BinaryHeaderReader over the supplied bit source. No target object is created here.
	/// </summary>
	public override SectionedRecord2 CreateNonEntityObjectReader(DimensionData bitReader) {
		return new BinaryHeaderReader(bitReader);
	}
	/// <summary>
	/// Passes the bit buffer, both object lists, the indexed entity list and the load context
	/// unchanged to SizeCalculator.
	/// </summary>
	public override RecordBuilder3 CreateAcDbObjectsReader(BitBuffer buffer, AcDbObjectList objects, DwgObjectList objectList, IndexedEntityList entities, DimensionData loadContext) {
		return new SizeCalculator(buffer, objects, objectList, entities, loadContext);
	}
	/// <summary>
	/// Passes the raw classes bytes, the object list and the load context to DwgHeaderSection.
	/// </summary>
	public override BinaryRecord8 CreateAcDbClassesReader(byte[] data, DwgObjectList bitReader, DimensionData loadContext) {
		return new DwgHeaderSection(data, bitReader, loadContext);
	}
	/// <summary>
	/// ReadDwg calls this for the header section. The returned CadHeaderWriter targets the document
	/// passed as eldeTix and reads the given byte array.
	/// </summary>
	public override CadHeaderReader CreateHeaderReader(byte[] data, CadDocument2 eldeTix, DimensionData loadContext) {
		return new CadHeaderWriter(data, eldeTix, loadContext);
	}
	/// <summary>
	/// ReadDwg calls this for one optional section. BinaryStringReader2 receives only the byte
	/// array.
	/// </summary>
	public override CodePageStringReader CreateTemplateReader(byte[] data) {
		return new BinaryStringReader2(data);
	}
	/// <summary>
	/// The incoming vportoType is forwarded unchanged here. CreateVportControlReader, by contrast,
	/// fixes its own type. Each call gets its own CadVportTableObject.
	/// </summary>
	public override DwgObjectReader CreateVPortReader(AcDbObjectType vportoType, DimensionData localBitReader) {
		CadVportTableObject cadTable = new CadVportTableObject(); 
		return new VportSerializer(cadTable, vportoType, localBitReader);
	}
	/// <summary>
	/// No new object is created here. The reader fills the ContextData already held by the given
	/// CadMLeader. A null entity makes the ContextData access throw NullReferenceException before
	/// any reader is built.
	/// </summary>
	public override ContextDataReader CreateAcDbObjectContext(CadMLeader entity, DimensionData bitReader) {
		CadMLeader ldrObj = entity;
		var ctxData = ldrObj.ContextData;
		return new MLeaderEntityHandler2(ctxData, bitReader);
	}
	/// <summary>
	/// The image definition, its reactor and the image data each get a fresh target and a different
	/// reader class. The type passed in is forwarded as given.
	/// </summary>
	public override DwgObjectReader CreateImageDefObjectReader(AcDbObjectType objectType, DimensionData bitReader) {
		CadRasterImageDef rimgCtx = new CadRasterImageDef(); 
		return new RasterImageDefHandler2(rimgCtx, objectType, bitReader);
	}
	/// <summary>
	/// Reactor objects are paired with CadStringField. Only the target class and the reader class
	/// set this factory apart from its neighbours.
	/// </summary>
	public override DwgObjectReader CreateImageDefReactorObjectReader(AcDbObjectType objectType, DimensionData bitReader) {
		CadRasterImageDefReactor rimgCtx = new CadRasterImageDefReactor(); 
		return new CadStringField(rimgCtx, objectType, bitReader);
	}
	/// <summary>
	/// Builds a fresh CadRasterImageData and hands it to RasterImageDefinition2 with the given type
	/// and bit source.
	/// </summary>
	public override DwgObjectReader CreateImageDataObjectReader(AcDbObjectType objectType, DimensionData bitReader) {
		CadRasterImageData rimgCtx = new CadRasterImageData(); 
		return new RasterImageDefinition2(rimgCtx, objectType, bitReader);
	}
	/// <summary>
	/// Raster variables get their own target and are read by TextObjectHandler.
	/// </summary>
	public override DwgObjectReader CreateRasterVariablesReader(AcDbObjectType objectType, DimensionData localReader) {
		CadRasterVariablesObject rvar = new CadRasterVariablesObject(); 
		return new TextObjectHandler(rvar, objectType, localReader);
	}
	/// <summary>
	/// Builds the same target class, CadRasterImageDef, as CreateImageDefObjectReader, but pairs it
	/// with TextNodeWriter instead of RasterImageDefHandler2.
	/// </summary>
	public override DwgObjectReader CreateAeciDbImageDefObjectReader(AcDbObjectType objectType, DimensionData localBitReader) {
		CadRasterImageDef t = new CadRasterImageDef();
		return new TextNodeWriter(t, objectType, localBitReader);
	}
	/// <summary>
	/// Table-record factories such as this one forward the incoming type. The control factories
	/// further down replace it with a fixed control type.
	/// </summary>
	public override DwgObjectReader CreateUcsReader(AcDbObjectType typeReader, DimensionData localReader) {
		CadUcsTableObject cadTable = new CadUcsTableObject();
		return new NamedItem(cadTable, typeReader, localReader);
	}
	/// <summary>
	/// Single-line text is read into a new CadText through ContextDataRecord.
	/// </summary>
	public override DwgObjectReader CreateTextReader(AcDbObjectType textType, DimensionData localBitReader) {
		CadText text = new CadText();
		return new ContextDataRecord(text, textType, localBitReader);
	}
	public override DwgObjectReader CreateViewReader(AcDbObjectType viewType, DimensionData localBitReader) {
		CadViewTableObject cadTable = new CadViewTableObject();
		return new DefaultCodeProvider(cadTable, viewType, localBitReader);
	}
	/// <summary>
	/// Multi-line text gets its own target, CadMText, and reader, MTextEntityCodec, separate from
	/// the single-line text path.
	/// </summary>
	public override DwgObjectReader CreateMTextReader(AcDbObjectType mTextType, DimensionData localBitReader) {
		CadMText text = new CadMText();
		return new MTextEntityCodec(text, mTextType, localBitReader);
	}
	/// <summary>
	/// A new Cad3DFace is read through CadTextEntityWriter.
	/// </summary>
	public override DwgObjectReader CreateFace3dReader(AcDbObjectType face3dType, DimensionData localBitReader) {
		Cad3DFace cadEntity = new Cad3DFace();
		return new CadTextEntityWriter(cadEntity, face3dType, localBitReader);
	}
	/// <summary>
	/// Attribute definitions and attributes use separate target classes and separate readers.
	/// </summary>
	public override DwgObjectReader CreateAttDefReader(AcDbObjectType attDefType, DimensionData localBitReader) {
		CadAttDef cadEntity = new CadAttDef();
		return new AttributeDefinitionRecord(cadEntity, attDefType, localBitReader);
	}
	/// <summary>
	/// A new CadAttrib is paired with ViewportLockSettings, with the type and bit source passed
	/// through.
	/// </summary>
	public override DwgObjectReader CreateAttribReader(AcDbObjectType attrType, DimensionData localBitReader) {
		CadAttrib cadEntity = new CadAttrib();
		return new ViewportLockSettings(cadEntity, attrType, localBitReader);
	}
	/// <summary>
	/// Every object-context-data factory from here to the MLeader one has the same shape. It
	/// creates a new, empty context-data object of the matching kind and a dedicated reader, and
	/// passes the type and bit source through.
	/// </summary>
	public override DwgObjectReader CreateBlkRefObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbBlkRefObjectContextData cadObject = new CadAcDbBlkRefObjectContextData();
		return new FinalizingPass(cadObject, reader_getObjType, reader);
	}
	/// <summary>
	/// Text context data is read by ProxyObjectBase.
	/// </summary>
	public override DwgObjectReader CreateTextObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbTextObjectContextData cadObj = new CadAcDbTextObjectContextData();
		return new ProxyObjectBase(cadObj, reader_getObjType, reader);
	}
	public override DwgObjectReader CreateMTextAttributeObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbMTextAttributeObjectContextData cadObj = new CadAcDbMTextAttributeObjectContextData();
		return new ResettableObject(cadObj, reader_getObjType, reader);
	}
	/// <summary>
	/// MText context data has its own reader, DwgMTextContextReader, separate from the
	/// MText-attribute variant above.
	/// </summary>
	public override DwgObjectReader CreateMTextObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbMTextObjectContextData cadObj = new CadAcDbMTextObjectContextData();
		return new DwgMTextContextReader(cadObj, reader_getObjType, reader);
	}
	/// <summary>
	/// The dimension-related context-data factories each pair one context kind with its own reader
	/// class, so a change to one reader does not affect the others.
	/// </summary>
	public override DwgObjectReader CreateAlDimObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbAlDimObjectContextData cadObj = new CadAcDbAlDimObjectContextData();
		return new BlockScope(cadObj, reader_getObjType, reader);
	}
	public override DwgObjectReader CreateAngDimObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbAngDimObjectContextData cadObj = new CadAcDbAngDimObjectContextData();
		return new HeaderEntityCodec(cadObj, reader_getObjType, reader);
	}
	public override DwgObjectReader CreateLeaderObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbLeaderObjectContextData cadObj = new CadAcDbLeaderObjectContextData();
		return new CadObjectStateHandler(cadObj, reader_getObjType, reader);
	}
	/// <summary>
	/// Hatch scale context data follows the same pattern, with ConverterInitializer as the reader.
	/// </summary>
	public override DwgObjectReader CreateHatchScaleContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbHatchScaleContextData cadObj = new CadAcDbHatchScaleContextData();
		return new ConverterInitializer(cadObj, reader_getObjType, reader);
	}
	public override DwgObjectReader CreateRadDimObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbRadDimObjectContextData cadObj = new CadAcDbRadDimObjectContextData();
		return new DimensionStyleSerializer(cadObj, reader_getObjType, reader);
	}
	public override DwgObjectReader CreateRadDimLrgObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbRadDimLrgObjectContextData cadObj = new CadAcDbRadDimLrgObjectContextData();
		return new ProcessingStep(cadObj, reader_getObjType, reader);
	}

	/// <summary>
	/// Continues the context-data series with a new CadAcDbDmDimObjectContextData read by
	/// CadEntityStage.
	/// </summary>
	public override DwgObjectReader CreateDmDimObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbDmDimObjectContextData cadObj = new CadAcDbDmDimObjectContextData();
		return new CadEntityStage(cadObj, reader_getObjType, reader);
	}
	public override DwgObjectReader CreateOrdDimObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbOrdDimObjectContextData cadObj = new CadAcDbOrdDimObjectContextData();
		return new CadPostLoadStep(cadObj, reader_getObjType, reader);
	}
	public override DwgObjectReader CreateFcfObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbFcfObjectContextData cadObj = new CadAcDbFcfObjectContextData();
		return new CloseStateHandler(cadObj, reader_getObjType, reader);
	}
	/// <summary>
	/// This is the last context-data factory. Unlike CreateAcDbObjectContext, it builds a new,
	/// standalone CadAcDbMLeaderObjectContextData rather than reusing an entity's ContextData.
	/// </summary>
	public override DwgObjectReader CreateMLeaderObjectContextDataReader(AcDbObjectType reader_getObjType, DimensionData reader) {
		CadAcDbMLeaderObjectContextData cadObj = new CadAcDbMLeaderObjectContextData();
		return new MLeaderObject(cadObj, reader_getObjType, reader);
	}
	/// <summary>
	/// Block reference entities get a new CadAcidBlockReferenceEntity read through
	/// DisplayUcsRecord.
	/// </summary>
	public override DwgObjectReader CreateAcDbBlockReferenceReader(AcDbObjectType objectType, DimensionData localBitReader) {
		CadAcidBlockReferenceEntity blkRef = new CadAcidBlockReferenceEntity();
		return new DisplayUcsRecord(blkRef, objectType, localBitReader);
	}
	/// <summary>
	/// Arcs and ellipses each have their own target and reader class.
	/// </summary>
	public override DwgObjectReader CreateArcReader(AcDbObjectType arcType, DimensionData localBitReader) {
		CadArc arc = new CadArc();
		return new ArcEntityHandler(arc, arcType, localBitReader);
	}
	public override DwgObjectReader CreateEllipseReader(AcDbObjectType ellipseType, DimensionData localBitReader) {
		CadEllipse eli = new CadEllipse();
		return new TextDimensionHandler(eli, ellipseType, localBitReader);
	}
	/// <summary>
	/// A new CadHatch is read through SplineEntity.
	/// </summary>
	public override DwgObjectReader CreateHatchReader(AcDbObjectType hatchType, DimensionData localBitReader) {
		CadHatch cadObject = new CadHatch();
		return new SplineEntity(cadObject, hatchType, localBitReader);
	}
	/// <summary>
	/// A field list and a single field use different target classes and different readers, though
	/// both receive the same kind of arguments.
	/// </summary>
	public override DwgObjectReader CreateFieldListReader(AcDbObjectType fieldListType, DimensionData localBitReader) {
		CadFieldList cadObject = new CadFieldList();
		return new CadAlternateStringField(cadObject, fieldListType, localBitReader);
	}
	public override DwgObjectReader CreateFieldReader(AcDbObjectType fieldListType, DimensionData localBitReader) {
		CadField cadObject = new CadField();
		return new ComponentHandler(cadObject, fieldListType, localBitReader);
	}
	/// <summary>
	/// Groups get a new CadGroup read by TextEntityWrapper.
	/// </summary>
	public override DwgObjectReader CreateGroupReader(AcDbObjectType groupType, DimensionData localBitReader) {
		CadGroup cadObject = new CadGroup();
		return new TextEntityWrapper(cadObject, groupType, localBitReader);
	}
	/// <summary>
	/// Raster images and embedded images use different target classes but the same OverlayEntity
	/// reader, so a change to that reader affects both.
	/// </summary>
	public override DwgObjectReader CreateImageReader(AcDbObjectType imageType, DimensionData localBitReader) {
		CadRasterImage cadObject = new CadRasterImage();
		return new OverlayEntity(cadObject, imageType, localBitReader);
	}
	public override DwgObjectReader CreateEmbeddedImageReader(AcDbObjectType imageType, DimensionData localBitReader) {
		CadEmbeddedImage cadObject = new CadEmbeddedImage();
		return new OverlayEntity(cadObject, imageType, localBitReader);
	}
	/// <summary>
	/// Points are read into a new CadPoint through HeaderAwareEntity.
	/// </summary>
	public override DwgObjectReader CreatePointReader(AcDbObjectType pointType, DimensionData localBitReader) {
		CadPoint cadObject = new CadPoint();
		return new HeaderAwareEntity(cadObject, pointType, localBitReader);
	}
	/// <summary>
	/// Plot settings get a new CadPlotSettings and their own reader.
	/// </summary>
	public override DwgObjectReader CreatePlotSettingsReader(AcDbObjectType psType, DimensionData localBitReader) {
		CadPlotSettings psObj = new CadPlotSettings();
		return new PlotSettingsRecord(psObj, psType, localBitReader);
	}
	/// <summary>
	/// 2D vertices use TableEntityHandler. The other three vertex kinds below share a single reader
	/// class.
	/// </summary>
	public override DwgObjectReader CreateVertex2dReader(AcDbObjectType type, DimensionData localBitReader) {
		Cad2DVertex cadObj = new Cad2DVertex();
		return new TableEntityHandler(cadObj, type, localBitReader);
	}
	/// <summary>
	/// SettingsBinder serves three vertex kinds: 3D, polygon-mesh and poly-face-mesh. Each of them
	/// gets its own target object, so any change to SettingsBinder must suit all three.
	/// </summary>
	public override DwgObjectReader CreateVertex3dReader(AcDbObjectType type, DimensionData localBitReader) {
		Cad3DVertex cadObj = new Cad3DVertex();
		return new SettingsBinder(cadObj, type, localBitReader);
	}
	public override DwgObjectReader CreateVertexMeshReader(AcDbObjectType type, DimensionData localBitReader) {
		CadPolygonMeshVertex cadObj = new CadPolygonMeshVertex();
		return new SettingsBinder(cadObj, type, localBitReader);
	}
	public override DwgObjectReader CreateVertexPfaceReader(AcDbObjectType type, DimensionData localBitReader) {
		CadVertexPolyFaceMesh cadObj = new CadVertexPolyFaceMesh();
		return new SettingsBinder(cadObj, type, localBitReader);
	}
	/// <summary>
	/// Standard polylines, 3D polylines, meshes and lightweight polylines each have a separate
	/// target and reader.
	/// </summary>
	public override DwgObjectReader CreatePolylineReader(AcDbObjectType pType, DimensionData localBitReader) {
		CadPolyline cadObj = new CadPolyline();
		return new ClassRecordHandler(cadObj, pType, localBitReader);
	}
	public override DwgObjectReader CreatePolyline3DReader(AcDbObjectType pType, DimensionData localBitReader) {
		CadPolyline3D cadObj = new CadPolyline3D();
		return new CadSectionHandler(cadObj, pType, localBitReader);
	}
	public override DwgObjectReader CreateMeshReader(AcDbObjectType pType, DimensionData localBitReader) {
		CadMesh cadObj = new CadMesh();
		return new ObjectRecordHandler3(cadObj, pType, localBitReader);
	}
	public override DwgObjectReader CreateLwPolylineReader(AcDbObjectType type, DimensionData localBitReader) {
		CadLwPolyline cadObj = new CadLwPolyline();
		return new ExtendedEntityBase(cadObj, type, localBitReader);
	}
	/// <summary>
	/// Rays and circles follow the one-target, one-reader pattern.
	/// </summary>
	public override DwgObjectReader CreateRayReader(AcDbObjectType type, DimensionData localBitReader) {
		CadRay cadObj = new CadRay();
		return new ProcessorBase3(cadObj, type, localBitReader);
	}
	public override DwgObjectReader CreateCircleReader(AcDbObjectType type, DimensionData localBitReader) {
		CadCircle cadObj = new CadCircle();
		return new SessionBridge(cadObj, type, localBitReader);
	}
	/// <summary>
	/// Placeholders, proxy entities and proxy objects each get a fresh target and a separate
	/// reader.
	/// </summary>
	public override DwgObjectReader CreateAcDbPlaceholderReader(AcDbObjectType type, DimensionData localBitReader) {
		CadPlaceholderObject cadAcDbPlaceholderObj = new CadPlaceholderObject();
		return new ScriptedLayer(cadAcDbPlaceholderObj, type, localBitReader);
	}
	public override DwgObjectReader CreateProxyReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcadProxyEntity cadAcadProxyEntity = new CadAcadProxyEntity();
		return new TimedContext(cadAcadProxyEntity, type, localBitReader);
	}
	public override DwgObjectReader CreateProxyObjectReader(AcDbObjectType type, DimensionData localBitReader) {
		CadProxyObject cadAcadProxyObject = new CadProxyObject();
		return new SizedObject(cadAcadProxyObject, type, localBitReader);
	}
	/// <summary>
	/// Each dimension factory from here pairs one dimension subtype with its own reader. Linear
	/// dimensions are built as CadRotatedDimension.
	/// </summary>
	public override DwgObjectReader CreateDimensionOrdinateReader(AcDbObjectType type, DimensionData localBitReader) {
		CadDimensionOrdinate cadDimensionOrdinate = new CadDimensionOrdinate();
		return new AttributeRecord(cadDimensionOrdinate, type, localBitReader);
	}
	public override DwgObjectReader CreateDimensionLinearReader(AcDbObjectType type, DimensionData localBitReader) {
		CadRotatedDimension cadRotatedDimension = new CadRotatedDimension();
		return new StringPropertyEntry(cadRotatedDimension, type, localBitReader);
	}
	public override DwgObjectReader CreateDimensionAlignedReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAlignedDimension cadAligned = new CadAlignedDimension();
		return new ExtendedEntityHooks(cadAligned, type, localBitReader);
	}
	public override DwgObjectReader CreateDimensionAng3PtReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAngularDimension angular = new CadAngularDimension();
		return new ExtendedObjectHandler(angular, type, localBitReader);
	}
	/// <summary>
	/// Two-line angular dimensions have their own target class, distinct from the three-point
	/// angular one above.
	/// </summary>
	public override DwgObjectReader CreateDimensionAng2LnReader(AcDbObjectType type, DimensionData localBitReader) {
		Cad2LineAngularDimension cad2LineAngularDimension = new Cad2LineAngularDimension();
		return new DecoratedRecord(cad2LineAngularDimension, type, localBitReader);
	}
	public override DwgObjectReader CreateDimensionRadiusReader(AcDbObjectType type, DimensionData localBitReader) {
		CadRadialDimension cadRadial = new CadRadialDimension();
		return new LabelReader(cadRadial, type, localBitReader);
	}
	public override DwgObjectReader CreateDimensionDiameterReader(AcDbObjectType type, DimensionData localBitReader) {
		CadDiametricDimension cadDiametric = new CadDiametricDimension();
		return new ExtendedEntityRecord(cadDiametric, type, localBitReader);
	}
	public override DwgObjectReader CreateDimensionArcLengthReader(AcDbObjectType type, DimensionData localBitReader) {
		CadArcLengthDimension cadArcLengthDimension = new CadArcLengthDimension();
		return new ResourceMarker(cadArcLengthDimension, type, localBitReader);
	}
	/// <summary>
	/// Jogged dimensions use CadStateComponent as their reader.
	/// </summary>
	public override DwgObjectReader CreateDimensionJoggedReader(AcDbObjectType type, DimensionData localBitReader) {
		CadJoggedDimension cadJoggedDimension = new CadJoggedDimension();
		return new CadStateComponent(cadJoggedDimension, type, localBitReader);
	}
	/// <summary>
	/// Dimension associations get a new CadDimAssoc read through SimpleWriter.
	/// </summary>
	public override DwgObjectReader CreateDimAssocReader(AcDbObjectType type, DimensionData localBitReader) {
		CadDimAssoc cadDimAssoc = new CadDimAssoc();
		return new SimpleWriter(cadDimAssoc, type, localBitReader);
	}
	/// <summary>
	/// The control-object factories ignore the t argument and pass their own fixed control type,
	/// such as BlockControlObj here. Each builds a new instance of the same table class that the
	/// matching record factory uses.
	/// </summary>
	public override DwgObjectReader CreateBlockControlReader(AcDbObjectType t, DimensionData localBitReader) {
		CadBlockTableObject cadTable = new CadBlockTableObject();
		return new BlockRecordSerializer2(cadTable, AcDbObjectType.BlockControlObj, localBitReader);
	}
	/// <summary>
	/// AppIdCtrlObj is fixed here, so the caller's type never reaches the reader.
	/// </summary>
	public override DwgObjectReader CreateAppIdControlReader(AcDbObjectType t, DimensionData localBitReader) {
		CadAppIdTableObject cadTable = new CadAppIdTableObject();
		return new TextReaderState(cadTable, AcDbObjectType.AppIdCtrlObj, localBitReader);
	}
	public override DwgObjectReader CreateDimstyleControlReader(AcDbObjectType t, DimensionData localBitReader) {
		CadDimensionStyleTable cadTable = new CadDimensionStyleTable();
		return new StringTableRecord(cadTable, AcDbObjectType.DimstyleCtrlObj, localBitReader);
	}
	public override DwgObjectReader CreateUCSControlReader(AcDbObjectType t, DimensionData localBitReader) {
		CadUcsTableObject cadTable = new CadUcsTableObject();
		return new StringTableReader(cadTable, AcDbObjectType.UCSCtrlObj, localBitReader);
	}
	/// <summary>
	/// Linetype, style, vport, view and layer controls follow the same rule: a fixed control type
	/// and a fresh table object.
	/// </summary>
	public override DwgObjectReader CreateLinetypeControlReader(AcDbObjectType t, DimensionData localBitReader) {
		CadLineTypeTableObject cadTable = new CadLineTypeTableObject();
		return new CadOwnedObjectStringEntry(cadTable, AcDbObjectType.LtypeCtrlObj, localBitReader);
	}
	public override DwgObjectReader CreateStyleControlReader(AcDbObjectType t, DimensionData localBitReader) {
		CadStyleTableObject cadTable = new CadStyleTableObject();
		return new StringStackReader(cadTable, AcDbObjectType.StyleCtrlObj, localBitReader);
	}
	public override DwgObjectReader CreateVportControlReader(AcDbObjectType t, DimensionData localBitReader) {
		CadVportTableObject cadTable = new CadVportTableObject();
		return new IndexedStringCursor(cadTable, AcDbObjectType.VportCtrlObj, localBitReader);
	}
	public override DwgObjectReader CreateViewControlReader(AcDbObjectType t, DimensionData localBitReader) {
		CadViewTableObject cadTable = new CadViewTableObject();
		return new CadSectionWriter(cadTable, AcDbObjectType.ViewCtrlObj, localBitReader);
	}
	/// <summary>
	/// This is the last control factory. A new CadLayerTable is paired with NameIndexWriter and the
	/// type is fixed to LayerCtrlObj.
	/// </summary>
	public override DwgObjectReader CreateLayerControlReader(AcDbObjectType t, DimensionData localBitReader) {
		CadLayerTable cadTable = new CadLayerTable();
		return new NameIndexWriter(cadTable, AcDbObjectType.LayerCtrlObj, localBitReader);
	}
	/// <summary>
	/// Block-begin and end-block readers both target a new CadBlockNameEntity. Only the reader
	/// class, ExtendedObject versus OwnerHandleObject, differs.
	/// </summary>
	public override DwgObjectReader CreateBlockReader(AcDbObjectType type, DimensionData localBitReader) {
		CadBlockNameEntity cadObj = new CadBlockNameEntity();
		return new ExtendedObject(cadObj, type, localBitReader);
	}
	public override DwgObjectReader CreateEndBlockReader(AcDbObjectType type, DimensionData localBitReader) {
		CadBlockNameEntity cadObj = new CadBlockNameEntity();
		return new OwnerHandleObject(cadObj, type, localBitReader);
	}
	/// <summary>
	/// Sequence-end markers get a new CadSeqend through CommonObjectWriter.
	/// </summary>
	public override DwgObjectReader CreateSeqendReader(AcDbObjectType type, DimensionData localBitReader) {
		CadSeqend cadShape = new CadSeqend();
		return new CommonObjectWriter(cadShape, type, localBitReader);
	}
	/// <summary>
	/// Shapes have their own target and reader.
	/// </summary>
	public override DwgObjectReader CreateShapeReader(AcDbObjectType type, DimensionData localBitReader) {
		CadShape cadShape = new CadShape();
		return new TextObjectRecord(cadShape, type, localBitReader);
	}
	/// <summary>
	/// The sky-light, solid and gradient backgrounds each use a different target class and a
	/// different reader.
	/// </summary>
	public override DwgObjectReader CreateSkyLightBackgroundReader(AcDbObjectType type, DimensionData localBitReader) {
		CadSkyLightBackGround background = new CadSkyLightBackGround();
		return new LabelledElement(background, type, localBitReader);
	}
	public override DwgObjectReader CreateSolidReader(AcDbObjectType type, DimensionData localBitReader) {
		CadSolid cadSolid = new CadSolid();
		return new ElementNode4(cadSolid, type, localBitReader);
	}
	public override DwgObjectReader CreateSolidBackgroundReader(AcDbObjectType type, DimensionData localBitReader) {
		CadSolidBackground cadSolidBg = new CadSolidBackground();
		return new LabelState(cadSolidBg, type, localBitReader);
	}
	public override DwgObjectReader CreateGradientBackgroundReader(AcDbObjectType type, DimensionData localBitReader) {
		CadGradientBackground cadGradientBackground = new CadGradientBackground();
		return new NamedBlockScope(cadGradientBackground, type, localBitReader);
	}
	/// <summary>
	/// 3D solids are read into a new Cad3DSolid via ExtendedObjectBase.
	/// </summary>
	public override DwgObjectReader CreateSolid3DReader(AcDbObjectType type, DimensionData localBitReader) {
		Cad3DSolid cad3DSolid = new Cad3DSolid();
		return new ExtendedObjectBase(cad3DSolid, type, localBitReader);
	}
	/// <summary>
	/// The association factories, for variables, networks, dependencies and constraint groups, each
	/// create their own target and reader.
	/// </summary>
	public override DwgObjectReader CreateAssocVariableReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcDbAssocVariable cadAcDbAssocVariable = new CadAcDbAssocVariable();
		return new EntityInitializer(cadAcDbAssocVariable, type, localBitReader);
	}
	public override DwgObjectReader CreateAssocNetworkReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcDbAssocNetwork cadAcDbAssocNetwork = new CadAcDbAssocNetwork();
		return new LayerContext(cadAcDbAssocNetwork, type, localBitReader);
	}
	public override DwgObjectReader CreateAssocDependencyReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcDbAssocDependency cadAcDbAssocDependency = new CadAcDbAssocDependency();
		return new ExpressionNode2(cadAcDbAssocDependency, type, localBitReader);
	}
	public override DwgObjectReader CreateAssocValueDependencyReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcDbAssocValueDependency cadAcDbAssocValueDependency = new CadAcDbAssocValueDependency();
		return new NamedRecordDerived(cadAcDbAssocValueDependency, type, localBitReader);
	}
	public override DwgObjectReader CreateAssocGeomDependencyReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcDbAssocGeomDependency cadAcDbAssocGeomDependency = new CadAcDbAssocGeomDependency();
		return new DimStyleObjectAdapter(cadAcDbAssocGeomDependency, type, localBitReader);
	}
	public override DwgObjectReader CreateAssoc2dConstraintGroupReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcDbAssoc2dConstraintGroup cadAcDbAssoc2dConstraintGroup = new CadAcDbAssoc2dConstraintGroup();
		return new HandleObjectWriterBase(cadAcDbAssoc2dConstraintGroup, type, localBitReader);
	}
	/// <summary>
	/// The primitive-shape classes box, cone, cylinder, pyramid, sphere and torus, and wedge below,
	/// each get a separate target and reader.
	/// </summary>
	public override DwgObjectReader CreateAcshBoxClassReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcshBoxClass cadAcshBoxClass = new CadAcshBoxClass();
		return new EntityBlockWriter(cadAcshBoxClass, type, localBitReader);
	}
	public override DwgObjectReader CreateAcshConeClassReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcshConeClass cadAcshConeClass = new CadAcshConeClass();
		return new SimpleObjectHandler(cadAcshConeClass, type, localBitReader);
	}
	public override DwgObjectReader CreateAcshCylinderClassReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcshCylinderClass cadAcshCylinderClass = new CadAcshCylinderClass();
		return new CachedObjectHandler(cadAcshCylinderClass, type, localBitReader);
	}
	public override DwgObjectReader CreateAcshPyramidClassReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcshPyramidClass cadAcshPyramidClass = new CadAcshPyramidClass();
		return new ZenlaTraEntry(cadAcshPyramidClass, type, localBitReader);
	}
	public override DwgObjectReader CreateAcshSphereClassReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcshSphereClass cadAcshSphereClass = new CadAcshSphereClass();
		return new ReferenceNode2(cadAcshSphereClass, type, localBitReader);
	}
	public override DwgObjectReader CreateAcshTorusClassReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcshTorusClass cadAcshTorusClass = new CadAcshTorusClass();
		return new ImageDefinitionStub(cadAcshTorusClass, type, localBitReader);
	}
	public override DwgObjectReader CreateAcshWedgeClassReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcshWedgeClass cadAcshWedgeClass = new CadAcshWedgeClass();
		return new CadCoreStateBase(cadAcshWedgeClass, type, localBitReader);
	}
	/// <summary>
	/// Regions and splines follow the one-target, one-reader pattern.
	/// </summary>
	public override DwgObjectReader CreateRegionReader(AcDbObjectType type, DimensionData localBitReader) {
		CadRegion cadRegion = new CadRegion();
		return new ProxyEntityWriter(cadRegion, type, localBitReader);
	}
	public override DwgObjectReader CreateSplineReader(AcDbObjectType type, DimensionData localBitReader) {
		CadSpline cadSpline = new CadSpline();
		return new ExtendedRecordWriter5(cadSpline, type, localBitReader);
	}
	/// <summary>
	/// Tolerances and traces each have their own target and reader.
	/// </summary>
	public override DwgObjectReader CreateToleranceReader(AcDbObjectType type, DimensionData localBitReader) {
		CadTolerance tolerance = new CadTolerance();
		return new SectionProcessor(tolerance, type, localBitReader);
	}
	public override DwgObjectReader CreateTraceReader(AcDbObjectType type, DimensionData localBitReader) {
		CadTrace cadTrace = new CadTrace();
		return new ClipRenderer(cadTrace, type, localBitReader);
	}
	/// <summary>
	/// Insert and multiple-insert readers both build CadInsertObject. Only the reader class,
	/// LinkedStringHandler versus NamedObjectWriter, tells the two apart.
	/// </summary>
	public override DwgObjectReader CreateInsertReader(AcDbObjectType type, DimensionData localBitReader) {
		CadInsertObject cadInsertObject = new CadInsertObject();
		return new LinkedStringHandler(cadInsertObject, type, localBitReader);
	}
	public override DwgObjectReader CreateMInsertReader(AcDbObjectType type, DimensionData localBitReader) {
		CadInsertObject cadMInsertObject = new CadInsertObject();
		return new NamedObjectWriter(cadMInsertObject, type, localBitReader);
	}
	/// <summary>
	/// Multilines, lines and construction lines each use a separate reader.
	/// </summary>
	public override DwgObjectReader CreateMLineReader(AcDbObjectType type, DimensionData localBitReader) {
		CadMultiLine cadMultiLine = new CadMultiLine();
		return new CadStateWrapper(cadMultiLine, type, localBitReader);
	}
	public override DwgObjectReader CreateLineReader(AcDbObjectType type, DimensionData localBitReader) {
		CadLine cadLine = new CadLine();
		return new FieldStateWrapper(cadLine, type, localBitReader);
	}
	public override DwgObjectReader CreateXLineReader(AcDbObjectType type, DimensionData localBitReader) {
		CadXLine xLine = new CadXLine();
		return new BlockRecordCodec(xLine, type, localBitReader);
	}
	/// <summary>
	/// The table-record factories from here forward the incoming type, unlike the control
	/// factories, and each creates a fresh table object.
	/// </summary>
	public override DwgObjectReader CreateAppIdReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAppIdTableObject cadTable = new CadAppIdTableObject();
		return new CadObjectWrapper(cadTable, type, localBitReader);
	}
	public override DwgObjectReader CreateStyleReader(AcDbObjectType type, DimensionData localBitReader) {
		CadStyleTableObject style = new CadStyleTableObject();
		return new RenderNode(style, type, localBitReader);
	}
	public override DwgObjectReader CreateDimStyleReader(AcDbObjectType type, DimensionData localBitReader) {
		CadDimensionStyleTable dimFile = new CadDimensionStyleTable();
		return new DimensionStyleLoader(dimFile, type, localBitReader);
	}
	public override DwgObjectReader CreateLTypeReader(AcDbObjectType type, DimensionData localBitReader) {
		CadLineTypeTableObject lineReader = new CadLineTypeTableObject();
		return new LineTypeTextLoader(lineReader, type, localBitReader);
	}
	public override DwgObjectReader CreateMLineStyleReader(AcDbObjectType type, DimensionData localBitReader) {
		CadMLineStyleObject cadMLineStyleObject = new CadMLineStyleObject();
		return new DecoratedStateHandler(cadMLineStyleObject, type, localBitReader);
	}
	/// <summary>
	/// Layer records are read into a new CadLayerTable through BitStreamReader3.
	/// </summary>
	public override DwgObjectReader CreateLayerReader(AcDbObjectType type, DimensionData localBitReader) {
		CadLayerTable cadLayerReader = new CadLayerTable();
		return new BitStreamReader3(cadLayerReader, type, localBitReader);
	}
	/// <summary>
	/// Viewport entities and viewport headers both build a CadViewport. Only the reader class
	/// differs.
	/// </summary>
	public override DwgObjectReader CreateViewPortReader(AcDbObjectType type, DimensionData localBitReader) {
		CadViewport cadVPort = new CadViewport();
		return new ViewportSettings(cadVPort, type, localBitReader);
	}
	public override DwgObjectReader CreateViewPortHeaderReader(AcDbObjectType type, DimensionData localBitReader) {
		CadViewport cadVPort = new CadViewport();
		return new LayerStateTracker(cadVPort, type, localBitReader);
	}
	/// <summary>
	/// Layouts get a new CadLayout read by ShadePlotLayout.
	/// </summary>
	public override DwgObjectReader CreateLayoutReader(AcDbObjectType type, DimensionData localBitReader) {
		CadLayout cadLayout = new CadLayout();
		return new ShadePlotLayout(cadLayout, type, localBitReader);
	}
	/// <summary>
	/// Plain dictionaries, dictionaries with a default and dictionary variables each have their own
	/// target and reader.
	/// </summary>
	public override DwgObjectReader CreateDictionaryReader(AcDbObjectType type, DimensionData localBitReader) {
		CadDictionary cadDictionary = new CadDictionary();
		return new StringEntityHandler(cadDictionary, type, localBitReader);
	}
	public override DwgObjectReader CreateAcDbDictionaryWdfltReader(AcDbObjectType type, DimensionData localBitReader) {
		CadDictionaryWithDefault cadDictionary = new CadDictionaryWithDefault();
		return new BlockSaveHandlerB(cadDictionary, type, localBitReader);
	}
	public override DwgObjectReader CreateDictionaryVarReader(AcDbObjectType type, DimensionData localBitReader) {
		CadDictionaryVar cadDictionaryVar = new CadDictionaryVar();
		return new LayerStateWriter(cadDictionaryVar, type, localBitReader);
	}
	/// <summary>
	/// Sort-entities tables use SortEntsTableObject2 with StringContextReader.
	/// </summary>
	public override DwgObjectReader CreateSortEntsTableReader(AcDbObjectType type, DimensionData localBitReader) {
		SortEntsTableObject2 cadSortEntsTable = new SortEntsTableObject2();
		return new StringContextReader(cadSortEntsTable, type, localBitReader);
	}
	/// <summary>
	/// Table entities get a new CadTableEntity read by CadTableReader.
	/// </summary>
	public override DwgObjectReader CreateAcadTableReader(AcDbObjectType type, DimensionData localBitReader) {
		CadTableEntity cadTableEntity = new CadTableEntity();
		return new CadTableReader(cadTableEntity, type, localBitReader);
	}
	/// <summary>
	/// Returns a TextReader2 over sectionContainer with endBitPos as its end position, filling the
	/// given CadXdataContainer. Unlike the object factories, it reads from a BitBuffer.
	/// </summary>
	public override CadXdataReader CreateExtendedObjectReader(BitBuffer sectionContainer, long endBitPos, CadXdataContainer fileXdata, DimensionData loadContext) {
		return new TextReader2(sectionContainer, endBitPos, fileXdata, loadContext);
	}
	/// <summary>
	/// Colour reads receive the target CompressedDataBuffer and the already-read colorIndexValue,
	/// along with the buffer and the end position.
	/// </summary>
	public override ExtendedRecord4 CreateCmColor(BitBuffer sectionContainer, long endBitPos, CompressedDataBuffer cmRGB, int colorIndexValue, DimensionData loadContext) {
		return new IndexedNameReader(sectionContainer, endBitPos, cmRGB, colorIndexValue, loadContext);
	}
	/// <summary>
	/// Returns the nested DimensionTextHelper bound to the given DimensionObject.
	/// </summary>
	public override DimensionObject.DimensionHelperBase CreateDimensionHelper(DimensionObject dimensionContext) {
		return new DimensionObject.DimensionTextHelper(dimensionContext);
	}
	/// <summary>
	/// The leader, multileader and multileader-style factories return CadLeaderHandler,
	/// CadMLeaderWrapper and MLeaderStyleHandler rather than DwgObjectReader.
	/// </summary>
	public override CadLeaderHandler CreateLeaderReader(AcDbObjectType type, DimensionData localBitReader) {
		CadLeader leader = new CadLeader();
		return new NoOpEventHandler(leader, type, localBitReader);
	}
	public override CadMLeaderWrapper CreateMLeaderReader(AcDbObjectType type, DimensionData localBitReader) {
		CadMLeader mleader = new CadMLeader();
		return new MLeaderAttachmentSerializer(mleader, type, localBitReader);
	}
	public override MLeaderStyleHandler CreateMLeaderStyleReader(AcDbObjectType type, DimensionData localBitReader) {
		CadMLeaderStyleObject cadMLeaderStyleObject = new CadMLeaderStyleObject();
		return new MLeaderStyleHandler2(cadMLeaderStyleObject, type, localBitReader);
	}
	/// <summary>
	/// Each underlay factory builds a new target object. The DGN, DWF and PDF definition factories
	/// pass only the type and bit source and build no target here.
	/// </summary>
	public override DwgObjectReader CreateDgnUnderlayReader(AcDbObjectType type, DimensionData localBitReader) {
		CadDgnUnderlay cadPdfUnderlay = new CadDgnUnderlay();
		return new DgnUnderlayObject(cadPdfUnderlay, type, localBitReader);
	}
	public override DwgObjectReader CreateDgnDefinitionReader(AcDbObjectType type, DimensionData localBitReader) {
		return new DwgDgnDefinitionReader(type, localBitReader);
	}
	public override DwgObjectReader CreateDwfUnderlayReader(AcDbObjectType type, DimensionData localBitReader) {
		CadDwfUnderlay cadPdfUnderlay = new CadDwfUnderlay();
		return new DwfUnderlayHolder(cadPdfUnderlay, type, localBitReader);
	}
	public override DwgObjectReader CreateDwfDefinitionReader(AcDbObjectType type, DimensionData localBitReader) {
		return new DwgDwfDefinitionReader(type, localBitReader);
	}
	public override DwgObjectReader CreatePdfUnderlayReader(AcDbObjectType type, DimensionData localBitReader) {
		CadPdfUnderlay cadPdfUnderlay = new CadPdfUnderlay();
		return new UnderlayWrapper(cadPdfUnderlay, type, localBitReader);
	}
	public override DwgObjectReader CreatePdfDefinitionReader(AcDbObjectType type, DimensionData localBitReader) {
		return new DwgPdfDefinitionReader(type, localBitReader);
	}
	/// <summary>
	/// These two helpers form a pair. The read side wraps a BitStreamReader in SyncedCounter, and
	/// the write side wraps a CadObjectWriter in PrimitiveWriter4.
	/// </summary>
	public override OwnedObjectBase CreateAcDbHelpReader(BitStreamReader cadEntitiesLeftSectionContext) {
		return new SyncedCounter(cadEntitiesLeftSectionContext);
	}
	public override CadParameterSink CreateAcDbHelpWriter(CadObjectWriter cadEntitiesLeftSectionContext) {
		return new PrimitiveWriter4(cadEntitiesLeftSectionContext);
	}
	/// <summary>
	/// Wipeouts and wipeout variables each have their own target and reader.
	/// </summary>
	public override DwgObjectReader CreateWipeoutReader(AcDbObjectType type, DimensionData localBitReader) {
		CadWipeout eldeTix = new CadWipeout();
		return new DimensionStyleBlock(eldeTix, type, localBitReader);
	}
	public override DwgObjectReader CreateWipeoutVariablesReader(AcDbObjectType type, DimensionData localBitReader) {
		CadWipeoutVariables cadWipeoutVariables = new CadWipeoutVariables();
		return new TextLabelState(cadWipeoutVariables, type, localBitReader);
	}
	/// <summary>
	/// Extended records get a new CadXRecord read by DisplayTextEntity.
	/// </summary>
	public override DwgObjectReader CreateXRecordReader(AcDbObjectType type, DimensionData localBitReader) {
		CadXRecord cadXRecord = new CadXRecord();
		return new DisplayTextEntity(cadXRecord, type, localBitReader);
	}
	/// <summary>
	/// Sun and light objects use separate targets and readers.
	/// </summary>
	public override DwgObjectReader CreateSunReader(AcDbObjectType type, DimensionData localBitReader) {
		CadSun cadSun = new CadSun();
		return new ScaleWriter(cadSun, type, localBitReader);
	}
	public override DwgObjectReader CreateLightReader(AcDbObjectType type, DimensionData localBitReader) {
		CadLight cadLight = new CadLight();
		return new ExtendedBlockPlotter(cadLight, type, localBitReader);
	}
	/// <summary>
	/// Shape-history objects are read into a new CadAcshHistoryClass.
	/// </summary>
	public override DwgObjectReader CreateAcshHistoryClassReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcshHistoryClass cadAcshHistoryClass = new CadAcshHistoryClass();
		return new CadTextObject(cadAcshHistoryClass, type, localBitReader);
	}
	/// <summary>
	/// Visual styles and VLO objects each get their own target and reader.
	/// </summary>
	public override DwgObjectReader CreateVisualStyleReader(AcDbObjectType type, DimensionData localBitReader) {
		CadVisualStyle cadVisualStyle = new CadVisualStyle();
		return new ObjectLifecycle(cadVisualStyle, type, localBitReader);
	}
	public override DwgObjectReader CreateVloVlObjectReader(AcDbObjectType type, DimensionData localBitReader) {
		CadVloVlObject cadGeoData = new CadVloVlObject();
		return new NamedObjectNameProvider(cadGeoData, type, localBitReader);
	}
	/// <summary>
	/// The five surface factories, for plane, extruded, revolved, lofted and swept surfaces, each
	/// create their own surface target and reader class.
	/// </summary>
	public override DwgObjectReader CreatePlaneSurfaceReader(AcDbObjectType type, DimensionData localBitReader) {
		CadPlaneSurface cad3DSolid = new CadPlaneSurface();
		return new ControlBase2(cad3DSolid, type, localBitReader);
	}
	public override DwgObjectReader CreateExtrudedSurfaceReader(AcDbObjectType type, DimensionData localBitReader) {
		CadExtrudedSurface cad3DSolid = new CadExtrudedSurface();
		return new NamedRecordBase(cad3DSolid, type, localBitReader);
	}
	public override DwgObjectReader CreateRevolvedSurfaceReader(AcDbObjectType type, DimensionData localBitReader) {
		CadRevolvedSurface cad3DSolid = new CadRevolvedSurface();
		return new AcisObjectLoader(cad3DSolid, type, localBitReader);
	}
	public override DwgObjectReader CreateLoftedSurfaceReader(AcDbObjectType type, DimensionData localBitReader) {
		CadLoftedSurface cad3DSolid = new CadLoftedSurface();
		return new EntityRecord7(cad3DSolid, type, localBitReader);
	}
	public override DwgObjectReader CreateSweptSurfaceReader(AcDbObjectType type, DimensionData localBitReader) {
		CadSweptSurface cad3DSolid = new CadSweptSurface();
		return new EntityWriter(cad3DSolid, type, localBitReader);
	}
	/// <summary>
	/// OLE frames get a new CadOle2Frame read by ComponentLabel.
	/// </summary>
	public override DwgObjectReader CreateOLE2FACEReader(AcDbObjectType type, DimensionData localBitReader) {
		CadOle2Frame ole2Frame = new CadOle2Frame();
		return new ComponentLabel(ole2Frame, type, localBitReader);
	}
	/// <summary>
	/// Spatial filters and scales each have their own target and reader.
	/// </summary>
	public override DwgObjectReader CreateSpatialFilterReader(AcDbObjectType type, DimensionData localBitReader) {
		CadSpatialFilter spatialFilter = new CadSpatialFilter();
		return new StateResetter(spatialFilter, type, localBitReader);
	}
	public override DwgObjectReader CreateScaleReader(AcDbObjectType type, DimensionData localBitReader) {
		CadScale cadScale = new CadScale();
		return new BlockSaveHandlerA(cadScale, type, localBitReader);
	}
	/// <summary>
	/// Database colours and materials follow the one-target, one-reader pattern.
	/// </summary>
	public override DwgObjectReader CreateColorReader(AcDbObjectType type, DimensionData localBitReader) {
		CadDbColor cadColor = new CadDbColor();
		return new CadResetter(cadColor, type, localBitReader);
	}
	public override DwgObjectReader CreateMaterialReader(AcDbObjectType type, DimensionData localBitReader) {
		CadMaterial cadMaterial = new CadMaterial();
		return new StringPropertyObject(cadMaterial, type, localBitReader);
	}
	/// <summary>
	/// Section view styles, render settings and the two subentity managers each get a fresh target
	/// and reader.
	/// </summary>
	public override DwgObjectReader CreateSectionViewStyleReader(AcDbObjectType type, DimensionData localBitReader) {
		CadSectionViewStyle cadMaterial = new CadSectionViewStyle();
		return new DefaultStateHandler(cadMaterial, type, localBitReader);
	}
	public override DwgObjectReader CreateRapidRtRenderSettingsReader(AcDbObjectType type, DimensionData localBitReader) {
		RapidRtRenderSettings rapidRtRenderSettingsEntity = new RapidRtRenderSettings();
		return new ObjectStateHandler(rapidRtRenderSettingsEntity, type, localBitReader);
	}
	public override DwgObjectReader CreatePersSubentManagerReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcDbPersSubentManager cadAcDbPersSubentManager = new CadAcDbPersSubentManager();
		return new AttributeListReader(cadAcDbPersSubentManager, type, localBitReader);
	}
	public override DwgObjectReader CreateAssocPersSubentManagerReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcDbAssocPersSubentManager cadAcDbAssocPersSubentManager = new CadAcDbAssocPersSubentManager();
		return new AttributeObjectReader(cadAcDbAssocPersSubentManager, type, localBitReader);
	}
	/// <summary>
	/// Evaluation graphs and detail view styles each have their own target and reader.
	/// </summary>
	public override DwgObjectReader CreateAcadEvaluationGraphReader(AcDbObjectType type, DimensionData localBitReader) {
		CadAcadEvaluationGraph cadAcadEvaluationGraph = new CadAcadEvaluationGraph();
		return new MTextContentNode(cadAcadEvaluationGraph, type, localBitReader);
	}
	public override DwgObjectReader CreateDetailViewStyleReader(AcDbObjectType type, DimensionData localBitReader) {
		DetailViewStyle cadDetailViewStyleObject = new DetailViewStyle();
		return new NamedObject2(cadDetailViewStyleObject, type, localBitReader);
	}
	/// <summary>
	/// Table styles, VBA projects and table content are the last factories. As everywhere else,
	/// each call returns a new reader over a new target.
	/// </summary>
	public override DwgObjectReader CreateTableStyleReader(AcDbObjectType type, DimensionData localBitReader) {
		CadTableStyle cadTableStyle = new CadTableStyle();
		return new TableStyleObject2(cadTableStyle, type, localBitReader);
	}
	public override DwgObjectReader CreateVbaProjectReader(AcDbObjectType type, DimensionData localBitReader) {
		CadVbaProject cadVbaProject = new CadVbaProject();
		return new NamedEntry3(cadVbaProject, type, localBitReader);
	}
	public override DwgObjectReader CreateTableContentReader(AcDbObjectType type, DimensionData localBitReader) {
		CadTableContent cadTableContent = new CadTableContent();
		return new ObjectEntryWriter(cadTableContent, type, localBitReader);
	}
}
