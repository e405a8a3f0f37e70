/*
 * Writes one CAD object to a StreamContainer as a sequence of group-code/value pairs. WriteEntity
 * first writes a header that every object gets: its type name, the value from GetLayerName under
 * code 5, extended data built from its viewport, and its soft owner. It then uses the object type
 * to choose a subclass marker string and writes it when one was chosen. Last, it casts the object
 * to a concrete class and passes it to a type-specific writer on this class. The two switches must
 * list the same types, because a type missing from either one reaches a default that throws
 * DxfImageException.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

internal sealed partial class CadDxfWriter : IFinalizable
{
	/// <summary>
	/// All output goes to the stream in call order, so each record is laid out as header groups,
	/// then the optional marker group, then the type-specific body. An unsupported type throws
	/// after the four header writes have already run, so the stream is left holding a partial
	/// record.
	/// </summary>
	private void WriteEntity(CadEntity8 entity, StreamContainer stream)
	{
		// output and stream are the same StreamContainer reference, so the first group written
		// through output and every later group written through stream form one ordered sequence.
		StreamContainer output = stream;
		// This key is looked up once and is used only as the group code for the type name written
		// next.
		string entityTypeCode = StringTable.GetString(1522932355);

		// The value is the ToString name of the object type enum member, so the text written here
		// is exactly that member name. The version and the 3, 1 arguments match every other
		// WriteGroupCode call in this method.
		WriteGroupCode(output, entityTypeCode, entity.GetObjectType().ToString(), CadConsts.CadAcadVersion.NONE, 3, 1);
		// 5.ToString() supplies the group code as text, because WriteGroupCode takes its code as a
		// string in the same form as the looked-up keys.
		WriteGroupCode(stream, 5.ToString(), entity.GetLayerName(), CadConsts.CadAcadVersion.NONE, 3, 1);
		// Extended data taken from the object's viewport is written with an empty string as the
		// second argument, and it comes before the owner reference.
		WriteExtendedData(entity.GetViewport(), string.Empty, stream);
		// The soft owner is the last of the common groups, so for every type it comes before the
		// subclass marker.
		WriteValue(stream, entity.GetSoftOwnerObject());
		// This stays empty only for the three types that the first switch accepts without a
		// marker. The check after the switch uses that emptiness to skip the marker group.
		string subclassMarker = string.Empty;
		// This switch maps each supported type to the lookup key of its marker. It also acts as
		// the gate for supported types: its default throws, so the body switch below only ever
		// sees types listed here.
		switch (entity.GetObjectType())
		{
			// The three dictionary variants share one marker key, but each one goes to a different
			// writer and a different cast below.
			case CadConsts.CadObjectTypeName.ACDBDICTIONARYWDFLT:
			case CadConsts.CadObjectTypeName.DICTIONARY:
			case CadConsts.CadObjectTypeName.ACMDATADICTIONARY:
				subclassMarker = StringTable.GetString(1522676276);
				break;
			case CadConsts.CadObjectTypeName.XRECORD:
				subclassMarker = StringTable.GetString(1522676096);
				break;
			// Detail view styles and section view styles look up the same marker key.
			case CadConsts.CadObjectTypeName.ACDBDETAILVIEWSTYLE:
				subclassMarker = StringTable.GetString(1522675204);
				break;
			case CadConsts.CadObjectTypeName.LAYOUT:
				subclassMarker = StringTable.GetString(1522676866);
				break;
			// Plot settings use the same marker key as LAYOUT, yet the body switch sends them to a
			// different writer.
			case CadConsts.CadObjectTypeName.PLOTSETTINGS:
				subclassMarker = StringTable.GetString(1522676866);
				break;
			case CadConsts.CadObjectTypeName.MATERIAL:
				subclassMarker = StringTable.GetString(1522687584);
				break;
			case CadConsts.CadObjectTypeName.MLEADERSTYLE:
				subclassMarker = StringTable.GetString(1522673690);
				break;
			case CadConsts.CadObjectTypeName.MLINESTYLE:
				subclassMarker = StringTable.GetString(1522672655);
				break;
			case CadConsts.CadObjectTypeName.SCALE:
				subclassMarker = StringTable.GetString(1522674427);
				break;
			// Same key as ACDBDETAILVIEWSTYLE. This marker is also passed on to the section view
			// style's writer.
			case CadConsts.CadObjectTypeName.ACDBSECTIONVIEWSTYLE:
				subclassMarker = StringTable.GetString(1522675204);
				break;
			case CadConsts.CadObjectTypeName.IMAGEDEF_REACTOR:
				subclassMarker = StringTable.GetString(1522675516);
				break;
			case CadConsts.CadObjectTypeName.TABLESTYLE:
				subclassMarker = StringTable.GetString(1522673620);
				break;
			case CadConsts.CadObjectTypeName.VISUALSTYLE:
				subclassMarker = StringTable.GetString(1522672909);
				break;
			case CadConsts.CadObjectTypeName.DICTIONARYVAR:
				subclassMarker = StringTable.GetString(1522675448);
				break;
			case CadConsts.CadObjectTypeName.CELLSTYLEMAP:
				subclassMarker = StringTable.GetString(1522676398);
				break;
			case CadConsts.CadObjectTypeName.RASTERVARIABLES:
				subclassMarker = StringTable.GetString(1522675658);
				break;
			case CadConsts.CadObjectTypeName.SORTENTSTABLE:
				subclassMarker = StringTable.GetString(1522675600);
				break;
			case CadConsts.CadObjectTypeName.ACAD_PROXY_OBJECT:
				subclassMarker = StringTable.GetString(1522676318);
				break;
			case CadConsts.CadObjectTypeName.ACMDATAENTRYBLOCK:
				subclassMarker = StringTable.GetString(1522687581);
				break;
			case CadConsts.CadObjectTypeName.ACAMGFILTERDAT:
				subclassMarker = StringTable.GetString(1522676654);
				break;
			// Layer index and spatial index share this marker key but are written by separate
			// writers.
			case CadConsts.CadObjectTypeName.LAYER_INDEX:
				subclassMarker = StringTable.GetString(1522674158);
				break;
			case CadConsts.CadObjectTypeName.IDBUFFER:
				subclassMarker = StringTable.GetString(1522675560);
				break;
			case CadConsts.CadObjectTypeName.IMAGEDEF:
				subclassMarker = StringTable.GetString(1522675525);
				break;
			case CadConsts.CadObjectTypeName.ACDBASSOCPERSSUBENTMANAGER:
				subclassMarker = StringTable.GetString(1522673495);
				break;
			case CadConsts.CadObjectTypeName.ACDBPERSSUBENTMANAGER:
				subclassMarker = StringTable.GetString(1522687566);
				break;
			case CadConsts.CadObjectTypeName.FIELDLIST:
				subclassMarker = StringTable.GetString(1522674019);
				break;
			case CadConsts.CadObjectTypeName.FIELD:
				subclassMarker = StringTable.GetString(1522672751);
				break;
			case CadConsts.CadObjectTypeName.GROUP:
				subclassMarker = StringTable.GetString(1522673937);
				break;
			case CadConsts.CadObjectTypeName.ACAD_EVALUATION_GRAPH:
				subclassMarker = StringTable.GetString(1522687522);
				break;
			case CadConsts.CadObjectTypeName.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION:
				subclassMarker = StringTable.GetString(1522676716);
				break;
			case CadConsts.CadObjectTypeName.DIMASSOC:
				subclassMarker = StringTable.GetString(1522673050);
				break;
			case CadConsts.CadObjectTypeName.BREAKDATA:
				subclassMarker = StringTable.GetString(1522676402);
				break;
			case CadConsts.CadObjectTypeName.ACDBASSOCNETWORK:
				subclassMarker = StringTable.GetString(1522687518);
				break;
			case CadConsts.CadObjectTypeName.DBCOLOR:
				subclassMarker = StringTable.GetString(1522675220);
				break;
			// Twenty types share a single marker key: the nineteen block grip, action and
			// parameter types plus the pyramid class. Each of them still has its own case and cast
			// in the body switch.
			case CadConsts.CadObjectTypeName.ACSH_PYRAMID_CLASS:
			case CadConsts.CadObjectTypeName.BLOCKVISIBILITYGRIP:
			case CadConsts.CadObjectTypeName.BLOCKFLIPGRIP:
			case CadConsts.CadObjectTypeName.BLOCKLINEARGRIP:
			case CadConsts.CadObjectTypeName.BLOCKXYGRIP:
			case CadConsts.CadObjectTypeName.BLOCKALIGNMENTGRIP:
			case CadConsts.CadObjectTypeName.BLOCKSTRETCHACTION:
			case CadConsts.CadObjectTypeName.BLOCKSCALEACTION:
			case CadConsts.CadObjectTypeName.BLOCKFLIPACTION:
			case CadConsts.CadObjectTypeName.BLOCKMOVEACTION:
			case CadConsts.CadObjectTypeName.BLOCKGRIPLOCATIONCOMPONENT:
			case CadConsts.CadObjectTypeName.BLOCKROTATIONGRIP:
			case CadConsts.CadObjectTypeName.BLOCKPOINTPARAMETER:
			case CadConsts.CadObjectTypeName.BLOCKVISIBILITYPARAMETER:
			case CadConsts.CadObjectTypeName.BLOCKBASEPOINTPARAMETER:
			case CadConsts.CadObjectTypeName.BLOCKALIGNMENTPARAMETER:
			case CadConsts.CadObjectTypeName.BLOCKROTATIONPARAMETER:
			case CadConsts.CadObjectTypeName.BLOCKROTATEACTION:
			case CadConsts.CadObjectTypeName.BLOCKLINEARPARAMETER:
			case CadConsts.CadObjectTypeName.BLOCKFLIPPARAMETER:
				subclassMarker = StringTable.GetString(1522687732);
				break;
			case CadConsts.CadObjectTypeName.ACDB_BLOCKREPRESENTATION_DATA:
				subclassMarker = StringTable.GetString(1522676482);
				break;
			// Layer filter and spatial filter share this marker key.
			case CadConsts.CadObjectTypeName.LAYER_FILTER:
				subclassMarker = StringTable.GetString(1522687713);
				break;
			case CadConsts.CadObjectTypeName.LIGHTLIST:
				subclassMarker = StringTable.GetString(1522687696);
				break;
			case CadConsts.CadObjectTypeName.SPATIAL_INDEX:
				subclassMarker = StringTable.GetString(1522674158);
				break;
			// The three object context data classes share one marker and are written by three
			// separate writers.
			case CadConsts.CadObjectTypeName.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS:
			case CadConsts.CadObjectTypeName.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS:
			case CadConsts.CadObjectTypeName.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS:
				subclassMarker = StringTable.GetString(1522673523);
				break;
			// The four underlay definition kinds share a marker. Below, they also share one writer
			// that takes all of them as UnderlayDefinition.
			case CadConsts.CadObjectTypeName.DGNDEFINITION:
			case CadConsts.CadObjectTypeName.DWFDEFINITION:
			case CadConsts.CadObjectTypeName.PDFDEFINITION:
			case CadConsts.CadObjectTypeName.UNDERLAYDEFINITION:
				subclassMarker = StringTable.GetString(1522673603);
				break;
			case CadConsts.CadObjectTypeName.WIPEOUTVARIABLES:
				subclassMarker = StringTable.GetString(1522675289);
				break;
			case CadConsts.CadObjectTypeName.VBA_PROJECT:
				subclassMarker = StringTable.GetString(1522672933);
				break;
			case CadConsts.CadObjectTypeName.SUNSTUDY:
				subclassMarker = StringTable.GetString(1522673659);
				break;
			case CadConsts.CadObjectTypeName.SECTIONMANAGER:
				subclassMarker = StringTable.GetString(1522673454);
				break;
			case CadConsts.CadObjectTypeName.SECTIONSETTINGS:
				subclassMarker = StringTable.GetString(1522673409);
				break;
			case CadConsts.CadObjectTypeName.GEODATA:
				subclassMarker = StringTable.GetString(1522674003);
				break;
			// Same marker key as LAYER_FILTER.
			case CadConsts.CadObjectTypeName.SPATIAL_FILTER:
				subclassMarker = StringTable.GetString(1522687713);
				break;
			case CadConsts.CadObjectTypeName.DATATABLE:
				subclassMarker = StringTable.GetString(1522673076);
				break;
			case CadConsts.CadObjectTypeName.SUN:
				subclassMarker = StringTable.GetString(1522673012);
				break;
			case CadConsts.CadObjectTypeName.TABLEGEOMETRY:
				subclassMarker = StringTable.GetString(1522687692);
				break;
			case CadConsts.CadObjectTypeName.ACSH_HISTORY_CLASS:
				subclassMarker = StringTable.GetString(1522687652);
				break;
			case CadConsts.CadObjectTypeName.ACDBNAVISWORKSMODELDEF:
				subclassMarker = StringTable.GetString(1522676683);
				break;
			case CadConsts.CadObjectTypeName.RAPIDRTRENDERENVIRONMENT:
				subclassMarker = StringTable.GetString(1522673462);
				break;
			// Mental ray and rapid RT render settings look up the same marker key.
			case CadConsts.CadObjectTypeName.MENTALRAYRENDERSETTINGS:
				subclassMarker = StringTable.GetString(1522687632);
				break;
			case CadConsts.CadObjectTypeName.RENDERENVIRONMENT:
				subclassMarker = StringTable.GetString(1522687627);
				break;
			case CadConsts.CadObjectTypeName.RENDERGLOBAL:
				subclassMarker = StringTable.GetString(1522686319);
				break;
			case CadConsts.CadObjectTypeName.RAPIDRTRENDERSETTINGS:
				subclassMarker = StringTable.GetString(1522687632);
				break;
			case CadConsts.CadObjectTypeName.SKYLIGHT_BACKGROUND:
				subclassMarker = StringTable.GetString(1522686276);
				break;
			// These three types are accepted but get no marker. subclassMarker stays empty, so no
			// marker group is written for them. ACDBPLACEHOLDER also gets no body.
			case CadConsts.CadObjectTypeName.ACDBPLACEHOLDER:
			case CadConsts.CadObjectTypeName.OBJECT_PTR:
			case CadConsts.CadObjectTypeName.TABLECONTENT:
				break;
			default:
				// The message is the looked-up prefix followed by the enum name of the rejected
				// type. The common header groups are already on the stream when this throws.
				throw new DxfImageException(StringTable.GetString(1522686268) + entity.GetObjectType().ToString());
		}

		// An empty marker means the type took no marker in the switch above, so the marker group
		// is skipped.
		if (!string.IsNullOrEmpty(subclassMarker))
		{
			// The marker has its own looked-up group code and is written before any type-specific
			// group, which keeps it directly after the common header.
			WriteGroupCode(stream, StringTable.GetString(1522881431), subclassMarker, CadConsts.CadAcadVersion.NONE, 3, 1);
		}
		// Dispatches the body. Every cast below converts entity to a concrete class, and a runtime
		// object of another class throws InvalidCastException after the header and marker are
		// already written.
		switch (entity.GetObjectType())
		{
			case CadConsts.CadObjectTypeName.DICTIONARY:
				WriteInsertEntity((DictionaryObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDBDICTIONARYWDFLT:
				WriteArc((TextEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACMDATADICTIONARY:
				WriteCircle((DataDictionaryObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.XRECORD:
				WriteDocumentHeader((XRecordEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDBDETAILVIEWSTYLE:
				WriteTableStyleHeader((EntityAttributeTable) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.LAYOUT:
				// WriteDimension is overloaded, and C# picks the overload at compile time from the
				// static type of the cast. So LAYOUT, BLOCKALIGNMENTPARAMETER and GEODATA each
				// reach a different method with that name. The same holds for the other writer
				// names that repeat in this switch.
				WriteDimension((Layout) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.MATERIAL:
				WriteLayerTable((CadMaterialObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.MLEADERSTYLE:
				// MLEADERSTYLE, SCALE, ACDBSECTIONVIEWSTYLE and CELLSTYLEMAP are the cases that
				// also pass subclassMarker on, so the marker chosen above reaches their writers.
				// This three-argument call binds to a different overload than the two-argument
				// WriteDictionaryEntry call further down.
				WriteDictionaryEntry((MLeaderStyleEntity) entity, subclassMarker, stream);
				break;
			case CadConsts.CadObjectTypeName.SCALE:
				// SCALE passes entity as CadEntity8 without a cast, together with the marker. The
				// proxy object, ACAMGFILTERDAT, LAYER_INDEX, IDBUFFER and IMAGEDEF cases also pass
				// it uncast, so these cases cannot fail on a cast.
				WriteBlockRecord(entity, subclassMarker, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDBSECTIONVIEWSTYLE:
				WriteTableEntryObject((CadSectionViewStyle) entity, subclassMarker, stream);
				break;
			case CadConsts.CadObjectTypeName.VISUALSTYLE:
				WriteExtensionDictionary((CadVisualStyle) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.CELLSTYLEMAP:
				WriteTableStyles((CadCellStyleMap) entity, subclassMarker, stream);
				break;
			case CadConsts.CadObjectTypeName.DICTIONARYVAR:
				WriteAttributeDefinition((DictionaryVariableEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.RASTERVARIABLES:
				WriteViewportData((RasterVariablesRecord) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.SORTENTSTABLE:
				WriteMultilineStyleData((CadSortEntitiesTable) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACAD_PROXY_OBJECT:
				WriteDimensionData(entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACMDATAENTRYBLOCK:
				// This type has no separate writer. Its whole body is one more group that uses the
				// same looked-up code key as the marker group, with another looked-up value. The
				// stream therefore gets two consecutive groups under that code: the marker, then
				// this value.
				WriteGroupCode(stream, StringTable.GetString(1522881431), StringTable.GetString(1522686229), CadConsts.CadAcadVersion.NONE, 3, 1);
				break;
			case CadConsts.CadObjectTypeName.ACAMGFILTERDAT:
				WriteExtendedDataMap(entity, stream);
				break;
			case CadConsts.CadObjectTypeName.LAYER_INDEX:
				WriteVertexList(entity, stream);
				break;
			case CadConsts.CadObjectTypeName.IDBUFFER:
				WriteReactorData(entity, stream);
				break;
			case CadConsts.CadObjectTypeName.IMAGEDEF:
				WriteEntityCommonData(entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDBASSOCPERSSUBENTMANAGER:
				WriteTypedObjectData((CadAssocPersSubentManager) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDBPERSSUBENTMANAGER:
				WriteHandleList((PersistentSubentityManager) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.FIELDLIST:
				WriteMlineData((CadFieldListEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACAD_EVALUATION_GRAPH:
				WriteDictionaryEntries((EvaluationGraphObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION:
				WriteGroupObject((CadDynamicBlockPurgeEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.DIMASSOC:
				WriteLayoutObject((CadDimAssociation) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.GROUP:
				WriteTextEntity((GroupEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BREAKDATA:
				WriteDimensionStyle((CadBreakData) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDBASSOCNETWORK:
				WriteLinetypeTableRecord((AssocNetworkEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.DBCOLOR:
				WriteBlockHeader((DbColorObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKVISIBILITYPARAMETER:
				WriteViewportTableRecord((CadBlockVisibility) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKXYGRIP:
				WriteSpline((ArrowElement) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKPOINTPARAMETER:
				WriteStyleTableRecord((BlockPointParameter) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKVISIBILITYGRIP:
				WriteXline((CadBlockVisibilityGripObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKALIGNMENTGRIP:
				WriteSolid((CadBlockAlignmentGrip) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKFLIPGRIP:
				WriteRay((CadFlipGripRecord) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKFLIPACTION:
				WriteViewport((BlockFlipState) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKBASEPOINTPARAMETER:
				WriteMultiline((CadBlockBasePoint) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKLINEARGRIP:
				WriteFace((BlockLinearGrip) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKFLIPPARAMETER:
				WriteMText((BlockFlipParameters) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKSTRETCHACTION:
				WriteMLeader((BlockStretchActionEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKSCALEACTION:
				WriteXrecord((BlockScaleActionObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKMOVEACTION:
				WriteExtendedEntity((BlockMoveActionEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKALIGNMENTPARAMETER:
				WriteDimension((CadBlockAlignmentObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKGRIPLOCATIONCOMPONENT:
				WriteDimensionStyle((BlockGripLocationEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKLINEARPARAMETER:
				WriteBlockRecordWithEntities((BlockParameterObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDB_BLOCKREPRESENTATION_DATA:
				WriteDictionaryEntry((CadBlockRepresentationData) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.IMAGEDEF_REACTOR:
				WriteReferenceEntity((ImageDefReactor) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.LAYER_FILTER:
				WriteGroupEntity((CadGroupEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.PLOTSETTINGS:
				WriteEntityBody((CadEntity9) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.LIGHTLIST:
				// LIGHTLIST, SUNSTUDY and MLINESTYLE all call a method named WriteHatch, and each
				// cast picks a different overload.
				WriteHatch((LightListEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.OBJECT_PTR:
				// Object pointers write only extended data from the header. Because no marker was
				// chosen for this type, this group directly follows the owner reference.
				WriteExtendedData(stream, entity.GetHeader());
				break;
			case CadConsts.CadObjectTypeName.SPATIAL_INDEX:
				WriteTextStyle((CadDoubleEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.FIELD:
				WriteInsert((CadEntity3) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS:
				WriteTextStyleTable((AlDimObjectContext) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS:
				WriteDimStyleTable((MTextContextDataAttributes) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS:
				WritePolyline((MLeaderContextDataObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.DGNDEFINITION:
			case CadConsts.CadObjectTypeName.DWFDEFINITION:
			case CadConsts.CadObjectTypeName.PDFDEFINITION:
			case CadConsts.CadObjectTypeName.UNDERLAYDEFINITION:
				// One writer covers all four underlay definition types through their common
				// UnderlayDefinition type. Each of the four runtime objects must convert to that
				// class.
				WriteLine((UnderlayDefinition) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.WIPEOUTVARIABLES:
				WriteLayout((WipeoutVariables) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.VBA_PROJECT:
				WriteImageDefinition((CadVbaProject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.SUNSTUDY:
				WriteHatch((CadSunStudy) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.SECTIONMANAGER:
				WriteProxyEntity((CadSectionManager) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.SECTIONSETTINGS:
				WriteLeader((SectionSettingsObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.GEODATA:
				WriteDimension((GeoDataEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.SPATIAL_FILTER:
				WriteSpline((CadSpatialFilter) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.MLINESTYLE:
				WriteHatch((CadMlineStyle) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.TABLESTYLE:
				WriteLwPolyline((CadTableStyle) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.DATATABLE:
				WriteMultiLeaderStyle((CadTable) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.SUN:
				WriteTextStyleEntry((CadSunObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.TABLECONTENT:
				// TABLECONTENT and ACDBNAVISWORKSMODELDEF both call WriteViewportTable, but with
				// different cast types. TABLECONTENT writes this body without a marker group
				// before it.
				WriteViewportTable((CadTableContent) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.TABLEGEOMETRY:
				WriteDimStyleTable((GeometryList) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACSH_HISTORY_CLASS:
				WriteAppIdTable((CadHistoryClassObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKROTATIONPARAMETER:
				WriteLayerTable((CadInsertEntity) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKROTATIONGRIP:
				WriteViewTable((BlockRotationGrip) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.BLOCKROTATEACTION:
				WriteLinetypeTable((BlockRotateActionObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACDBNAVISWORKSMODELDEF:
				WriteViewportTable((CadNavisworksModelDef) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.RAPIDRTRENDERENVIRONMENT:
				WriteUcsTable((CadRenderEnvironmentObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.MENTALRAYRENDERSETTINGS:
				WriteDimensionStyles((CadEntityDefaults2) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.RENDERENVIRONMENT:
				WriteTextStyleTable((CadRenderEnvironment) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.RENDERGLOBAL:
				WriteLineTypeTable((CadRenderSettings2) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.RAPIDRTRENDERSETTINGS:
				WriteHeaderVariables((CadRenderSettingsObject) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.SKYLIGHT_BACKGROUND:
				WriteSymbolTable((VisitableEntryList) entity, stream);
				break;
			case CadConsts.CadObjectTypeName.ACSH_PYRAMID_CLASS:
				WriteBlockTable((PyramidClassObject) entity, stream);
				break;
			// A placeholder ends right after the common header, with no marker group and no body.
			case CadConsts.CadObjectTypeName.ACDBPLACEHOLDER:
				return;
			// This default is reached only by a type that the first switch lists but this one does
			// not. Adding a type therefore means adding it to both switches.
			default:
				throw new DxfImageException(StringTable.GetString(1522686268) + entity.GetObjectType().ToString());
		}
	}
}
