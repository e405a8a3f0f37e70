/*
 * Serializes one non-graphical object from the drawing into the stream container b as a series of
 * key/value fields. WriteObject writes a common header (type name, handle under key "5",
 * application code table, optional soft owner). A first switch on the object's type picks a
 * subclass marker. A second switch casts the object to its concrete class and hands it to a
 * type-specific writer. Most of the writers after WriteObject emit a fixed sequence of
 * WriteOptional calls, sometimes split by a marker field, and end with WriteXdata.
 */
using System;
internal sealed partial class DocumentWriter : IRunnable
{
    /// <summary>
    /// Header fields go out in a fixed order before any type-specific data: type name, handle, code
    /// table, owner reference, then the optional marker. Every path that does not throw therefore
    /// starts with these fields in this order.
    /// </summary>
    private void WriteObject(EntityWithChildren a, SelneNo.StreamContainer b)
    {
        ObjectType objectType = default(ObjectType);
        // Key for the first header field; its value on the next lines is the enum name of the
        // object's type.
        string s = StringDecoder.DecodeString(312690894);
        objectType = a.GetStyleRef();
        string t = objectType.ToString();
        // The value written is ObjectType.ToString(), so renaming an enum member changes the text
        // that lands in the output.
        WriteField(b, s, t, AutoCadVersion.NONE, 3, 1);
        SelneNo.StreamContainer container = b;
        // The handle is written under the key "5", built from the integer 5 rather than taken from
        // a table.
        int num = 5;
        string text = num.ToString();
        string objectHandle = a.ObjectHandle;
        WriteField(container, text, objectHandle, AutoCadVersion.NONE, 3, 1);
        // The application code table is written with an empty string as its second argument,
        // before the owner reference.
        WriteCodeTable(a.ApplicationCodesContainer, string.Empty, b);
        // The soft owner record follows the code table and comes before any marker, so all types
        // share this prefix.
        WriteOptional(b, a.GetSoftOwnerRecord());
        // text2 stays empty only for ACDBPLACEHOLDER, OBJECT_PTR and TABLECONTENT. For those three
        // types no marker field is written at the check further down.
        string text2 = string.Empty;
        objectType = a.GetStyleRef();
        // The first switch only chooses the marker text. Several unrelated types pass the same id
        // to DecodeString, so they end up with the same marker.
        switch (objectType)
        {
            // The three dictionary flavours fall through to one shared marker. They are still
            // split apart in the second switch.
            case ObjectType.ACDBDICTIONARYWDFLT:
            case ObjectType.DICTIONARY:
            case ObjectType.ACMDATADICTIONARY:
                text2 = StringDecoder.DecodeString(312962438);
                break;
            case ObjectType.XRECORD:
                text2 = StringDecoder.DecodeString(312961074);
                break;
            case ObjectType.ACDBDETAILVIEWSTYLE:
                text2 = StringDecoder.DecodeString(312963510);
                break;
            // LAYOUT and PLOTSETTINGS pass the same id here, so both get the same marker. They are
            // then written by different writers below.
            case ObjectType.LAYOUT:
                text2 = StringDecoder.DecodeString(312960816);
                break;
            case ObjectType.PLOTSETTINGS:
                text2 = StringDecoder.DecodeString(312960816);
                break;
            case ObjectType.MATERIAL:
                text2 = StringDecoder.DecodeString(312934866);
                break;
            case ObjectType.MLEADERSTYLE:
                text2 = StringDecoder.DecodeString(312964024);
                break;
            case ObjectType.MLINESTYLE:
                text2 = StringDecoder.DecodeString(312964943);
                break;
            case ObjectType.SCALE:
                text2 = StringDecoder.DecodeString(312964443);
                break;
            // Passes the same id as ACDBDETAILVIEWSTYLE above, so detail and section view styles
            // share one marker.
            case ObjectType.ACDBSECTIONVIEWSTYLE:
                text2 = StringDecoder.DecodeString(312963510);
                break;
            case ObjectType.IMAGEDEF_REACTOR:
                text2 = StringDecoder.DecodeString(312962718);
                break;
            case ObjectType.TABLESTYLE:
                text2 = StringDecoder.DecodeString(312964710);
                break;
            case ObjectType.VISUALSTYLE:
                text2 = StringDecoder.DecodeString(312964273);
                break;
            case ObjectType.DICTIONARYVAR:
                text2 = StringDecoder.DecodeString(312963418);
                break;
            case ObjectType.CELLSTYLEMAP:
                text2 = StringDecoder.DecodeString(312962348);
                break;
            case ObjectType.RASTERVARIABLES:
                text2 = StringDecoder.DecodeString(312962568);
                break;
            case ObjectType.SORTENTSTABLE:
                text2 = StringDecoder.DecodeString(312962594);
                break;
            case ObjectType.ACAD_PROXY_OBJECT:
                text2 = StringDecoder.DecodeString(312962556);
                break;
            case ObjectType.ACMDATAENTRYBLOCK:
                text2 = StringDecoder.DecodeString(312934881);
                break;
            case ObjectType.ACAMGFILTERDAT:
                text2 = StringDecoder.DecodeString(312961580);
                break;
            case ObjectType.LAYER_INDEX:
                text2 = StringDecoder.DecodeString(312963180);
                break;
            case ObjectType.IDBUFFER:
                text2 = StringDecoder.DecodeString(312962794);
                break;
            case ObjectType.IMAGEDEF:
                text2 = StringDecoder.DecodeString(312962809);
                break;
            case ObjectType.ACDBASSOCPERSSUBENTMANAGER:
                text2 = StringDecoder.DecodeString(312964839);
                break;
            case ObjectType.ACDBPERSSUBENTMANAGER:
                text2 = StringDecoder.DecodeString(312934796);
                break;
            case ObjectType.FIELDLIST:
                text2 = StringDecoder.DecodeString(312963283);
                break;
            case ObjectType.FIELD:
                text2 = StringDecoder.DecodeString(312965103);
                break;
            case ObjectType.GROUP:
                text2 = StringDecoder.DecodeString(312963237);
                break;
            case ObjectType.ACAD_EVALUATION_GRAPH:
                text2 = StringDecoder.DecodeString(312934800);
                break;
            case ObjectType.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION:
                text2 = StringDecoder.DecodeString(312961646);
                break;
            case ObjectType.DIMASSOC:
                text2 = StringDecoder.DecodeString(312964152);
                break;
            case ObjectType.BREAKDATA:
                text2 = StringDecoder.DecodeString(312962304);
                break;
            case ObjectType.ACDBASSOCNETWORK:
                text2 = StringDecoder.DecodeString(312934844);
                break;
            case ObjectType.DBCOLOR:
                text2 = StringDecoder.DecodeString(312963494);
                break;
            // All twenty block grip, action and parameter types, plus ACSH_PYRAMID_CLASS, share
            // one marker. Each of them still has its own writer in the second switch.
            case ObjectType.ACSH_PYRAMID_CLASS:
            case ObjectType.BLOCKVISIBILITYGRIP:
            case ObjectType.BLOCKFLIPGRIP:
            case ObjectType.BLOCKLINEARGRIP:
            case ObjectType.BLOCKXYGRIP:
            case ObjectType.BLOCKALIGNMENTGRIP:
            case ObjectType.BLOCKSTRETCHACTION:
            case ObjectType.BLOCKSCALEACTION:
            case ObjectType.BLOCKFLIPACTION:
            case ObjectType.BLOCKMOVEACTION:
            case ObjectType.BLOCKGRIPLOCATIONCOMPONENT:
            case ObjectType.BLOCKROTATIONGRIP:
            case ObjectType.BLOCKPOINTPARAMETER:
            case ObjectType.BLOCKVISIBILITYPARAMETER:
            case ObjectType.BLOCKBASEPOINTPARAMETER:
            case ObjectType.BLOCKALIGNMENTPARAMETER:
            case ObjectType.BLOCKROTATIONPARAMETER:
            case ObjectType.BLOCKROTATEACTION:
            case ObjectType.BLOCKLINEARPARAMETER:
            case ObjectType.BLOCKFLIPPARAMETER:
                text2 = StringDecoder.DecodeString(312934726);
                break;
            case ObjectType.ACDB_BLOCKREPRESENTATION_DATA:
                text2 = StringDecoder.DecodeString(312961712);
                break;
            case ObjectType.LAYER_FILTER:
                text2 = StringDecoder.DecodeString(312934741);
                break;
            case ObjectType.LIGHTLIST:
                text2 = StringDecoder.DecodeString(312934754);
                break;
            // Passes the same id as LAYER_INDEX, so both index types share a marker.
            case ObjectType.SPATIAL_INDEX:
                text2 = StringDecoder.DecodeString(312963180);
                break;
            case ObjectType.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS:
            case ObjectType.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS:
            case ObjectType.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS:
                text2 = StringDecoder.DecodeString(312964803);
                break;
            case ObjectType.DGNDEFINITION:
            case ObjectType.DWFDEFINITION:
            case ObjectType.PDFDEFINITION:
            case ObjectType.UNDERLAYDEFINITION:
                text2 = StringDecoder.DecodeString(312964723);
                break;
            case ObjectType.WIPEOUTVARIABLES:
                text2 = StringDecoder.DecodeString(312963581);
                break;
            case ObjectType.VBA_PROJECT:
                text2 = StringDecoder.DecodeString(312964249);
                break;
            case ObjectType.SUNSTUDY:
                text2 = StringDecoder.DecodeString(312964699);
                break;
            case ObjectType.SECTIONMANAGER:
                text2 = StringDecoder.DecodeString(312964780);
                break;
            case ObjectType.SECTIONSETTINGS:
                text2 = StringDecoder.DecodeString(312964789);
                break;
            case ObjectType.GEODATA:
                text2 = StringDecoder.DecodeString(312963299);
                break;
            // Passes the same id as LAYER_FILTER, so both filter types share a marker.
            case ObjectType.SPATIAL_FILTER:
                text2 = StringDecoder.DecodeString(312934741);
                break;
            case ObjectType.DATATABLE:
                text2 = StringDecoder.DecodeString(312964102);
                break;
            case ObjectType.SUN:
                text2 = StringDecoder.DecodeString(312964294);
                break;
            case ObjectType.TABLEGEOMETRY:
                text2 = StringDecoder.DecodeString(312934670);
                break;
            case ObjectType.ACSH_HISTORY_CLASS:
                text2 = StringDecoder.DecodeString(312934678);
                break;
            case ObjectType.ACDBNAVISWORKSMODELDEF:
                text2 = StringDecoder.DecodeString(312961547);
                break;
            case ObjectType.RAPIDRTRENDERENVIRONMENT:
                text2 = StringDecoder.DecodeString(312964740);
                break;
            case ObjectType.MENTALRAYRENDERSETTINGS:
                text2 = StringDecoder.DecodeString(312934690);
                break;
            case ObjectType.RENDERENVIRONMENT:
                text2 = StringDecoder.DecodeString(312934603);
                break;
            case ObjectType.RENDERGLOBAL:
                text2 = StringDecoder.DecodeString(312934639);
                break;
            // Passes the same id as MENTALRAYRENDERSETTINGS, so the two render-settings types
            // share a marker.
            case ObjectType.RAPIDRTRENDERSETTINGS:
                text2 = StringDecoder.DecodeString(312934690);
                break;
            case ObjectType.SKYLIGHT_BACKGROUND:
                text2 = StringDecoder.DecodeString(312934646);
                break;
            // These three types break with text2 still empty. They are accepted, but get no marker
            // field.
            case ObjectType.ACDBPLACEHOLDER:
            case ObjectType.OBJECT_PTR:
            case ObjectType.TABLECONTENT:
                break;
            // These types are named explicitly, but they fall through to default and are rejected
            // just like any unlisted type.
            case ObjectType.SECTION:
            case ObjectType.TABLEFORMAT:
            case ObjectType.CONTENTFORMAT:
            case ObjectType.MARGIN:
            case ObjectType.GRIDFORMAT:
            case ObjectType.CELLMARGIN:
            case ObjectType.CELLSTYLE:
            default:
                // The exception message is a decoded prefix followed by the type name. The header
                // fields written above are already in b when this throws.
                throw new DecodeException(StringDecoder.DecodeString(312934558) + a.GetStyleRef().ToString());
        }
        // Guards the marker write, so the three types that left text2 empty skip straight to the
        // second switch.
        if (!string.IsNullOrEmpty(text2))
        {
            // The marker is written under a shared key; the same key is used for every marker
            // field emitted in this file.
            WriteField(b, StringDecoder.DecodeString(312479576), text2, AutoCadVersion.NONE, 3, 1);
        }
        // The second switch does the per-type body. Every type that passes the first switch needs
        // a case here, or it throws below after its marker is already written.
        objectType = a.GetStyleRef();
        switch (objectType)
        {
            case ObjectType.DICTIONARY:
                // The cast goes through object, so the compiler does not check it. If the runtime
                // class of a does not match the type tag, the cast throws InvalidCastException.
                WriteContainer((DictionaryObject)(object)a, b);
                break;
            case ObjectType.ACDBDICTIONARYWDFLT:
                WriteView((StringDictionaryEntry)(object)a, b);
                break;
            case ObjectType.ACMDATADICTIONARY:
                WriteScaleInfo((AcmDictionaryBinder)(object)a, b);
                break;
            case ObjectType.XRECORD:
                WriteCellRecord((ExtendedRecord)(object)a, b);
                break;
            case ObjectType.ACDBDETAILVIEWSTYLE:
                WriteHeaderFields((DetailViewStyleSubscriber)(object)a, b);
                break;
            case ObjectType.LAYOUT:
                WriteRecordData((DwgLayoutRecord)(object)a, b);
                break;
            case ObjectType.MATERIAL:
                WriteSheetProperties((MaterialCatalog)(object)a, b);
                break;
            case ObjectType.MLEADERSTYLE:
                // MLEADERSTYLE, SCALE, ACDBSECTIONVIEWSTYLE and CELLSTYLEMAP also receive the
                // marker text chosen above.
                WriteSettingsEntries((MultileaderStyleSettings)(object)a, text2, b);
                break;
            case ObjectType.SCALE:
                // SCALE is the only case that passes the marker text with a uncast, relying on the
                // overload that accepts the base type.
                WriteStyleSettings(a, text2, b);
                break;
            case ObjectType.ACDBSECTIONVIEWSTYLE:
                WriteNamedValues((StyleRecord)(object)a, text2, b);
                break;
            case ObjectType.VISUALSTYLE:
                WriteIndexedValues((ViewRoot)(object)a, b);
                break;
            case ObjectType.CELLSTYLEMAP:
                WriteTables((CellStyleMapObject)(object)a, text2, b);
                break;
            case ObjectType.DICTIONARYVAR:
                WriteArray((ValueBinding)(object)a, b);
                break;
            case ObjectType.RASTERVARIABLES:
                WriteSizeMetrics((ConfigurationSet)(object)a, b);
                break;
            case ObjectType.SORTENTSTABLE:
                WritePointPairRecord((NamedComponent)(object)a, b);
                break;
            case ObjectType.ACAD_PROXY_OBJECT:
                // Proxy objects go to WriteFullEntity with the uncast object.
                WriteFullEntity(a, b);
                break;
            case ObjectType.ACMDATAENTRYBLOCK:
                // ACMDATAENTRYBLOCK has no writer of its own. It writes a second field under the
                // marker key, so its output holds two consecutive marker fields.
                WriteField(b, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312934569), AutoCadVersion.NONE, 3, 1);
                break;
            case ObjectType.ACAMGFILTERDAT:
                WritePropertyDictionary(a, b);
                break;
            case ObjectType.LAYER_INDEX:
                WriteStyleEntries(a, b);
                break;
            case ObjectType.IDBUFFER:
                WriteDictionaryEntries(a, b);
                break;
            case ObjectType.IMAGEDEF:
                WriteCommonProperties(a, b);
                break;
            case ObjectType.ACDBASSOCPERSSUBENTMANAGER:
                WriteExtendedList((AssociationManagerHost)(object)a, b);
                break;
            case ObjectType.ACDBPERSSUBENTMANAGER:
                WriteHandleList((SubentityManagerData)(object)a, b);
                break;
            case ObjectType.FIELDLIST:
                WriteCountedList((FieldListNode)(object)a, b);
                break;
            case ObjectType.ACAD_EVALUATION_GRAPH:
                WriteTaggedRecord((DefaultEntity)(object)a, b);
                break;
            case ObjectType.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION:
                WriteSimpleRecord((ValueRecord)(object)a, b);
                break;
            case ObjectType.DIMASSOC:
                WriteObjectRecord((DimensionSettings)(object)a, b);
                break;
            case ObjectType.GROUP:
                WriteText((MetadataGroup)(object)a, b);
                break;
            case ObjectType.BREAKDATA:
                WriteCollection((PathSection)(object)a, b);
                break;
            case ObjectType.ACDBASSOCNETWORK:
                WriteListItems((AssociationNetwork)(object)a, b);
                break;
            case ObjectType.DBCOLOR:
                WriteMeta((DbColorSet)(object)a, b);
                break;
            case ObjectType.BLOCKVISIBILITYPARAMETER:
                WriteExtension((BlockVisibilityFilter)(object)a, b);
                break;
            case ObjectType.BLOCKXYGRIP:
                // WriteFooter is overloaded by parameter type. BLOCKROTATIONGRIP further down
                // calls the RotationGripTool overload.
                WriteFooter((BlockGripNode)(object)a, b);
                break;
            case ObjectType.BLOCKPOINTPARAMETER:
                WriteGroup((BlockPointParameterList)(object)a, b);
                break;
            case ObjectType.BLOCKVISIBILITYGRIP:
                WriteHeader((BlockVisibilityGrip)(object)a, b);
                break;
            case ObjectType.BLOCKALIGNMENTGRIP:
                WriteMask((BlockAlignmentGripObject)(object)a, b);
                break;
            case ObjectType.BLOCKFLIPGRIP:
                WriteBorder((GripNode)(object)a, b);
                break;
            case ObjectType.BLOCKFLIPACTION:
                WriteStyle((BlockFlipActionObject)(object)a, b);
                break;
            case ObjectType.BLOCKBASEPOINTPARAMETER:
                WriteTable((PointParameterBlock)(object)a, b);
                break;
            case ObjectType.BLOCKLINEARGRIP:
                WriteFill((BlockLinearGripper)(object)a, b);
                break;
            case ObjectType.BLOCKFLIPPARAMETER:
                WriteDocument((CadDrawingSettings2)(object)a, b);
                break;
            case ObjectType.BLOCKSTRETCHACTION:
                WriteDimensionOverrides((ActionPanel)(object)a, b);
                break;
            case ObjectType.BLOCKSCALEACTION:
                WriteEndOfRecord((ShapeActionNode)(object)a, b);
                break;
            case ObjectType.BLOCKMOVEACTION:
                WriteSplineEntity((BlockMoveAction)(object)a, b);
                break;
            case ObjectType.BLOCKALIGNMENTPARAMETER:
                WriteXrecord((BlockAlignmentObject)(object)a, b);
                break;
            case ObjectType.BLOCKGRIPLOCATIONCOMPONENT:
                WriteFrame((BlockGripLocationHandler)(object)a, b);
                break;
            case ObjectType.BLOCKLINEARPARAMETER:
                // WriteSummary is overloaded too. BLOCKROTATIONPARAMETER uses the
                // ItemCollectionHolder overload, and overload resolution uses the cast type.
                WriteSummary((BlockLinearParametersRecord)(object)a, b);
                break;
            case ObjectType.ACDB_BLOCKREPRESENTATION_DATA:
                WriteResource((BlockRepresentationRegistration)(object)a, b);
                break;
            case ObjectType.IMAGEDEF_REACTOR:
                WriteScale((DocumentSettings2)(object)a, b);
                break;
            case ObjectType.LAYER_FILTER:
                WriteStrings((LayerFilter)(object)a, b);
                break;
            case ObjectType.PLOTSETTINGS:
                WriteLayer((ShapeSettings3)(object)a, b);
                break;
            case ObjectType.LIGHTLIST:
                // LIGHTLIST shares the WriteRecordData name with LAYOUT, but the LightListView
                // cast picks a different overload.
                WriteRecordData((LightListView)(object)a, b);
                break;
            case ObjectType.OBJECT_PTR:
                // OBJECT_PTR writes only its extended data after the header, and has no marker
                // before it.
                WriteXdata(b, a.XdataContainer);
                break;
            case ObjectType.SPATIAL_INDEX:
                WriteSectionInfo((SpatialIndexObject)(object)a, b);
                break;
            case ObjectType.FIELD:
                WriteDimensionEntity((ViewHost)(object)a, b);
                break;
            case ObjectType.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS:
                WriteTableHeader((ObjectContextDataDefinition)(object)a, b);
                break;
            case ObjectType.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS:
                WriteEntityHeader((MTextContextDataObject)(object)a, b);
                break;
            case ObjectType.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS:
                WriteBlockEntity((MLeaderContextObject)(object)a, b);
                break;
            case ObjectType.DGNDEFINITION:
            case ObjectType.DWFDEFINITION:
            case ObjectType.PDFDEFINITION:
            case ObjectType.UNDERLAYDEFINITION:
                // All four underlay definition kinds are cast to the same class and use one
                // writer. They differ only in the type name written in the header.
                WriteViewRecord((UnderlayConfig)(object)a, b);
                break;
            case ObjectType.WIPEOUTVARIABLES:
                WriteAppIdRecord((WipeoutVariableSettings)(object)a, b);
                break;
            case ObjectType.VBA_PROJECT:
                WriteViewportRecord((DwgDataObject)(object)a, b);
                break;
            case ObjectType.SUNSTUDY:
                WriteDimensionStyleRecord((DocumentNode)(object)a, b);
                break;
            case ObjectType.SECTIONMANAGER:
                WriteTextRecord((SectionManagerObject)(object)a, b);
                break;
            case ObjectType.SECTIONSETTINGS:
                WriteBlockRecord((SectionSettings)(object)a, b);
                break;
            case ObjectType.GEODATA:
                WriteHatchEntity((ReportSection)(object)a, b);
                break;
            case ObjectType.SPATIAL_FILTER:
                WritePolylineEntity((SpatialFilter)(object)a, b);
                break;
            case ObjectType.MLINESTYLE:
                WriteLayerRecord((CadDrawingSettings)(object)a, b);
                break;
            case ObjectType.TABLESTYLE:
                WriteCatalog((TableStyleSet)(object)a, b);
                break;
            case ObjectType.DATATABLE:
                WriteAnnotations((TableRecord)(object)a, b);
                break;
            case ObjectType.SUN:
                WriteFlagSet((ColorSwatchSet)(object)a, b);
                break;
            case ObjectType.TABLECONTENT:
                // TABLECONTENT reaches its writer without any marker, because the first switch
                // left text2 empty.
                WriteGroups((TableContent)(object)a, b);
                break;
            case ObjectType.TABLEGEOMETRY:
                WriteEntryList((GeometryTable)(object)a, b);
                break;
            case ObjectType.ACSH_HISTORY_CLASS:
                WriteItemList((HistoryObject)(object)a, b);
                break;
            case ObjectType.BLOCKROTATIONPARAMETER:
                WriteSummary((ItemCollectionHolder)(object)a, b);
                break;
            case ObjectType.BLOCKROTATIONGRIP:
                WriteFooter((RotationGripTool)(object)a, b);
                break;
            case ObjectType.BLOCKROTATEACTION:
                WriteDocumentBody((ItemCollection2)(object)a, b);
                break;
            case ObjectType.ACDBNAVISWORKSMODELDEF:
                WriteNavisworksModelDef((NavisworksModelDefinition)(object)a, b);
                break;
            case ObjectType.RAPIDRTRENDERENVIRONMENT:
                WriteRapidRtRenderEnvironment((RenderEnvironment)(object)a, b);
                break;
            case ObjectType.MENTALRAYRENDERSETTINGS:
                WriteMentalRaySettings((ProfileSet)(object)a, b);
                break;
            case ObjectType.RENDERENVIRONMENT:
                WriteRenderEnvironment((EffectStack)(object)a, b);
                break;
            case ObjectType.RENDERGLOBAL:
                WriteRenderGlobal((RenderContext5)(object)a, b);
                break;
            case ObjectType.RAPIDRTRENDERSETTINGS:
                WriteRapidRenderSettings((RenderSettings2)(object)a, b);
                break;
            case ObjectType.SKYLIGHT_BACKGROUND:
                WriteTypedValues((SkylightBackground)(object)a, b);
                break;
            case ObjectType.ACSH_PYRAMID_CLASS:
                WriteTypedValues((PyramidLayerSet)(object)a, b);
                break;
            // Same exception as in the first switch. It is thrown here only for a type that got
            // past the first switch but has no case in this one.
            default:
                throw new DecodeException(StringDecoder.DecodeString(312934558) + a.GetStyleRef().ToString());
            // Placeholders write nothing beyond the common header.
            case ObjectType.ACDBPLACEHOLDER:
                break;
        }
    }
    /// <summary>
    /// Output order: the shared item block, a marker, the primary layer values, two markers in a
    /// row, the secondary layer values, then extended data.
    /// </summary>
    private void WriteTypedValues(PyramidLayerSet a, SelneNo.StreamContainer b)
    {
        // WriteItems runs first, so its fields come before the first marker of this object.
        WriteItems(a, b);
        // This marker is written even when GetLayers yields nothing, so the marker pattern does
        // not depend on the list contents.
        WriteField(b, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312934577), AutoCadVersion.NONE, 3, 1);
        // Each descriptor becomes one field: the key is its Type cast to int and printed in
        // decimal, the value comes from FormatValue. For example, a Type whose integer value is 10
        // is written under the key "10".
        foreach (ValueDescriptorBase item in a.GetLayers())
        {
            WriteField(b, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
        // Two marker fields are written back to back, separating the primary values from the
        // secondary ones.
        WriteField(b, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312934489), AutoCadVersion.NONE, 3, 1);
        WriteField(b, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312934499), AutoCadVersion.NONE, 3, 1);
        // Secondary values use the same key scheme as the primary loop. An empty sequence writes
        // no fields, but the two markers above are still present.
        foreach (ValueDescriptorBase item2 in a.GetSecondaryLayers())
        {
            WriteField(b, ((int)item2.Type).ToString(), FormatValue(item2), AutoCadVersion.NONE, 3, 1);
        }
        // Extended data always comes last, after both value lists.
        WriteXdata(b, a.XdataContainer);
    }
    /// <summary>
    /// Unlike the pyramid overload, this one writes no markers and no item block, just one field
    /// per entry followed by extended data.
    /// </summary>
    private void WriteTypedValues(SkylightBackground a, SelneNo.StreamContainer b)
    {
        foreach (ValueDescriptorBase item in a.GetEntries())
        {
            SelneNo.StreamContainer container = b;
            int num = (int)item.Type;
            // The key is the descriptor's Type as a decimal integer string; the value comes from
            // FormatValue.
            WriteField(container, num.ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(b, a.XdataContainer);
    }
    /// <summary>
    /// Writes ten optional references, one marker, nine more references, then extended data. The
    /// call order alone fixes the field order in b.
    /// </summary>
    private void WriteRapidRenderSettings(RenderSettings2 a, SelneNo.StreamContainer b)
    {
        WriteOptional(b, a.GetOutlinePen());
        WriteOptional(b, a.GetContourBrush());
        WriteOptional(b, a.GetTextFormat());
        WriteOptional(b, a.GetLabelFormat());
        WriteOptional(b, a.GetDimensionFormat());
        WriteOptional(b, a.GetLeaderFormat());
        WriteOptional(b, a.GetBackgroundBrush());
        WriteOptional(b, a.GetForegroundBrush());
        WriteOptional(b, a.GetHighlightPen());
        WriteOptional(b, a.GetNoteFormat());
        // The marker splits the two groups. Moving it changes which references a consumer reads
        // before and after it.
        WriteField(b, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312934415), AutoCadVersion.NONE, 3, 1);
        WriteOptional(b, a.GetGridPen());
        WriteOptional(b, a.GetDimensionPen());
        WriteOptional(b, a.GetAxisPen());
        WriteOptional(b, a.GetTickPen());
        WriteOptional(b, a.GetLabelPen());
        WriteOptional(b, a.GetTextPen());
        WriteOptional(b, a.GetHatchPen());
        WriteOptional(b, a.GetSymbolPen());
        // GetTextFormat is read a second time here, so its reference appears both in the first
        // group and as the last field of the second. Removing either call shifts the fields that
        // follow.
        WriteOptional(b, a.GetTextFormat());
        WriteXdata(b, a.XdataContainer);
    }
    /// <summary>
    /// Nine optional references in a fixed order, with no marker, followed by extended data.
    /// </summary>
    private void WriteRenderGlobal(RenderContext5 a, SelneNo.StreamContainer b)
    {
        WriteOptional(b, a.GetFillColor());
        WriteOptional(b, a.GetStrokeColor());
        WriteOptional(b, a.GetShadowColor());
        WriteOptional(b, a.GetFillBrush());
        WriteOptional(b, a.GetFont());
        WriteOptional(b, a.GetTextColor());
        WriteOptional(b, a.GetOutlineColor());
        WriteOptional(b, a.GetGradientFill());
        WriteOptional(b, a.GetPatternFill());
        WriteXdata(b, a.XdataContainer);
    }
    /// <summary>
    /// Twelve optional references in a fixed order, with no marker, followed by extended data.
    /// </summary>
    private void WriteRenderEnvironment(EffectStack a, SelneNo.StreamContainer b)
    {
        WriteOptional(b, a.GetPrimaryEffect());
        WriteOptional(b, a.GetShadowEffect());
        WriteOptional(b, a.GetGlowEffect());
        WriteOptional(b, a.GetStrokeEffect());
        WriteOptional(b, a.GetHueEffect());
        WriteOptional(b, a.GetTintEffect());
        WriteOptional(b, a.GetLayerOne());
        WriteOptional(b, a.GetLayerTwo());
        WriteOptional(b, a.GetLayerThree());
        WriteOptional(b, a.GetLayerFour());
        WriteOptional(b, a.GetOutlineEffect());
        WriteOptional(b, a.GetMaskEffect());
        WriteXdata(b, a.XdataContainer);
    }
    /// <summary>
    /// Writes slots 1 to 9, a marker, slots 10 to 53, then extended data: 53 optional references in
    /// all, in numeric order.
    /// </summary>
    private void WriteMentalRaySettings(ProfileSet a, SelneNo.StreamContainer b)
    {
        WriteOptional(b, a.GetSlot01());
        WriteOptional(b, a.GetSlot02());
        WriteOptional(b, a.GetSlot03());
        WriteOptional(b, a.GetSlot04());
        WriteOptional(b, a.GetSlot05());
        WriteOptional(b, a.GetSlot06());
        WriteOptional(b, a.GetSlot07());
        WriteOptional(b, a.GetSlot08());
        WriteOptional(b, a.GetSlot09());
        // The marker sits between slot 9 and slot 10. Inserting a slot before it moves the marker
        // relative to the rest.
        WriteField(b, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312934447), AutoCadVersion.NONE, 3, 1);
        WriteOptional(b, a.GetSlot10());
        WriteOptional(b, a.GetSlot11());
        WriteOptional(b, a.GetSlot12());
        WriteOptional(b, a.GetSlot13());
        WriteOptional(b, a.GetSlot14());
        WriteOptional(b, a.GetSlot15());
        WriteOptional(b, a.GetSlot16());
        WriteOptional(b, a.GetSlot17());
        WriteOptional(b, a.GetSlot18());
        WriteOptional(b, a.GetSlot19());
        WriteOptional(b, a.GetSlot20());
        WriteOptional(b, a.GetSlot21());
        WriteOptional(b, a.GetSlot22());
        WriteOptional(b, a.GetSlot23());
        WriteOptional(b, a.GetSlot24());
        WriteOptional(b, a.GetSlot25());
        WriteOptional(b, a.GetSlot26());
        WriteOptional(b, a.GetSlot27());
        WriteOptional(b, a.GetSlot28());
        WriteOptional(b, a.GetSlot29());
        WriteOptional(b, a.GetSlot30());
        WriteOptional(b, a.GetSlot31());
        WriteOptional(b, a.GetSlot32());
        WriteOptional(b, a.GetSlot33());
        WriteOptional(b, a.GetSlot34());
        WriteOptional(b, a.GetSlot35());
        WriteOptional(b, a.GetSlot36());
        WriteOptional(b, a.GetSlot37());
        WriteOptional(b, a.GetSlot38());
        WriteOptional(b, a.GetSlot39());
        WriteOptional(b, a.GetSlot40());
        WriteOptional(b, a.GetSlot41());
        WriteOptional(b, a.GetSlot42());
        WriteOptional(b, a.GetSlot43());
        WriteOptional(b, a.GetSlot44());
        WriteOptional(b, a.GetSlot45());
        WriteOptional(b, a.GetSlot46());
        WriteOptional(b, a.GetSlot47());
        WriteOptional(b, a.GetSlot48());
        WriteOptional(b, a.GetSlot49());
        WriteOptional(b, a.GetSlot50());
        WriteOptional(b, a.GetSlot51());
        WriteOptional(b, a.GetSlot52());
        WriteOptional(b, a.GetSlot53());
        // Extended data follows slot 53, after the 44 slots that come after the marker.
        WriteXdata(b, a.XdataContainer);
    }
    /// <summary>
    /// Six optional references in a fixed order, then extended data; this writer emits no marker.
    /// </summary>
    private void WriteRapidRtRenderEnvironment(RenderEnvironment a, SelneNo.StreamContainer b)
    {
        WriteOptional(b, a.GetPrimaryStore());
        WriteOptional(b, a.GetCache());
        WriteOptional(b, a.GetLayerTable());
        WriteOptional(b, a.GetStyleTable());
        WriteOptional(b, a.GetPendingCache());
        WriteOptional(b, a.GetLookupCache());
        WriteXdata(b, a.XdataContainer);
    }
    /// <summary>
    /// Writes the model reference and the primary binding, then three values from each of two
    /// schema objects, then the secondary binding, then extended data.
    /// </summary>
    private void WriteNavisworksModelDef(NavisworksModelDefinition a, SelneNo.StreamContainer b)
    {
        WriteOptional(b, a.GetModelReference());
        WriteOptional(b, a.GetPrimaryBinding());
        // GetFirstSchema is called once per value. The three values are written in first, second,
        // third order, and the second schema follows the same pattern.
        WriteOptional(b, a.GetFirstSchema().GetFirstValue());
        WriteOptional(b, a.GetFirstSchema().GetSecondValue());
        WriteOptional(b, a.GetFirstSchema().GetThirdValue());
        WriteOptional(b, a.GetSecondSchema().GetFirstValue());
        WriteOptional(b, a.GetSecondSchema().GetSecondValue());
        WriteOptional(b, a.GetSecondSchema().GetThirdValue());
        WriteOptional(b, a.GetSecondaryBinding());
        WriteXdata(b, a.XdataContainer);
    }
}
