/*
 * Fills CAD entities and objects from a sequential stream of group-code values pulled from an
 * ICadFileFormatInfo, as a visitor that each object accepts. Most Visit overloads forward to
 * Visit2, which loops until the configured end code and routes each value. Subclass markers (100)
 * update SectionName, 102 groups go to the application-codes container, and 1000–1071 codes go to
 * the extended-data container. Every other value is applied to the object and handed to a fresh
 * CadEntityReader3, whose leftover value feeds the next iteration. EntityCodeValue is the cursor
 * shared by all these methods. After a visit it holds the value that stopped the loop, which
 * callers read through GetCodeValue.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadObjects.DataTable;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.DimAssoc;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Section;
using ZenviNor.FileFormats.Cad.CadObjects.SunStudy;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// Reads CAD entities and objects from a stream of code values.
/// </summary>
internal sealed class CadEntityReader : CadObjectVisitor
{
    /// <summary>
    /// Group code that ends the current object; every read loop runs until the current code equals
    /// this value's integer form.
    /// </summary>
    private readonly CadEntityAttribute EndEntityAttribute;

    /// <summary>
    /// Initializes a new instance of the <see cref="CadEntityReader" /> class.
    /// </summary>
    /// <param name="loader">The loader.</param>
    /// <param name="endAttribute">Type of the end entity.</param>
    /// <param name="sectionName">Name of the section.</param>
    public CadEntityReader(ICadFileFormatInfo loader, string sectionName, CadEntityAttribute endAttribute)
    {
        // The loader is the only source of new code values; each GetVersion call on it advances
        // the stream by one value.
        this.OwnerLink = loader;
        this.SectionName = sectionName;
        // Kept for the reader's lifetime and passed on to the nested readers created in Visit and
        // Visit2, so they stop at the same end code.
        this.EndEntityAttribute = endAttribute;
    }

    /// <summary>
    /// After a visit this is normally the value whose code equalled the end attribute. After
    /// Visit2's early return it is the subclass marker that triggered that return.
    /// </summary>
    public CadCodeValue GetCodeValue()
    {
        return this.EntityCodeValue;
    }

    /// <summary>
    /// Like most overloads below, this only forwards to Visit2 so that all these types share one
    /// read loop.
    /// </summary>
    public override void Visit(Cad3DSolid cad3DSolid)
    {
        this.Visit2(cad3DSolid);
    }

    public override void Visit(CadArc cadEntity)
    {
        this.Visit2(cadEntity);
    }

    public override void Visit(CadAcDbPersSubentManager cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(SortEntsTableObject2 cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadAcadEvaluationGraph cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// The three Acds types use ReadXdata instead of Visit2, so their values are stored as extended
    /// data rather than applied as properties.
    /// </summary>
    public override void Visit(CadAcdsData cadObject)
    {
        this.ReadXdata(cadObject);
    }

    public override void Visit(CadAcdsSchema cadObject)
    {
        this.ReadXdata(cadObject);
    }

    public override void Visit(CadAcdsRecord cadObject)
    {
        this.ReadXdata(cadObject);
    }

    /// <summary>
    /// Processes the APP codes container.
    /// </summary>
    /// <param name="entity">The cad object.</param>
    private void ProcessAppCodesContainer(CadObjectBase entity)
    {
        // The container consumes the 102 group and returns the first value it did not take, which
        // becomes the new cursor.
        this.EntityCodeValue = entity.ApplicationCodesContainer.Apply(this.OwnerLink, this.EntityCodeValue, this.SectionName);
        // A returned code of 102 is stored as-is and followed by one more read. For example, a
        // returned 102 value is appended, and if the next read yields code 330, that value is
        // appended as well and a further value is read. A code 0 value after it is left as the
        // cursor and not stored.
        if (this.EntityCodeValue.Code == 102)
        {
            entity.Attribute102Values.Add(this.EntityCodeValue);
            this.EntityCodeValue = this.OwnerLink.GetVersion();

            // check if reactors appeared
            if (this.EntityCodeValue.Code != 0)
            {
                // nested
                entity.Attribute102Values.Add(this.EntityCodeValue);
                this.EntityCodeValue = this.OwnerLink.GetVersion();
            }
        }
    }

    /// <summary>
    /// Visits the specified object.
    /// </summary>
    /// <param name="cadObject">The object.</param>
    public override void Visit(CadObjectBase cadObject)
    {
        // Reads the first value of the object, because the caller's cursor is not reused here.
        this.EntityCodeValue = this.OwnerLink.GetVersion();
        // SectionName starts as the entity type name and is replaced each time a code 100 subclass
        // marker appears, so nested readers see the current subclass.
        this.SectionName = CadEntityHelper.GetEntityTypeName(cadObject);

        while (this.EntityCodeValue.Code != (int)this.EndEntityAttribute)
        {
            CadEntityAttribute attribute = this.EntityCodeValue.Attribute;
            // Every value is offered to SetProperty first, including 102 and extended-data values
            // that are then diverted below.
            cadObject.SetProperty(attribute, this.EntityCodeValue);

            if (this.EntityCodeValue.Code == 100)
            {
                // A code 100 value does not skip the nested reader; after updating SectionName it
                // still falls through to CadEntityReader3.
                this.SectionName = this.EntityCodeValue.GetStringValue();
            }
            else
            {
                if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad102)
                {
                    // The container advances the cursor itself, so continue re-tests the loop
                    // without reading another value.
                    this.ProcessAppCodesContainer(cadObject);
                    continue;
                }

                // This tests the numeric value of the Attribute enum rather than Code. Values in
                // the 1000–1071 band (extended data in the DXF group-code scheme) are consumed by
                // the xdata container, which returns the next unconsumed value.
                if ((int)this.EntityCodeValue.Attribute >= 1000
                    && (int)this.EntityCodeValue.Attribute <= 1071)
                {
                    this.EntityCodeValue = cadObject.XdataContainer.Apply(this.OwnerLink, this.EntityCodeValue);
                    continue;
                }
            }

            // A new nested reader is built for each value, starting at the current value and
            // flagged true here (Visit2 passes false). Any state from earlier values therefore
            // lives only in the object it fills.
            CadEntityReader3 loader = new CadEntityReader3(this.OwnerLink, this.EntityCodeValue, true, this.EndEntityAttribute);
            loader.SetCurrentBlockName(this.SectionName);
            cadObject.Accept(loader);
            var value = loader.GetPendingCodeValue();
            // When the nested reader leaves no pending value, the next one is read from the
            // loader. Otherwise its pending value becomes the cursor without a new read.
            this.EntityCodeValue = value ?? this.OwnerLink.GetVersion();
        }
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit2(CadObjectBase cadObject)
    {
        // Same cursor pattern as Visit(CadObjectBase), but values are applied through
        // ApplyAttribute instead of SetProperty, and several codes get special routing.
        this.EntityCodeValue = this.OwnerLink.GetVersion();

        while (this.EntityCodeValue.Code != (int)this.EndEntityAttribute)
        {
            // Captured before any branch runs. On every path that reaches ApplyAttribute, the
            // cursor is still the value this attribute came from.
            CadEntityAttribute attribute = this.EntityCodeValue.Attribute;

            if (this.EntityCodeValue.Code == 100)
            {
                this.SectionName = this.EntityCodeValue.GetStringValue();
                // A subclass name the registry reports as paper space ends the read at once,
                // except for raster images. The marker stays in EntityCodeValue, so GetCodeValue
                // returns it rather than an end code.
                if (CadObjectRegistry.IsPaperSpaceName(this.SectionName) && !(cadObject is CadRasterImage))
                {
                    return;
                }
            }
            else
            {
                if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad102)
                {
                    // As in Visit, the 102 group is handled by ProcessAppCodesContainer, which
                    // leaves the cursor on the first value after the group.
                    this.ProcessAppCodesContainer(cadObject);
                    continue;
                }

                if ((int)this.EntityCodeValue.Attribute >= 1000
                    && (int)this.EntityCodeValue.Attribute <= 1071)
                {
                    this.EntityCodeValue = cadObject.XdataContainer.Apply(this.OwnerLink, this.EntityCodeValue);
                    continue;
                }

                // A binary chunk (code 310) with a value is appended to ProxyData only for
                // entities whose current subclass name matches the resource string. In every other
                // case nothing is extracted, and the value still continues on to ApplyAttribute
                // and the nested reader.
                if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad310 && this.EntityCodeValue.Value != null)
                {
                    if (cadObject is CadEntityBase entity && this.SectionName == ResourceStrings2.GetString(-923320159))
                    {
                        entity.ProxyData = CadEntityVisitor2.ExtractBinaryData(entity.ProxyData, this.EntityCodeValue);
                    }
                }
                else if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad101)
                {
                    // Code 101 values are consumed by the embedded-objects container, which
                    // returns the value to continue from. The loop then restarts without applying
                    // the attribute.
                    this.EntityCodeValue = cadObject.EmbeddedObjectsContainer.Apply(this.OwnerLink, this.EntityCodeValue);
                    continue;
                }
            }

            // Values that reach here are applied first, and only then offered to the nested
            // reader.
            this.ApplyAttribute(cadObject, attribute);

            // The nested reader is seeded with the current value and the same end attribute, so it
            // can stop at the object's end code too.
            CadEntityReader3 loader = new CadEntityReader3(this.OwnerLink, this.EntityCodeValue, false, this.EndEntityAttribute);
            loader.SetCurrentBlockName(this.SectionName);
            cadObject.Accept(loader);
            // ReSharper disable once PossibleUnintendedReferenceComparison
            CadCodeValue value = loader.GetPendingCodeValue();
            // Compares references, not values. If the nested reader returns the very same instance
            // it was given, the next iteration would handle that same value again and the loop
            // would never advance, so the read is aborted with an ImageLoadException.
            if ((object)this.EntityCodeValue == (object)value)
            {
                throw new ImageLoadException(ResourceStrings2.GetString(-923287827));
            }

            // A null pending value means a fresh value is read from the loader. Otherwise the
            // nested reader's leftover value is processed next.
            this.EntityCodeValue = value ?? this.OwnerLink.GetVersion();
        }
    }

    /// <summary>
    /// Reads the object as extended data.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public void ReadXdata(CadObjectBase cadObject)
    {
        // Reads raw values without any code-specific routing. Each one becomes extended data on
        // the object.
        this.EntityCodeValue = this.OwnerLink.GetVersion();

        while (this.EntityCodeValue.Code != (int)this.EndEntityAttribute)
        {
            // Each value gets its own CadXdata holding a single entry. For example, three values
            // before the end code produce three CadXdata entries, each with one item.
            CadXdata xdata = new CadXdata();
            xdata.DataList.Add(this.EntityCodeValue);
            cadObject.XdataContainer.Xdatas.Add(xdata);

            // Unlike the other loops, no end attribute is passed to this nested reader.
            CadEntityReader3 loader = new CadEntityReader3(this.OwnerLink, this.EntityCodeValue, false);
            loader.SetCurrentBlockName(this.SectionName);
            cadObject.Accept(loader);

            // Uses the same continuation rule as the other loops: the pending value if there is
            // one, otherwise a fresh read.
            CadCodeValue value = loader.GetPendingCodeValue();
            this.EntityCodeValue = value ?? this.OwnerLink.GetVersion();
        }
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit2(CadBlockTableObject cadObject)
    {
        // The cast makes overload resolution pick the general Visit2. Without it this method would
        // call itself endlessly.
        this.Visit2((CadObjectBase)cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadCircle cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadAcadProxyEntity cadObject)
    {
        // Proxy entities also go through Visit2, whose code 310 branch can append binary chunks to
        // ProxyData when the subclass name matches.
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadVbaProject cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void VisitCoordinationModel(CadCoordinationModel cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void VisitSunStudy(CadSunStudy cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadTableContent cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadTableGeometry cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadUnderlay cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void VisitSectionManager(CadSectionManager cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void VisitSectionSettings(CadSectionSettings cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadAttDef cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void VisitBlockStretchAction(CadBlockStretchAction cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadBlockScaleAction cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadBlockFlipAction cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void VisitBlockMoveAction(CadBlockMoveAction cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void VisitBlockRotateAction(CadBlockRotateAction cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadAttrib cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadFieldList cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadWipeoutBase cadObject)
    {
        // Wipeout objects share the generic loop; any 101 values they contain go to the
        // embedded-objects container.
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void VisitSection(CadSection cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadViewport cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadInsertObject cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Proxy objects are read with Visit2 as well, so the paper-space subclass check applies to
    /// them too.
    /// </summary>
    public override void Visit(CadProxyObject cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Several overloads below have method names that differ from their parameter types; each still
    /// only forwards its argument to Visit2.
    /// </summary>
    public override void VisitCadAcDbPlotSettings(RenderEnvironment cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitCadAcDbSortEntsTable(RenderGlobalObject cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(RapidRtRenderSettings cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitCadSpatialIndexRecord(MentalRayRenderSettings cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitCadAcDbGeoPositionMarker(CadNavisworksModelDef cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitCadAcDbMaterialRecord(RapidRenderEnvironment cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadTableEntity cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Visits the specified cad object.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    public override void Visit(CadOle2Frame cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitDataTable(CadDataTable cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadSpatialFilter cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadSpatialIndex cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitLightList(CadLightList cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitLayerFilter(CadLayerFilter cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Raster images are the one type that keeps reading past a paper-space subclass marker in
    /// Visit2.
    /// </summary>
    public override void Visit(CadRasterImage cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Hatches use the same loop; their pattern and boundary values reach the hatch through
    /// ApplyAttribute and the nested reader.
    /// </summary>
    public override void Visit(CadHatch cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadOleFrame cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadField cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitGeoData(CadGeoData cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadDictionary cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitCadAcDbVisualStyleRecord(AcmDataDictionary cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitCadAcDbTextStyleRecord(CadLayerIndex cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitCadAcDbLayerStateRecord(IdBufferObject cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadPlaneSurface cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadRegion cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBody(CadBody cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadRevolvedSurface cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadLoftedSurface cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadExtrudedSurface cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// All polyline types passed as CadPolylineBase share one path here; CadLwPolyline has its own
    /// overload below, which also forwards to Visit2.
    /// </summary>
    public override void Visit(CadPolylineBase cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadSweptSurface cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadMultiLine cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadSolid cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadGroup cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadSpline cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadLeader cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadMLeader cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadVportTableObject cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadViewTableObject cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadBlockTableObject cadObject)
    {
        // Unlike its neighbours, this calls the base class's Visit2 rather than this class's loop,
        // so block table objects are read with whatever the base class does there.
        base.Visit2((CadObjectBase)cadObject);
    }

    public override void Visit(CadUcsTableObject cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// XRecords go through Visit2, so their values are applied as attributes, not stored as
    /// extended data the way the Acds types are.
    /// </summary>
    public override void Visit(CadXRecord cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadDimAssoc cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBreakData(CadBreakData cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadDictionaryWithDefault cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(DetailViewStyle cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Multiline text is read like other entities; any 102 groups go through
    /// ProcessAppCodesContainer before ordinary values are applied.
    /// </summary>
    public override void Visit(CadMText cadMText)
    {
        this.Visit2(cadMText);
    }

    public override void Visit(CadMesh cadMesh)
    {
        this.Visit2(cadMesh);
    }

    public override void Visit(CadLwPolyline cadEntity)
    {
        this.Visit2(cadEntity);
    }

    public override void Visit(CadText cadEntity)
    {
        this.Visit2(cadEntity);
    }

    public override void Visit(CadLineTypeTableObject cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadDimensionStyleTable cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadHelix cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadVisualStyle cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadTableStyle cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitCellStyleMap(CadCellStyleMap cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitCellStyle(CadCellStyle cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitCellMargin(CadCellMargin cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitContentFormat(CadContentFormat cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitMargin(CadMargin cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitTableFormat(CadTableFormat cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Block reference entities use the same loop; their nested reader is seeded with each value in
    /// turn.
    /// </summary>
    public override void Visit(CadAcidBlockReferenceEntity cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadAcDbAssocVariable cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadAcDbMTextObjectContextData cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadAcDbMLeaderObjectContextData cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadAcDbHatchScaleContextData cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBlockVisibilityParameter(CadBlockVisibilityParameter cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadBlockBasePointParameter cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadBlockAligmentParameter cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBlockRotationParameter(CadBlockRotationParameter cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBlockAligmentGrip(CadBlockAligmentGrip cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBlockPointParameter(CadBlockPointParameter cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadAcDbAssocNetwork cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBlockLinearParameter(CadBlockLinearParameter cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBlockFlipParameter(CadBlockFlipParameter cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBlockVisibilityGrip(CadBlockVisibilityGrip cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBlockRotationGrip(CadBlockRotationGrip cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBlockGripLocationComponent(CadBlockGripLocationComponent cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBlockXYGrip(CadBlockXYGrip cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void VisitBlockLinearGrip(CadBlockLinearGrip cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// Solid-history classes follow the same path; an unchanged pending value from the nested
    /// reader aborts the read with an exception.
    /// </summary>
    public override void Visit(CadAcshHistoryClass cadAcshHistoryClass)
    {
        this.Visit2(cadAcshHistoryClass);
    }

    public override void Visit(CadSkyLightBackGround cadSkyLightBackGround)
    {
        this.Visit2(cadSkyLightBackGround);
    }

    public override void Visit(CadAcshPyramidClass cadAcshPyramidClass)
    {
        this.Visit2(cadAcshPyramidClass);
    }

    public override void VisitBlockFlipGrip(CadBlockFlipGrip cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadMaterial cadMaterial)
    {
        this.Visit2(cadMaterial);
    }

    public override void Visit(CadMLineStyleObject cadMLineStyleObject)
    {
        this.Visit2(cadMLineStyleObject);
    }

    /// <summary>
    /// Placeholder objects have no special handling and end when the end attribute's code is
    /// reached.
    /// </summary>
    public override void Visit(CadPlaceholderObject cadObject)
    {
        this.Visit2(cadObject);
    }

    public override void Visit(CadScale cadObject)
    {
        this.Visit2(cadObject);
    }

    /// <summary>
    /// The last overload also forwards to Visit2, so every object listed here stops at the same end
    /// attribute given to the constructor.
    /// </summary>
    public override void Visit(CadSectionViewStyle cadObject)
    {
        this.Visit2(cadObject);
    }
}
