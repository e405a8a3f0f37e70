/*
 * Serializes a range of CAD object kinds into DXF group-code/value pairs on a StreamContainer,
 * with one private method per kind. Each method reads the object's getters in a fixed sequence and
 * passes the results to shared writers elsewhere in the class. WriteGroupCode takes an explicit
 * code and text. WriteAttribute takes a value together with the object's EntityTable and a
 * subclass name fetched from StringTable. WriteValue takes a value object on its own. Several
 * methods call others first: WriteLinetypeTable runs WriteObjectHeader and WriteStyleTable, and
 * WriteLeader descends through WriteSectionGeometry into WriteSectionSettings, so the output order
 * follows this call nesting. Most of the methods end by handing the object's header to
 * WriteExtendedData.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using CadAcadVersion = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion;

internal sealed partial class CadDxfWriter : IFinalizable
{
    /// <summary>
    /// Writes an XRecordEntity's body in this order: flags under Cad280, the header collections
    /// (only in one case), attachments, children as text or binary, the two byte payloads, viewport
    /// extended data, nested block entries, and finally the header as extended data (in the other
    /// case). The subclass name fetched first is reused for the flags attribute and for both nested
    /// writers, so all three share the same marker text.
    /// </summary>
    private void WriteDocumentHeader(XRecordEntity entity, StreamContainer streamContainer)
    {
        string subclassName = StringTable.GetString(1522676096);
        // The flags are the only value in this method written through WriteAttribute, with the
        // entity's EntityTable and the subclass name.
        this.WriteAttribute(entity.EntityTable, streamContainer, CadEntityAttribute.Cad280, this.FormatValue(entity.GetFlags()), subclassName);

        // The header is emitted in at most one of two forms, chosen by the active collection. When
        // it exists but has no name, every object of every collection is written inline here. When
        // it has a name, the header goes through WriteExtendedData at the end instead. With no
        // active collection, neither branch writes it. The Count check skips the loops when the
        // header has no collections.
        if (entity.GetHeader().GetActiveCollection() != null
            && entity.GetHeader().GetActiveCollection().GetName() == null
            && entity.GetHeader().GetCollections().Count > 0)
        {
            foreach (CadObjectCollection collection in entity.GetHeader().GetCollections())
            {
                foreach (CadEntityValue value in collection.GetObjects())
                {
                    // The code text is the numeric value of the object's attribute enum, so an
                    // attribute whose value is 70 is written as code "70", followed by the
                    // object's raw text unchanged.
                    this.WriteGroupCode(streamContainer, ((int)value.GetEntityAttribute()).ToString(), value.GetRawValue(), CadAcadVersion.NONE, 3, 1);
                }
            }
        }

        foreach (CadEntityValue attachment in entity.GetAttachments())
        {
            // Attachments use their own code and AsString form, whereas the header objects above
            // use the enum value and the raw value.
            this.WriteGroupCode(streamContainer, attachment.GetCode().ToString(), attachment.AsString(), CadAcadVersion.NONE, 3, 1);
        }

        foreach (CadEntityValue child in entity.GetChildren4())
        {
            // A child with no raw text is treated as binary and its bytes go through
            // WriteBinaryValue. If it has no bytes either, it is left out of the output entirely.
            // Children that carry text are written as ordinary group codes.
            if (string.IsNullOrEmpty(child.GetRawValue()))
            {
                byte[] bytes = child.AsBytes();
                if (bytes != null && bytes.Length != 0)
                {
                    // The code's text is parsed into CadEntityAttribute and cast back to int for
                    // WriteBinaryValue. Enum.Parse accepts either a member name or a numeric
                    // string, and text matching neither throws ArgumentException.
                    var attribute = (CadEntityAttribute)Enum.Parse(typeof(CadEntityAttribute), child.GetCode().ToString());
                    this.WriteBinaryValue(bytes, streamContainer, (int)attribute);
                }
            }
            else
            {
                this.WriteGroupCode(streamContainer, child.GetCode().ToString(), child.GetRawValue(), CadAcadVersion.NONE, 3, 1);
            }
        }

        // The extra payload (Cad311) is written before the main payload (Cad310). Each is split by
        // WriteByteChunks and skipped when it holds no bytes.
        if (entity.GetExtraPayload().GetData().Length != 0)
            this.WriteByteChunks(entity.GetExtraPayload().GetData(), streamContainer, CadEntityAttribute.Cad311, 254);

        if (entity.GetPayload().GetData().Length != 0)
            this.WriteByteChunks(entity.GetPayload().GetData(), streamContainer, CadEntityAttribute.Cad310, 254);

        // Viewport extended data and nested block entries follow the payloads. They therefore come
        // after any inline header values and before the named-header case below.
        this.WriteExtendedData(entity.GetViewport(), subclassName, streamContainer);
        this.WriteNestedEntries(streamContainer, entity.GetBlocks(), subclassName);

        // Counterpart of the first header check: it runs only when the active collection is
        // present and has a name.
        if (entity.GetHeader().GetActiveCollection() != null && entity.GetHeader().GetActiveCollection().GetName() != null)
            this.WriteExtendedData(streamContainer, entity.GetHeader());
    }

    /// <summary>
    /// Writes a subclass marker, four references through WriteValue, the objects of header
    /// collection 2, the color index, and then the objects of header collection 3. The header must
    /// hold at least four collections, because indexes 2 and 3 are read directly and an index past
    /// the end throws. WriteLinetypeTable passes a BlockRotateActionObject here, so that type must
    /// be usable as CadEntityReferences.
    /// </summary>
    private void WriteStyleTable(CadEntityReferences references, StreamContainer streamContainer)
    {
        // Group code 100 carries subclass-marker text; the same 100 pattern opens the subclass
        // part in several writers below.
        this.WriteGroupCode(streamContainer, 100.ToString(), StringTable.GetString(1522675797), CadAcadVersion.NONE, 3, 1);
        this.WriteValue(streamContainer, references.GetOwnerHandle());
        this.WriteValue(streamContainer, references.GetReactorHandle());
        this.WriteValue(streamContainer, references.GetOwnerObject());
        this.WriteValue(streamContainer, references.GetReactorObject());

        // Each collection object is written with its attribute's enum value as the code and its
        // raw text as the value, the same as the inline header path in WriteDocumentHeader.
        foreach (CadEntityValue value in references.GetHeader().GetCollections()[2].GetObjects())
        {
            this.WriteGroupCode(streamContainer, ((int)value.GetEntityAttribute()).ToString(), value.GetRawValue(), CadAcadVersion.NONE, 3, 1);
        }

        // The color index sits between the two collections, so collection 2's values come before
        // it and collection 3's values after it.
        this.WriteValue(streamContainer, references.GetColorIndex());

        foreach (CadEntityValue value in references.GetHeader().GetCollections()[3].GetObjects())
        {
            this.WriteGroupCode(streamContainer, ((int)value.GetEntityAttribute()).ToString(), value.GetRawValue(), CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Composes three layers for a BlockRotateActionObject: the shared object header, the
    /// WriteStyleTable block, and then its own subclass marker, rotate actions and header extended
    /// data. The object must convert to the parameter types of both WriteObjectHeader and
    /// WriteStyleTable.
    /// </summary>
    private void WriteLinetypeTable(BlockRotateActionObject actionObject, StreamContainer streamContainer)
    {
        this.WriteObjectHeader(actionObject, streamContainer);
        this.WriteStyleTable(actionObject, streamContainer);
        // This marker comes after the whole WriteStyleTable block, so the rotate actions that
        // follow are written under this later subclass text.
        this.WriteGroupCode(streamContainer, 100.ToString(), StringTable.GetString(1522686002), CadAcadVersion.NONE, 3, 1);

        foreach (CadObjectBase action in actionObject.GetRotateActions())
        {
            // Each action supplies its own attribute as the code, and FormatValue turns the action
            // object into the value text.
            this.WriteGroupCode(streamContainer, ((int)action.GetAttribute()).ToString(), this.FormatValue(action), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, actionObject.GetHeader());
    }

    /// <summary>
    /// Delegates the common part to WriteLayerTableRecord, then adds its own subclass marker and
    /// the header extended data. No other value of the grip is written here.
    /// </summary>
    private void WriteViewTable(BlockRotationGrip grip, StreamContainer streamContainer)
    {
        this.WriteLayerTableRecord(grip, streamContainer);
        this.WriteGroupCode(streamContainer, 100.ToString(), StringTable.GetString(1522685968), CadAcadVersion.NONE, 3, 1);
        this.WriteExtendedData(streamContainer, grip.GetHeader());
    }

    /// <summary>
    /// Writes the WriteTableRecord part, a subclass marker, two handles, the objects of header
    /// collection 2 and then each item from Items(). It ends without appending the header as
    /// extended data. The header must hold at least three collections for index 2 to be read.
    /// </summary>
    private void WriteLayerTable(CadInsertEntity insertEntity, StreamContainer streamContainer)
    {
        this.WriteTableRecord(insertEntity, streamContainer);
        this.WriteGroupCode(streamContainer, 100.ToString(), StringTable.GetString(1522675919), CadAcadVersion.NONE, 3, 1);
        this.WriteValue(streamContainer, insertEntity.Handle1());
        this.WriteValue(streamContainer, insertEntity.Handle2());

        foreach (CadEntityValue value in insertEntity.GetHeader().GetCollections()[2].GetObjects())
        {
            this.WriteGroupCode(streamContainer, ((int)value.GetEntityAttribute()).ToString(), value.GetRawValue(), CadAcadVersion.NONE, 3, 1);
        }

        foreach (CadObjectBase item in insertEntity.Items())
        {
            this.WriteGroupCode(streamContainer, ((int)item.GetAttribute()).ToString(), this.FormatValue(item), CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes each entry under its own attribute code with FormatValue text, then the header
    /// extended data. An empty entry list yields only the extended data.
    /// </summary>
    private void WriteAppIdTable(CadHistoryClassObject historyObject, StreamContainer streamContainer)
    {
        foreach (CadObjectBase entry in historyObject.GetEntries())
        {
            this.WriteGroupCode(streamContainer, ((int)entry.GetAttribute()).ToString(), this.FormatValue(entry), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, historyObject.GetHeader());
    }

    /// <summary>
    /// Same shape as WriteAppIdTable, applied to the list's Items(): one group per item, then the
    /// header extended data.
    /// </summary>
    private void WriteDimStyleTable(GeometryList geometryList, StreamContainer streamContainer)
    {
        foreach (CadObjectBase item in geometryList.Items())
        {
            this.WriteGroupCode(streamContainer, ((int)item.GetAttribute()).ToString(), this.FormatValue(item), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, geometryList.GetHeader());
    }

    /// <summary>
    /// Writes four lists in a fixed order (borders, cells, columns, rows), each value under its own
    /// code with its raw text, so every border precedes any cell. No count or separator is written
    /// between the lists; only their order sets them apart in the output.
    /// </summary>
    private void WriteViewportTable(CadTableContent tableContent, StreamContainer streamContainer)
    {
        foreach (CadEntityValue border in tableContent.GetBorders())
        {
            this.WriteGroupCode(streamContainer, border.GetCode().ToString(), border.GetRawValue(), CadAcadVersion.NONE, 3, 1);
        }

        foreach (CadEntityValue cell in tableContent.GetCells())
        {
            this.WriteGroupCode(streamContainer, cell.GetCode().ToString(), cell.GetRawValue(), CadAcadVersion.NONE, 3, 1);
        }

        foreach (CadEntityValue column in tableContent.GetColumns())
        {
            this.WriteGroupCode(streamContainer, column.GetCode().ToString(), column.GetRawValue(), CadAcadVersion.NONE, 3, 1);
        }

        foreach (CadEntityValue row in tableContent.GetRows())
        {
            this.WriteGroupCode(streamContainer, row.GetCode().ToString(), row.GetRawValue(), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, tableContent.GetHeader());
    }

    /// <summary>
    /// Writes twelve values of the sun object in a fixed order, then the header extended data. The
    /// call sequence alone sets their position in the output.
    /// </summary>
    private void WriteTextStyleEntry(CadSunObject sunObject, StreamContainer streamContainer)
    {
        this.WriteValue(streamContainer, sunObject.GetOwner());
        this.WriteValue(streamContainer, sunObject.GetScale());
        this.WriteValue(streamContainer, sunObject.GetColor());
        this.WriteValue(streamContainer, sunObject.GetMaterial());
        this.WriteValue(streamContainer, sunObject.GetLinetype());
        this.WriteValue(streamContainer, sunObject.GetWeight());
        this.WriteValue(streamContainer, sunObject.GetElevation());
        this.WriteValue(streamContainer, sunObject.GetNormal());
        this.WriteValue(streamContainer, sunObject.GetOrigin());
        this.WriteValue(streamContainer, sunObject.GetHeight());
        this.WriteValue(streamContainer, sunObject.GetRotation());
        this.WriteValue(streamContainer, sunObject.GetThickness());
        this.WriteExtendedData(streamContainer, sunObject.GetHeader());
    }

    /// <summary>
    /// Writes four table-level values, then eleven values per entity store (six entity lists, the
    /// x/y sources of its vertex pair and the x/y/z sources of its vertex triple), then five string
    /// lists. The string lists differ only in the fixed code used for each entry: A→331, B→360,
    /// C→350, D→340, E→330, with each entry's GetValue52 text as the value. No extended data
    /// follows.
    /// </summary>
    private void WriteMultiLeaderStyle(CadTable table, StreamContainer streamContainer)
    {
        this.WriteValue(streamContainer, table.GetAttribute070());
        this.WriteValue(streamContainer, table.GetAttribute090());
        this.WriteValue(streamContainer, table.GetAttribute091());
        this.WriteValue(streamContainer, table.GetAttribute001());

        // With two stores the output holds 22 store values in store order. All eleven values of
        // the first store come before any value of the second.
        foreach (CadEntityStore store in table.GetEntities())
        {
            this.WriteValue(streamContainer, store.GetLineEntities());
            this.WriteValue(streamContainer, store.GetArcEntities());
            this.WriteValue(streamContainer, store.GetTextEntities());
            this.WriteValue(streamContainer, store.GetPointEntities());
            this.WriteValue(streamContainer, store.GetHatchEntities());
            this.WriteValue(streamContainer, store.GetCircleEntities());
            this.WriteValue(streamContainer, store.GetVertexPair().GetXSource());
            this.WriteValue(streamContainer, store.GetVertexPair().GetYSource());
            this.WriteValue(streamContainer, store.GetVertexTriple().GetXSource());
            this.WriteValue(streamContainer, store.GetVertexTriple().GetYSource());
            this.WriteValue(streamContainer, store.GetVertexTriple().GetZSource());
        }

        foreach (CadStringEntry entry in table.GetItemsA())
        {
            this.WriteGroupCode(streamContainer, 331.ToString(), entry.GetValue52(), CadAcadVersion.NONE, 3, 1);
        }

        foreach (CadStringEntry entry in table.GetItemsB())
        {
            this.WriteGroupCode(streamContainer, 360.ToString(), entry.GetValue52(), CadAcadVersion.NONE, 3, 1);
        }

        foreach (CadStringEntry entry in table.GetItemsC())
        {
            this.WriteGroupCode(streamContainer, 350.ToString(), entry.GetValue52(), CadAcadVersion.NONE, 3, 1);
        }

        foreach (CadStringEntry entry in table.GetItemsD())
        {
            this.WriteGroupCode(streamContainer, 340.ToString(), entry.GetValue52(), CadAcadVersion.NONE, 3, 1);
        }

        foreach (CadStringEntry entry in table.GetItemsE())
        {
            this.WriteGroupCode(streamContainer, 330.ToString(), entry.GetValue52(), CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes the table style's flags through WriteValue, then seven attributes (Cad003, Cad070,
    /// Cad071, Cad040, Cad041, Cad280, Cad281) tagged with the subclass name, then 27 handler
    /// values per style entry, and finally the header extended data.
    /// </summary>
    private void WriteLwPolyline(CadTableStyle tableStyle, StreamContainer streamContainer)
    {
        string subclassName = StringTable.GetString(1522673620);

        this.WriteValue(streamContainer, tableStyle.GetFlags());
        // Casting to CadObjectBase makes overload resolution pick the FormatValue form that takes
        // CadObjectBase for the owner handle. The same cast recurs wherever a value is formatted
        // below.
        this.WriteAttribute(tableStyle.EntityTable, streamContainer, CadEntityAttribute.Cad003, this.FormatValue((CadObjectBase)tableStyle.GetOwnerHandle()), subclassName);
        this.WriteAttribute(tableStyle.EntityTable, streamContainer, CadEntityAttribute.Cad070, this.FormatValue(tableStyle.GetVersionFlags()), subclassName);
        this.WriteAttribute(tableStyle.EntityTable, streamContainer, CadEntityAttribute.Cad071, this.FormatValue(tableStyle.GetCountValue()), subclassName);
        this.WriteAttribute(tableStyle.EntityTable, streamContainer, CadEntityAttribute.Cad040, this.FormatValue(tableStyle.GetFirstDouble()), subclassName);
        this.WriteAttribute(tableStyle.EntityTable, streamContainer, CadEntityAttribute.Cad041, this.FormatValue(tableStyle.GetSecondDouble()), subclassName);
        this.WriteAttribute(tableStyle.EntityTable, streamContainer, CadEntityAttribute.Cad280, this.FormatValue(tableStyle.GetExtraFlags()), subclassName);
        this.WriteAttribute(tableStyle.EntityTable, streamContainer, CadEntityAttribute.Cad281, this.FormatValue(tableStyle.GetCodeFlags()), subclassName);

        // Each style entry contributes the same 27 values in the same order. With no entries, the
        // extended data follows the seven attributes directly.
        foreach (CadEntityAttributeMap map in tableStyle.GetStyleEntries())
        {
            this.WriteValue(streamContainer, map.BlockHandler());
            this.WriteValue(streamContainer, map.TextHeightHandler());
            this.WriteValue(streamContainer, map.ShapeFlagHandler());
            this.WriteValue(streamContainer, map.ColorHandler());
            this.WriteValue(streamContainer, map.LineTypeHandler());
            this.WriteValue(streamContainer, map.TransparencyHandler());
            this.WriteValue(streamContainer, map.PositionHandler());
            this.WriteValue(streamContainer, map.NormalHandler());
            this.WriteValue(streamContainer, map.NameHandler());
            this.WriteValue(streamContainer, map.ScaleXHandler());
            this.WriteValue(streamContainer, map.ScaleYHandler());
            this.WriteValue(streamContainer, map.ScaleZHandler());
            this.WriteValue(streamContainer, map.RotationHandler());
            this.WriteValue(streamContainer, map.ObliqueHandler());
            this.WriteValue(streamContainer, map.ThicknessHandler());
            this.WriteValue(streamContainer, map.ExtrusionHandler());
            this.WriteValue(streamContainer, map.ClipHandler());
            this.WriteValue(streamContainer, map.CodeHandler());
            this.WriteValue(streamContainer, map.StyleHandler());
            this.WriteValue(streamContainer, map.ViewHandler());
            this.WriteValue(streamContainer, map.VisibilityHandler());
            this.WriteValue(streamContainer, map.FlagHandler());
            this.WriteValue(streamContainer, map.MarkerHandler());
            this.WriteValue(streamContainer, map.SpaceHandler());
            this.WriteValue(streamContainer, map.LayerHandler());
            this.WriteValue(streamContainer, map.AlignmentHandler());
            this.WriteValue(streamContainer, map.OwnerHandler());
        }

        this.WriteExtendedData(streamContainer, tableStyle.GetHeader());
    }

    /// <summary>
    /// Writes seven attributes of the mline style, three codes per element (49, 62 and 6 from its
    /// first, second and third attribute), and then the header extended data. The element values go
    /// through WriteGroupCode, so unlike the attributes above they are written without the
    /// EntityTable or subclass name.
    /// </summary>
    private void WriteHatch(CadMlineStyle mlineStyle, StreamContainer streamContainer)
    {
        string subclassName = StringTable.GetString(1522672655);

        this.WriteAttribute(mlineStyle.EntityTable, streamContainer, CadEntityAttribute.Cad002, this.FormatValue((CadObjectBase)mlineStyle.GetNameField()), subclassName);
        this.WriteAttribute(mlineStyle.EntityTable, streamContainer, CadEntityAttribute.Cad070, this.FormatValue(mlineStyle.GetFlagsField()), subclassName);
        this.WriteAttribute(mlineStyle.EntityTable, streamContainer, CadEntityAttribute.Cad003, this.FormatValue((CadObjectBase)mlineStyle.GetDescriptionField()), subclassName);
        this.WriteAttribute(mlineStyle.EntityTable, streamContainer, CadEntityAttribute.Cad062, this.FormatValue(mlineStyle.GetColorField()), subclassName);
        this.WriteAttribute(mlineStyle.EntityTable, streamContainer, CadEntityAttribute.Cad051, this.FormatValue(mlineStyle.GetXField()), subclassName);
        this.WriteAttribute(mlineStyle.EntityTable, streamContainer, CadEntityAttribute.Cad052, this.FormatValue(mlineStyle.GetYField()), subclassName);
        this.WriteAttribute(mlineStyle.EntityTable, streamContainer, CadEntityAttribute.Cad071, this.FormatValue(mlineStyle.GetCountField()), subclassName);

        foreach (CadAttributeSet attributeSet in mlineStyle.GetEntities())
        {
            // The three codes repeat per element rather than being grouped by code: two elements
            // give 49, 62, 6, 49, 62, 6.
            this.WriteGroupCode(streamContainer, 49.ToString(), this.FormatValue(attributeSet.GetFirstAttribute()), CadAcadVersion.NONE, 3, 1);
            this.WriteGroupCode(streamContainer, 62.ToString(), this.FormatValue(attributeSet.GetSecondAttribute()), CadAcadVersion.NONE, 3, 1);
            this.WriteGroupCode(streamContainer, 6.ToString(), this.FormatValue((CadObjectBase)attributeSet.GetThirdAttribute()), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, mlineStyle.GetHeader());
    }

    /// <summary>
    /// Unlike most writers here, this one emits its own subclass marker (code 100 with the same
    /// text passed to each WriteAttribute). After it come the clip flags, clip points, origin,
    /// normal, front and back clip, thickness, show flags, scale, the scale list and the header
    /// extended data.
    /// </summary>
    private void WriteSpline(CadSpatialFilter spatialFilter, StreamContainer streamContainer)
    {
        string subclassName = StringTable.GetString(1522675297);

        this.WriteGroupCode(streamContainer, 100.ToString(), subclassName, CadAcadVersion.NONE, 3, 1);
        this.WriteAttribute(spatialFilter.EntityTable, streamContainer, CadEntityAttribute.Cad070, this.FormatValue(spatialFilter.GetClipFlags()), subclassName);

        // Each 2D point becomes a 10/20 pair, so three points give 10, 20, 10, 20, 10, 20.
        foreach (CadPoint2D point in spatialFilter.GetClipPoints())
        {
            this.WriteGroupCode(streamContainer, 10.ToString(), this.FormatValue(point.GetX()), CadAcadVersion.NONE, 3, 1);
            this.WriteGroupCode(streamContainer, 20.ToString(), this.FormatValue(point.GetY()), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteAttribute(spatialFilter.EntityTable, streamContainer, CadEntityAttribute.Cad210, this.FormatValue(spatialFilter.GetOrigin().GetX()), subclassName);
        this.WriteAttribute(spatialFilter.EntityTable, streamContainer, CadEntityAttribute.Cad220, this.FormatValue(spatialFilter.GetOrigin().GetY()), subclassName);
        this.WriteAttribute(spatialFilter.EntityTable, streamContainer, CadEntityAttribute.Cad230, this.FormatValue(spatialFilter.GetOrigin().GetZ()), subclassName);
        this.WriteAttribute(spatialFilter.EntityTable, streamContainer, CadEntityAttribute.Cad011, this.FormatValue(spatialFilter.GetNormal().GetX()), subclassName);
        this.WriteAttribute(spatialFilter.EntityTable, streamContainer, CadEntityAttribute.Cad021, this.FormatValue(spatialFilter.GetNormal().GetY()), subclassName);
        this.WriteAttribute(spatialFilter.EntityTable, streamContainer, CadEntityAttribute.Cad031, this.FormatValue(spatialFilter.GetNormal().GetZ()), subclassName);
        this.WriteAttribute(spatialFilter.EntityTable, streamContainer, CadEntityAttribute.Cad071, this.FormatValue(spatialFilter.GetFrontClip()), subclassName);
        this.WriteAttribute(spatialFilter.EntityTable, streamContainer, CadEntityAttribute.Cad072, this.FormatValue(spatialFilter.GetBackClip()), subclassName);
        // Thickness goes through WriteValue between two attribute runs, which places it after
        // Cad072 and before Cad073.
        this.WriteValue(streamContainer, spatialFilter.GetThickness());
        this.WriteAttribute(spatialFilter.EntityTable, streamContainer, CadEntityAttribute.Cad073, this.FormatValue(spatialFilter.GetShowFlags()), subclassName);
        this.WriteAttribute(spatialFilter.EntityTable, streamContainer, CadEntityAttribute.Cad041, this.FormatValue(spatialFilter.GetScale()), subclassName);

        // Every value in the scale list is written under code 40, after the single Cad041 scale.
        foreach (CadDoubleProperty scale in spatialFilter.GetScaleList())
        {
            this.WriteGroupCode(streamContainer, 40.ToString(), this.FormatValue(scale), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, spatialFilter.GetHeader());
    }

    /// <summary>
    /// Writes the geo data's scalar attributes in a fixed order, then two counted loops, then the
    /// header extended data. The counts Cad093 and Cad096 are written just before the loops they
    /// govern, and the loops run on the same count values, so each written count matches the number
    /// of groups that follow it.
    /// </summary>
    private void WriteDimension(GeoDataEntity geoData, StreamContainer streamContainer)
    {
        string subclassName = StringTable.GetString(1522674003);

        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad090, this.FormatValue((CadObjectBase)geoData.GetVersion()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad070, this.FormatValue(geoData.GetCoordinateType()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad330, this.FormatValue((CadObjectBase)geoData.GetHostBlockHandle()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad010, this.FormatValue(geoData.GetReferencePoint().GetX()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad020, this.FormatValue(geoData.GetReferencePoint().GetY()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad030, this.FormatValue(geoData.GetReferencePoint().GetZ()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad011, this.FormatValue(geoData.GetDesignPoint().GetX()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad021, this.FormatValue(geoData.GetDesignPoint().GetY()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad031, this.FormatValue(geoData.GetDesignPoint().GetZ()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad012, this.FormatValue(geoData.GetDesignPlanePoint().GetX()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad022, this.FormatValue(geoData.GetDesignPlanePoint().GetY()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad040, this.FormatValue(geoData.GetHorizontalScale()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad041, this.FormatValue(geoData.GetVerticalScale()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad091, this.FormatValue((CadObjectBase)geoData.GetMeshPointCount()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad092, this.FormatValue((CadObjectBase)geoData.GetMeshFaceCount()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad210, this.FormatValue(geoData.GetSourcePoint().GetX()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad220, this.FormatValue(geoData.GetSourcePoint().GetY()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad230, this.FormatValue(geoData.GetSourcePoint().GetZ()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad095, this.FormatValue((CadObjectBase)geoData.GetSourceUnitCode()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad294, this.FormatValue(geoData.GetHasCoordinateSystem()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad141, this.FormatValue(geoData.GetMinXValue()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad142, this.FormatValue(geoData.GetMaxXValue()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad143, this.FormatValue(geoData.GetScaleValue()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad301, this.FormatValue((CadObjectBase)geoData.GetSourceHandle()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad302, this.FormatValue((CadObjectBase)geoData.GetTargetHandle()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad305, this.FormatValue((CadObjectBase)geoData.GetParameterHandle()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad306, this.FormatValue((CadObjectBase)geoData.GetBindingHandle()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad307, this.FormatValue((CadObjectBase)geoData.GetExtraHandle()), subclassName);
        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad093, this.FormatValue((CadObjectBase)geoData.GetFeatureCount()), subclassName);

        // For each of GetFeatureCount().GetValue52() features, writes the design point as 13/23
        // and the source point as 14/24 from the same index. A count of 2 gives 13, 23, 14, 24,
        // 13, 23, 14, 24. Both point lists must hold at least that many items for the indexing to
        // succeed.
        for (int featureIndex = 0; featureIndex < geoData.GetFeatureCount().GetValue52(); featureIndex++)
        {
            this.WriteGroupCode(streamContainer, 13.ToString(), this.FormatValue(geoData.GetDesignPoints2D()[featureIndex].GetX()), CadAcadVersion.NONE, 3, 1);
            this.WriteGroupCode(streamContainer, 23.ToString(), this.FormatValue(geoData.GetDesignPoints2D()[featureIndex].GetY()), CadAcadVersion.NONE, 3, 1);
            this.WriteGroupCode(streamContainer, 14.ToString(), this.FormatValue(geoData.GetSourcePoints2D()[featureIndex].GetX()), CadAcadVersion.NONE, 3, 1);
            this.WriteGroupCode(streamContainer, 24.ToString(), this.FormatValue(geoData.GetSourcePoints2D()[featureIndex].GetY()), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteAttribute(geoData.EntityTable, streamContainer, CadEntityAttribute.Cad096, this.FormatValue((CadObjectBase)geoData.GetPointCount()), subclassName);

        // Same pattern for GetPointCount(): each index writes 97, 98 and 99 from the labels,
        // descriptions and tags, and each of those lists must be at least that long. A count of
        // zero writes nothing between Cad096 and the extended data.
        for (int pointIndex = 0; pointIndex < geoData.GetPointCount().GetValue52(); pointIndex++)
        {
            this.WriteGroupCode(streamContainer, 97.ToString(), this.FormatValue((CadObjectBase)geoData.GetLabels()[pointIndex]), CadAcadVersion.NONE, 3, 1);
            this.WriteGroupCode(streamContainer, 98.ToString(), this.FormatValue((CadObjectBase)geoData.GetDescriptions()[pointIndex]), CadAcadVersion.NONE, 3, 1);
            this.WriteGroupCode(streamContainer, 99.ToString(), this.FormatValue((CadObjectBase)geoData.GetTags()[pointIndex]), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, geoData.GetHeader());
    }

    /// <summary>
    /// Writes two attributes, the nested settings through WriteSectionGeometry, and then the header
    /// extended data. The whole settings block therefore sits between Cad091 and the extended data.
    /// </summary>
    private void WriteLeader(SectionSettingsObject settingsObject, StreamContainer streamContainer)
    {
        string subclassName = StringTable.GetString(1522673409);

        this.WriteAttribute(settingsObject.EntityTable, streamContainer, CadEntityAttribute.Cad090, this.FormatValue((CadObjectBase)settingsObject.GetPrimaryValue()), subclassName);
        this.WriteAttribute(settingsObject.EntityTable, streamContainer, CadEntityAttribute.Cad091, this.FormatValue((CadObjectBase)settingsObject.GetSecondaryValue()), subclassName);
        this.WriteSectionGeometry(settingsObject.GetSettings(), streamContainer);
        this.WriteExtendedData(streamContainer, settingsObject.GetHeader());
    }

    /// <summary>
    /// Writes four values, one 330 group per extra entity value, four more values, the sub-reader's
    /// WriteSectionSettings block, and last the Group3 value. The Group3 value therefore follows
    /// every dispatcher value.
    /// </summary>
    private void WriteSectionGeometry(CadEntityReader5 reader, StreamContainer streamContainer)
    {
        this.WriteValue(streamContainer, reader.GetPrimaryTextAttribute());
        this.WriteValue(streamContainer, reader.GetIntValue90Attribute());
        this.WriteValue(streamContainer, reader.GetIntValue91Attribute());
        this.WriteValue(streamContainer, reader.GetIntValue92Attribute());

        foreach (CadStringEntry entry in reader.GetExtraEntityValues())
        {
            // Each entry is formatted through its CadObjectBase form. With no extra values,
            // nothing is written between the Cad092 and handle values.
            this.WriteGroupCode(streamContainer, 330.ToString(), this.FormatValue((CadObjectBase)entry), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteValue(streamContainer, reader.GetHandleAttribute());
        this.WriteValue(streamContainer, reader.GetSecondaryTextAttribute());
        this.WriteValue(streamContainer, reader.GetIntValue93Attribute());
        this.WriteValue(streamContainer, reader.GetNestedGroupAttribute());
        this.WriteSectionSettings(reader.GetSubEntityReader(), streamContainer);
        this.WriteValue(streamContainer, reader.GetGroup3Attribute());
    }

    /// <summary>
    /// Writes seventeen dispatcher values in a fixed order that is not sorted by code (090, 091 and
    /// 092 come before 063 and 008). The call sequence alone defines where each value lands in the
    /// output.
    /// </summary>
    private void WriteSectionSettings(CadEntityDispatcher dispatcher, StreamContainer streamContainer)
    {
        this.WriteValue(streamContainer, dispatcher.GetCad090Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad091Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad092Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad063Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad008Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad006Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad040Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad001Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad370Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad070Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad071Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad072Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad002Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad041Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad042Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad043Handler());
        this.WriteValue(streamContainer, dispatcher.GetCad003Handler());
    }

    /// <summary>
    /// Writes the flags and pointer attributes, one 330 group per section in the list using its
    /// GetValue52 text, and then the header extended data. An empty list writes only the two
    /// attributes and the extended data.
    /// </summary>
    private void WriteProxyEntity(CadSectionManager sectionManager, StreamContainer streamContainer)
    {
        string subclassName = StringTable.GetString(1522673454);

        this.WriteAttribute(sectionManager.EntityTable, streamContainer, CadEntityAttribute.Cad070, this.FormatValue(sectionManager.GetFlagsField()), subclassName);
        this.WriteAttribute(sectionManager.EntityTable, streamContainer, CadEntityAttribute.Cad090, this.FormatValue((CadObjectBase)sectionManager.GetPointerField()), subclassName);

        foreach (CadStringEntry entry in sectionManager.GetSectionList())
        {
            this.WriteGroupCode(streamContainer, 330.ToString(), entry.GetValue52(), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, sectionManager.GetHeader());
    }
}
