/*
 * Serializes CAD table records and objects as runs of numeric-code/text-value pairs, each passed
 * to cmfj with the same trailing arguments, in a fixed order per record kind. The record writers
 * build on each other. WriteStyleTableRecord and WriteViewportTableRecord begin with
 * WriteTableRecordHeader, which begins with WriteSymbolTableEntry, which begins with
 * WriteExtensionData, so base fields always come before the sections each layer adds. Single
 * attributes are read from named sections of an entity's EntityTable through WriteAttribute, while
 * header sections picked by index from abao() are copied as raw text. Most object writers end with
 * WriteExtendedData on the entity's header, and binary payloads are split into pairs by
 * WriteByteChunks according to the load mode held in clzy.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

internal sealed partial class CadDxfWriter : IFinalizable
{
    /// <summary>
    /// Writes the symbol-table base first, then a code 100 marker, Cad091 and Cad092 from the
    /// marker's section, every raw value in header section 1, and finally Cad280 and Cad093; moving
    /// a step changes the order in which the pairs appear.
    /// </summary>
    private void WriteLayerTableRecord(CadEntityRegistrar2 entity, SelneNo.StreamContainer stream)
    {
        WriteSymbolTableEntry(entity, stream);
        // 1522675713
        cmfj(stream, 100.ToString(), StringTable.GetString(1522675713), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Each WriteAttribute call reads its value from EntityTable under the same section name
        // that it also passes as its last argument, so the lookup key and that argument must be
        // changed together.
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad091, FormatValue(entity.EntityTable[StringTable.GetString(1522675713)][CadEntityAttribute.Cad091]), StringTable.GetString(1522675713));
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad092, FormatValue(entity.EntityTable[StringTable.GetString(1522675713)][CadEntityAttribute.Cad092]), StringTable.GetString(1522675713));

        // Header values keep their stored raw text and are not run through FormatValue; each
        // pair's code is the integer form of the value's entity attribute.
        foreach (CadEntityValue attribute in entity.GetHeader().abao()[1].befi())
        {
            cmfj(stream, ((int)attribute.GetEntityAttribute()).ToString(), attribute.GetRawValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad280, FormatValue(entity.EntityTable[StringTable.GetString(1522675713)][CadEntityAttribute.Cad280]), StringTable.GetString(1522675713));
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad093, FormatValue(entity.EntityTable[StringTable.GetString(1522675713)][CadEntityAttribute.Cad093]), StringTable.GetString(1522675713));
    }

    /// <summary>
    /// Shared by the style and viewport writers. After the symbol-table base it writes a marker,
    /// the first list, a second marker, header section 1 and then the second list, so section 1
    /// always sits between the two lists.
    /// </summary>
    private void WriteTableRecordHeader(DualListBase entity, SelneNo.StreamContainer stream)
    {
        WriteSymbolTableEntry(entity, stream);
        // 1522675826
        cmfj(stream, 100.ToString(), StringTable.GetString(1522675826), CadConsts.CadAcadVersion.NONE, 3, 1);

        // Each list item supplies its own code from GetAttribute and its text from FormatValue; an
        // empty list writes nothing, but the surrounding markers are still written.
        foreach (CadObjectBase attribute in entity.GetFirstList())
        {
            cmfj(stream, ((int)attribute.GetAttribute()).ToString(), FormatValue(attribute), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        cmfj(stream, 100.ToString(), StringTable.GetString(1522686561), CadConsts.CadAcadVersion.NONE, 3, 1);

        foreach (CadEntityValue attribute in entity.GetHeader().abao()[1].befi())
        {
            cmfj(stream, ((int)attribute.GetEntityAttribute()).ToString(), attribute.GetRawValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        foreach (CadObjectBase attribute in entity.GetSecondList())
        {
            cmfj(stream, ((int)attribute.GetAttribute()).ToString(), FormatValue(attribute), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// WriteTableRecordHeader has already consumed header sections 0 and 1, through
    /// WriteSymbolTableEntry and itself, so this method adds only its marker, the references and
    /// section 2.
    /// </summary>
    private void WriteStyleTableRecord(BlockPointParameter entity, SelneNo.StreamContainer stream)
    {
        WriteTableRecordHeader(entity, stream);
        // 1522686533
        cmfj(stream, 100.ToString(), StringTable.GetString(1522686533), CadConsts.CadAcadVersion.NONE, 3, 1);
        foreach (CadObjectBase attr in entity.GetReferences())
        {
            cmfj(stream, ((int)attr.GetAttribute()).ToString(), FormatValue(attr), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        // Header section 2 is read only here, so the index-to-layer pairing is 0 for the
        // symbol-table entry, 1 for the table header and 2 for the style.
        foreach (CadEntityValue attribute in entity.GetHeader().abao()[2].befi())
        {
            cmfj(stream, ((int)attribute.GetEntityAttribute()).ToString(), attribute.GetRawValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// The viewport variant adds one marker and its parameters after the shared header, and writes
    /// no further header section and no extended data.
    /// </summary>
    private void WriteViewportTableRecord(CadBlockVisibility entity, SelneNo.StreamContainer stream)
    {
        WriteTableRecordHeader(entity, stream);
        // 1522686523
        cmfj(stream, 100.ToString(), StringTable.GetString(1522686523), CadConsts.CadAcadVersion.NONE, 3, 1);
        foreach (CadObjectBase attr in entity.GetParameters())
        {
            cmfj(stream, ((int)attr.GetAttribute()).ToString(), FormatValue(attr), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// The innermost step of the record chain writes only the paths, each coded by its attribute
    /// and with no marker, so they always come before the symbol-table marker.
    /// </summary>
    private void WriteExtensionData(PathListOwner entity, SelneNo.StreamContainer stream)
    {
        foreach (CadObjectBase attr in entity.GetPaths())
        {
            cmfj(stream, ((int)attr.GetAttribute()).ToString(), FormatValue(attr), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes the extension paths, the entry marker, Cad300, Cad098 and Cad099 from the marker's
    /// section, and then header section 0; every record writer built on this method therefore opens
    /// with this block.
    /// </summary>
    private void WriteSymbolTableEntry(CadSymbolTableEntry entity, SelneNo.StreamContainer stream)
    {
        WriteExtensionData(entity, stream);
        // 1522675765
        cmfj(stream, 100.ToString(), StringTable.GetString(1522675765), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad300, FormatValue(entity.EntityTable[StringTable.GetString(1522675765)][CadEntityAttribute.Cad300]), StringTable.GetString(1522675765));
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad098, FormatValue(entity.EntityTable[StringTable.GetString(1522675765)][CadEntityAttribute.Cad098]), StringTable.GetString(1522675765));
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad099, FormatValue(entity.EntityTable[StringTable.GetString(1522675765)][CadEntityAttribute.Cad099]), StringTable.GetString(1522675765));

        foreach (CadEntityValue attribute in entity.GetHeader().abao()[0].befi())
        {
            cmfj(stream, ((int)attribute.GetEntityAttribute()).ToString(), attribute.GetRawValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Three attributes, all read from the same EntityTable section, come before the extended data;
    /// this method writes no marker.
    /// </summary>
    private void WriteBlockHeader(DbColorObject entity, SelneNo.StreamContainer stream)
    {
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad062, FormatValue(entity.EntityTable[StringTable.GetString(1522675220)][CadEntityAttribute.Cad062]), StringTable.GetString(1522675220));
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad420, FormatValue(entity.EntityTable[StringTable.GetString(1522675220)][CadEntityAttribute.Cad420]), StringTable.GetString(1522675220));
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad430, FormatValue(entity.EntityTable[StringTable.GetString(1522675220)][CadEntityAttribute.Cad430]), StringTable.GetString(1522675220));
        WriteExtendedData(stream, entity.GetHeader());
    }

    /// <summary>
    /// Secondary links are written before the marker and primary links after it; swapping the two
    /// loops would move the marker relative to both lists.
    /// </summary>
    private void WriteLinetypeTableRecord(AssocNetworkEntity entity, SelneNo.StreamContainer stream)
    {
        foreach (CadObjectBase attr in entity.GetSecondaryLinks())
        {
            cmfj(stream, ((int)attr.GetAttribute()).ToString(), FormatValue(attr), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        // 1522686468
        cmfj(stream, 100.ToString(), StringTable.GetString(1522686468), CadConsts.CadAcadVersion.NONE, 3, 1);
        foreach (CadObjectBase attr in entity.GetPrimaryLinks())
        {
            cmfj(stream, ((int)attr.GetAttribute()).ToString(), FormatValue(attr), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        WriteExtendedData(stream, entity.GetHeader());
    }

    /// <summary>
    /// The marker is repeated ahead of every group. Two groups of three items give marker, three
    /// pairs, marker, three pairs; an empty group still yields a lone marker, and no groups yields
    /// no marker at all.
    /// </summary>
    private void WriteDimensionStyle(CadBreakData entity, SelneNo.StreamContainer stream)
    {
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad070, FormatValue(entity.EntityTable[StringTable.GetString(1522676402)][CadEntityAttribute.Cad070]), StringTable.GetString(1522676402));
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad330, FormatValue(entity.EntityTable[StringTable.GetString(1522676402)][CadEntityAttribute.Cad330]), StringTable.GetString(1522676402));
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad090, FormatValue(entity.EntityTable[StringTable.GetString(1522676402)][CadEntityAttribute.Cad090]), StringTable.GetString(1522676402));
        // 1522686717
        foreach (List<CadObjectBase> sideVertices in entity.Groups())
        {
            cmfj(stream, 100.ToString(), StringTable.GetString(1522686717), CadConsts.CadAcadVersion.NONE, 3, 1);
            foreach (CadObjectBase vertex in sideVertices)
            {
                cmfj(stream, ((int)vertex.GetAttribute()).ToString(), FormatValue(vertex), CadConsts.CadAcadVersion.NONE, 3, 1);
            }
        }
        WriteExtendedData(stream, entity.GetHeader());
    }

    /// <summary>
    /// The four scalar attributes come from accessors rather than EntityTable lookups, and the
    /// Cad330 value is passed as returned, without FormatValue. Each reader is then written in full
    /// before the extended data.
    /// </summary>
    private void WriteLayoutObject(CadDimAssociation entity, SelneNo.StreamContainer stream)
    {
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad330, entity.bqfx(), StringTable.GetString(1522673050));
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad090, FormatValue(entity.bqfz()), StringTable.GetString(1522673050));
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad070, FormatValue(entity.bqgb()), StringTable.GetString(1522673050));
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad071, FormatValue(entity.bqgd()), StringTable.GetString(1522673050));
        foreach (CadEntityReader4 reader in entity.bqfv())
        {
            WriteTableEntryFields(reader, stream);
        }
        WriteExtendedData(stream, entity.GetHeader());
    }

    /// <summary>
    /// Writes one reader's fields in a fixed sequence: code 1 text, the color, one 331 pair per
    /// child, four scalar values, the coordinate triple, one 332 pair per extra item, and four more
    /// values.
    /// </summary>
    private void WriteTableEntryFields(CadEntityReader4 reader, SelneNo.StreamContainer stream)
    {
        cmfj(stream, 1.ToString(), reader.GetText(), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteValue(stream, reader.GetColor());
        foreach (CadStringEntry child in reader.GetChildren())
        {
            cmfj(stream, 331.ToString(), child.GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        WriteValue(stream, reader.GetElevation());
        WriteValue(stream, reader.GetPosition());
        WriteValue(stream, reader.GetTag());
        WriteValue(stream, reader.GetFlag());
        // The coordinate goes out as codes 10, 20 and 30 in that order, the DXF pattern for the
        // three components of a point.
        cmfj(stream, 10.ToString(), FormatValue(reader.GetCoordinates().cdav()), CadConsts.CadAcadVersion.NONE, 3, 1);
        cmfj(stream, 20.ToString(), FormatValue(reader.GetCoordinates().cdax()), CadConsts.CadAcadVersion.NONE, 3, 1);
        cmfj(stream, 30.ToString(), FormatValue(reader.GetCoordinates().cdom()), CadConsts.CadAcadVersion.NONE, 3, 1);
        foreach (CadStringEntry extraItem in reader.GetExtraItems())
        {
            cmfj(stream, 332.ToString(), extraItem.GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        WriteValue(stream, reader.GetThickness());
        WriteValue(stream, reader.GetScale());
        WriteValue(stream, reader.GetHandle());
        WriteValue(stream, reader.GetOffset());
    }

    /// <summary>
    /// Writes only the version, as Cad070 under a single section name, before the extended data.
    /// </summary>
    private void WriteGroupObject(CadDynamicBlockPurgeEntity entity, SelneNo.StreamContainer stream)
    {
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad070, FormatValue(entity.GetVersion()), StringTable.GetString(1522676716));
        WriteExtendedData(stream, entity.GetHeader());
    }

    /// <summary>
    /// Unlike the attribute-coded lists, each node here carries its own code through GetCode and
    /// its text as stored.
    /// </summary>
    private void WriteDictionaryEntries(EvaluationGraphObject entity, SelneNo.StreamContainer stream)
    {
        foreach (CadEntityValue attr in entity.GetGraphNodes())
        {
            cmfj(stream, attr.GetCode().ToString(), attr.GetRawValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        WriteExtendedData(stream, entity.GetHeader());
    }

    /// <summary>
    /// Writes the table name as code 330, then one 331 pair per item, each followed by the pending
    /// item at the same index if there is one. Three items and one pending item give 330, 331, 5,
    /// 331, 331; pending items past the item count are never written.
    /// </summary>
    private void WriteMultilineStyleData(CadSortEntitiesTable entity, SelneNo.StreamContainer stream)
    {
        cmfj(stream, 330.ToString(), entity.GetTableName(), CadConsts.CadAcadVersion.NONE, 3, 1);
        for (int i = 0; i < entity.GetItems().Count; i++)
        {
            cmfj(stream, 331.ToString(), entity.GetItems()[i].GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
            // The count check keeps the index within the pending list when that list is shorter
            // than the item list.
            if (entity.GetPendingItems().Count > i)
            {
                cmfj(stream, 5.ToString(), entity.GetPendingItems()[i].GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
            }
        }
        WriteExtendedData(stream, entity.GetHeader());
    }

    /// <summary>
    /// Writes the field data as Cad090, one 330 pair per field and a closing pair whose code and
    /// text both come from StringTable, then the extended data.
    /// </summary>
    private void WriteMlineData(CadFieldListEntity entity, SelneNo.StreamContainer stream)
    {
        // 90
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad090, FormatValue((CadObjectBase)entity.GetFieldData()), StringTable.GetString(1522674019));
        foreach (CadStringEntry hard in entity.GetFields())
        {
            cmfj(stream, 330.ToString(), hard.GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        // 1522686677
        cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522686677), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteExtendedData(stream, entity.GetHeader());
    }

    /// <summary>
    /// Each subentity becomes one code 90 pair; an empty collection leaves only the extended data.
    /// </summary>
    private void WriteHandleList(PersistentSubentityManager entity, SelneNo.StreamContainer stream)
    {
        foreach (CadInt32EntityProperty subentity in entity.GetSubentities())
        {
            // 90
            cmfj(stream, 90.ToString(), FormatValue(subentity.GetValue52()), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        WriteExtendedData(stream, entity.GetHeader());
    }

    private void WriteTypedObjectData(CadAssocPersSubentManager entity, SelneNo.StreamContainer stream)
    {
        // The handle list is written here without its extended data, which this method writes
        // once after code 290.
        foreach (CadInt32EntityProperty subentity in entity.GetSubentities())
        {
            // 90
            cmfj(stream, 90.ToString(), FormatValue(subentity.GetValue52()), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        // Cad290 is written only after the whole run of code 90 pairs, and the extended data
        // follows it.
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad290, FormatValue(entity.GetSubentManager()), StringTable.GetString(1522673495));
        WriteExtendedData(stream, entity.GetHeader());
    }

    private void WriteEntityCommonData(CadEntity8 entity, SelneNo.StreamContainer stream)
    {
        // The cast throws InvalidCastException when the entity is not a EldeTixDefEntity, so this
        // writer must be dispatched only for that type.
        var sortEntsTableEntry = (EldeTixDefEntity)entity;

        // All eight attributes share one section name and go out in the order Cad090, Cad001,
        // Cad010, Cad020, Cad011, Cad021, Cad280, Cad281; only the file name is passed without
        // FormatValue.
        WriteAttribute(sortEntsTableEntry.EntityTable, stream, CadEntityAttribute.Cad090, FormatValue(sortEntsTableEntry.GetVersion()), StringTable.GetString(1522675525));
        WriteAttribute(sortEntsTableEntry.EntityTable, stream, CadEntityAttribute.Cad001, sortEntsTableEntry.GetImageFileName(), StringTable.GetString(1522675525));
        WriteAttribute(sortEntsTableEntry.EntityTable, stream, CadEntityAttribute.Cad010, FormatValue(sortEntsTableEntry.GetPrimaryX()), StringTable.GetString(1522675525));
        WriteAttribute(sortEntsTableEntry.EntityTable, stream, CadEntityAttribute.Cad020, FormatValue(sortEntsTableEntry.GetPrimaryY()), StringTable.GetString(1522675525));
        WriteAttribute(sortEntsTableEntry.EntityTable, stream, CadEntityAttribute.Cad011, FormatValue(sortEntsTableEntry.GetSecondaryX()), StringTable.GetString(1522675525));
        WriteAttribute(sortEntsTableEntry.EntityTable, stream, CadEntityAttribute.Cad021, FormatValue(sortEntsTableEntry.GetSecondaryY()), StringTable.GetString(1522675525));
        WriteAttribute(sortEntsTableEntry.EntityTable, stream, CadEntityAttribute.Cad280, FormatValue(sortEntsTableEntry.GetClipState()), StringTable.GetString(1522675525));
        WriteAttribute(sortEntsTableEntry.EntityTable, stream, CadEntityAttribute.Cad281, FormatValue(sortEntsTableEntry.GetBrightness()), StringTable.GetString(1522675525));
        WriteExtendedData(stream, entity.GetHeader());
    }

    /// <summary>
    /// The cast throws InvalidCastException for any entity that is not a CadIdBufferObject, and
    /// each of its items then becomes one 330 pair.
    /// </summary>
    private void WriteReactorData(CadEntity8 entity, SelneNo.StreamContainer stream)
    {
        var tableEntry = (CadIdBufferObject)entity;
        foreach (CadStringEntry item in tableEntry.GetItems())
        {
            // 330
            cmfj(stream, 330.ToString(), item.GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        WriteExtendedData(stream, entity.GetHeader());
    }

    /// <summary>
    /// The cast requires a CadLayerRecord. The output is code 40, a marker, and one code 8 pair per
    /// entry with optional 360 and 90 pairs at the same index. Two entries, one sub-entry and no
    /// extras give 40, marker, 8, 360, 8.
    /// </summary>
    private void WriteVertexList(CadEntity8 entity, SelneNo.StreamContainer stream)
    {
        CadLayerRecord tableEntry = (CadLayerRecord)entity;
        cmfj(stream, 40.ToString(), FormatValue(tableEntry.GetThickness()), CadConsts.CadAcadVersion.NONE, 3, 1);

        // As with the other marker pairs in this class, both the code and the text come from
        // StringTable rather than from a literal number.
        cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522675484), CadConsts.CadAcadVersion.NONE, 3, 1);

        for (int i = 0; i < tableEntry.GetEntries().Count; i++)
        {
            cmfj(stream, 8.ToString(), tableEntry.GetEntries()[i].GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
            if (tableEntry.GetSubEntries().Count > i)
            {
                cmfj(stream, 360.ToString(), tableEntry.GetSubEntries()[i].GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
            }
            if (tableEntry.GetExtras().Count > i)
            {
                // 90
                cmfj(stream, 90.ToString(), FormatValue((CadObjectBase)tableEntry.GetExtras()[i]), CadConsts.CadAcadVersion.NONE, 3, 1);
            }
        }

        WriteExtendedData(stream, entity.GetHeader());
    }

    /// <summary>
    /// The cast requires a CadProxyObject. Counts and flags come first, then optional auxiliary
    /// bytes as Cad311 chunks, the face count, the main bytes as Cad310 chunks, the extra entries
    /// and the loop count, followed by three conditional marker blocks and the extended data.
    /// </summary>
    private void WriteDimensionData(CadEntity8 entity, SelneNo.StreamContainer stream)
    {
        var tableEntry = (CadProxyObject)entity;

        cmfj(stream, 90.ToString(), FormatValue(tableEntry.GetVertexCount()), CadConsts.CadAcadVersion.NONE, 3, 1);
        cmfj(stream, 91.ToString(), FormatValue(tableEntry.GetEdgeCount()), CadConsts.CadAcadVersion.NONE, 3, 1);
        cmfj(stream, 95.ToString(), FormatValue(tableEntry.GetCoedgeCount()), CadConsts.CadAcadVersion.NONE, 3, 1);
        cmfj(stream, 70.ToString(), FormatValue(tableEntry.GetFlags()), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteValue(stream, tableEntry.GetPrimaryHandle());
        // Empty auxiliary data skips the call. The main binary data below is passed
        // unconditionally, and WriteByteChunks writes nothing for an empty array.
        if (tableEntry.GetAuxBinaryData().adco().Length > 0)
        {
            this.WriteByteChunks(tableEntry.GetAuxBinaryData().adco(), stream, CadEntityAttribute.Cad311, 254);
        }
        // 93
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad093, FormatValue(tableEntry.GetFaceCount()), StringTable.GetString(1522676318));
        WriteValue(stream, tableEntry.GetSecondaryHandle());
        WriteByteChunks(tableEntry.GetBinaryData(), stream, CadEntityAttribute.Cad310, 254);
        foreach (CadStringEntry extraEntry in tableEntry.GetExtraEntries())
        {
            cmfj(stream, ((int)extraEntry.GetAttribute()).ToString(), extraEntry.GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        WriteAttribute(entity.EntityTable, stream, CadEntityAttribute.Cad094, FormatValue(tableEntry.GetLoopCount()), StringTable.GetString(1522676318));

        // The block for this section is written only if at least one of its values reports
        // IsLocked; the scan stops at the first such value.
        bool hasLocked = false;
        foreach (CadObjectBase value in tableEntry.EntityTable[StringTable.GetString(1522676276)].Values)
        {
            if (value.IsLocked())
            {
                hasLocked = true;
                break;
            }
        }
        if (hasLocked)
        {
            cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676276), CadConsts.CadAcadVersion.NONE, 3, 1);
            // Whenever any value is locked, these three lookups need the section to hold Cad281,
            // Cad003 and Cad350.
            WriteValue(stream, tableEntry.EntityTable[StringTable.GetString(1522676276)][CadEntityAttribute.Cad281]);
            WriteValue(stream, tableEntry.EntityTable[StringTable.GetString(1522676276)][CadEntityAttribute.Cad003]);
            WriteValue(stream, tableEntry.EntityTable[StringTable.GetString(1522676276)][CadEntityAttribute.Cad350]);
            cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522686794), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        // A flagged entry adds two marker pairs with no values between them.
        if (tableEntry.GetIsFlagged())
        {
            cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522687581), CadConsts.CadAcadVersion.NONE, 3, 1);
            cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522686229), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        // The reactor marker is written only when at least one reactor exists, so an empty list
        // adds nothing.
        if (tableEntry.GetReactors().Count > 0)
        {
            cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676654), CadConsts.CadAcadVersion.NONE, 3, 1);
            foreach (CadObjectBase value in tableEntry.GetReactors())
            {
                cmfj(stream, ((int)value.GetAttribute()).ToString(), FormatValue(value), CadConsts.CadAcadVersion.NONE, 3, 1);
            }
        }
        WriteExtendedData(stream, tableEntry.GetHeader());
    }

    /// <summary>
    /// The cast requires a CadEntityRegistrar. Every entry of one EntityTable section is written in
    /// the section's enumeration order, each coded by the integer form of its key.
    /// </summary>
    private void WriteExtendedDataMap(CadEntity8 entity, SelneNo.StreamContainer stream)
    {
        CadEntityRegistrar keysToAttributes = (CadEntityRegistrar)entity;

        foreach (KeyValuePair<CadEntityAttribute, CadObjectBase> pair in keysToAttributes.EntityTable[StringTable.GetString(1522676654)])
        {
            cmfj(stream, ((int)pair.Key).ToString(), FormatValue(pair.Value), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        WriteExtendedData(stream, keysToAttributes.GetHeader());
    }

    /// <summary>
    /// Splits data into pairs that all carry the given attribute's code. In the R2002 and R2010
    /// load modes, chunkSize is halved and each byte is formatted with a format string from
    /// StringTable, one for Cad090 and Cad070 and another for all other attributes. In the other
    /// modes each byte becomes a single char.
    /// </summary>
    internal void WriteByteChunks(byte[] data, SelneNo.StreamContainer stream, CadEntityAttribute attribute, int chunkSize)
    {
        int index = 0;

        string chunk = string.Empty;
        if (this.clzy.GetLoadMode() == CadVersionKind.R2002
            || this.clzy.GetLoadMode() == CadVersionKind.R2010)
        {
            // With chunkSize 254 the limit becomes 127 bytes per pair, so 300 bytes give pairs
            // after bytes 127 and 254 and a final pair holding the last 46. A chunkSize below 2
            // halves to 0, and the modulo then throws DivideByZeroException.
            chunkSize /= 2;
            while (index < data.Length)
            {
                if (attribute == CadEntityAttribute.Cad090 || attribute == CadEntityAttribute.Cad070)
                {
                    chunk += data[index].ToString(StringTable.GetString(1522686657));
                }
                else
                {
                    chunk += data[index].ToString(StringTable.GetString(1522883978));
                }
                index++;
                if (index % chunkSize == 0)
                {
                    cmfj(stream, ((int)attribute).ToString(), chunk, CadConsts.CadAcadVersion.NONE, 3, 1);
                    chunk = string.Empty;
                }
            }
        }
        else
        {
            // Each byte maps to the char with the same numeric value. With chunkSize 254, 300
            // bytes give one 254-char pair and a 46-char remainder pair; a chunkSize of 0 throws
            // on the modulo.
            while (index < data.Length)
            {
                chunk += ((char)data[index]).ToString();
                index++;
                if (index % chunkSize == 0)
                {
                    cmfj(stream, ((int)attribute).ToString(), chunk, CadConsts.CadAcadVersion.NONE, 3, 1);
                    chunk = string.Empty;
                }
            }
        }

        // Flushes the remainder. When the length is an exact multiple of the chunk size the chunk
        // was just reset, so no empty pair is written; empty data writes nothing at all.
        if (!string.IsNullOrEmpty(chunk))
        {
            cmfj(stream, ((int)attribute).ToString(), chunk, CadConsts.CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// For each group this writes code 2 with the group name, the members' code/value pairs, and
    /// then that group's viewport extended data under attributeName, so each group's output stays
    /// contiguous.
    /// </summary>
    private void WriteNestedEntries(SelneNo.StreamContainer stream, List<EntityGroupReader> groups, string attributeName)
    {
        foreach (EntityGroupReader group in groups)
        {
            cmfj(stream, 2.ToString(), group.GetGroupName(), CadConsts.CadAcadVersion.NONE, 3, 1);
            foreach (CadEntityValue member in group.GetMembers())
            {
                cmfj(stream, member.GetCode().ToString(), member.GetRawValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
            }
            WriteExtendedData(group.GetViewport(), attributeName, stream);
        }
    }
}
