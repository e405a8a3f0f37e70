/*
 * Serializes several kinds of CAD objects into tagged group-code/value pairs on a StreamContainer,
 * with one private method per object kind in the partial CadDxfWriter class. Each method writes
 * its pairs in a fixed sequence through two routes. WriteAttribute also receives the object's
 * EntityTable and a section key taken from StringTable, while WriteTagValue takes the group code
 * directly as a decimal string. Shared leading pairs live in helpers: WriteSymbolTableHeader and
 * WriteObjectHeader write first, and the caller then adds its own code-100 marker and body. Most
 * writers end with WriteExtendedData on the object's header, and because pairs go out in call
 * order, reordering calls changes the output layout.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

internal sealed partial class CadDxfWriter : IFinalizable
{
    /// <summary>
    /// Writes each scalar under its own attribute, always with the same StringTable key. Two list
    /// loops sit at fixed positions: the entries loop between Cad091 and Cad292, and the items loop
    /// between Cad073 and Cad340. The (CadObjectBase) casts make the compiler choose the
    /// CadObjectBase overload of FormatValue; values without a cast use the overload that matches
    /// their own static type.
    /// </summary>
    private void WriteHatch(CadSunStudy obj, StreamContainer streamContainer)
    {
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad090, this.FormatValue((CadObjectBase)obj.GetVersion()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad001, this.FormatValue((CadObjectBase)obj.GetPrimaryText()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad002, this.FormatValue((CadObjectBase)obj.GetName()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad070, this.FormatValue(obj.GetFlags()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad003, this.FormatValue((CadObjectBase)obj.GetSecondaryText()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad290, this.FormatValue(obj.GetIsEnabled()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad004, this.FormatValue((CadObjectBase)obj.GetTertiaryText()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad291, this.FormatValue(obj.GetIsVisible()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad091, this.FormatValue((CadObjectBase)obj.GetCount()), StringTable.GetString(1522673659));
        // Each entry gives two pairs, primary then secondary. The group code is the attribute
        // enum's integer value as a decimal string, so an attribute whose value is 10 is written
        // as "10". The GetValue52 result is passed straight through without FormatValue. An empty
        // list writes nothing, and the sequence continues with Cad292.
        foreach (CadEntityDefaults entry in obj.GetEntries())
        {
            this.WriteTagValue(
                streamContainer,
                ((int)entry.GetPrimaryAttribute().GetAttribute()).ToString(),
                entry.GetPrimaryAttribute().GetValue52(),
                CadAcadVersion.NONE,
                3,
                1);
            this.WriteTagValue(
                streamContainer,
                ((int)entry.GetSecondaryAttribute().GetAttribute()).ToString(),
                entry.GetSecondaryAttribute().GetValue52(),
                CadAcadVersion.NONE,
                3,
                1);
        }

        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad292, this.FormatValue(obj.GetIsLocked()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad093, this.FormatValue((CadObjectBase)obj.GetWeight()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad094, this.FormatValue((CadObjectBase)obj.GetHeight()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad095, this.FormatValue((CadObjectBase)obj.GetDepth()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad073, this.FormatValue(obj.GetMode()), StringTable.GetString(1522673659));
        // Unlike the entries loop, each item's value goes through FormatValue before writing. Each
        // item gives exactly one pair, with the item's own attribute as the group code.
        foreach (CadBoolEntry item in obj.GetItems())
        {
            this.WriteTagValue(
                streamContainer,
                ((int)item.GetAttribute()).ToString(),
                this.FormatValue(item.GetValue52()),
                CadAcadVersion.NONE,
                3,
                1);
        }

        // The three handle-style values are formatted through the CadObjectBase overload, like the
        // counts above, and keep the order Cad340, Cad341, Cad342.
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad340, this.FormatValue((CadObjectBase)obj.GetHandle()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad341, this.FormatValue((CadObjectBase)obj.GetOwnerHandle()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad342, this.FormatValue((CadObjectBase)obj.GetReactorHandle()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad074, this.FormatValue(obj.GetKind()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad075, this.FormatValue(obj.GetStyle()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad076, this.FormatValue(obj.GetLayer()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad077, this.FormatValue(obj.GetPriority()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad040, this.FormatValue(obj.GetScale()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad293, this.FormatValue(obj.GetIsPlotted()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad294, this.FormatValue(obj.GetIsDefault()), StringTable.GetString(1522673659));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad343, this.FormatValue((CadObjectBase)obj.GetOwner()), StringTable.GetString(1522673659));
        // Extended data from the header is written after every named attribute, so it closes this
        // object's pairs.
        this.WriteExtendedData(streamContainer, obj.GetHeader());
    }

    /// <summary>
    /// Writes the flags pair, then passes the raw byte data to WriteByteChunks with attribute
    /// Cad310 and the argument 254, so the binary payload becomes whatever run of Cad310 pairs that
    /// helper produces. Extended data comes last.
    /// </summary>
    private void WriteImageDefinition(CadVbaProject obj, StreamContainer streamContainer)
    {
        this.WriteAttribute(
            obj.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad090,
            this.FormatValue(obj.GetFlags()),
            StringTable.GetString(1522672933));
        this.WriteByteChunks(obj.GetData(), streamContainer, CadEntityAttribute.Cad310, 254);
        this.WriteExtendedData(streamContainer, obj.GetHeader());
    }

    /// <summary>
    /// Writes two pairs: the vertex count as Cad090, cast so the CadObjectBase overload of
    /// FormatValue applies, then the flags as Cad070, followed by extended data.
    /// </summary>
    private void WriteLayout(WipeoutVariables obj, StreamContainer streamContainer)
    {
        this.WriteAttribute(
            obj.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad090,
            this.FormatValue((CadObjectBase)obj.VertexCount()),
            StringTable.GetString(1522675289));
        this.WriteAttribute(
            obj.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad070,
            this.FormatValue(obj.Flags()),
            StringTable.GetString(1522675289));
        this.WriteExtendedData(streamContainer, obj.GetHeader());
    }

    /// <summary>
    /// Both handles are written as the raw GetValue52 results, without going through FormatValue.
    /// Primary goes under Cad001 and secondary under Cad002, both with the same section key.
    /// </summary>
    private void WriteLine(UnderlayDefinition obj, StreamContainer streamContainer)
    {
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad001, obj.GetPrimaryHandle().GetValue52(), StringTable.GetString(1522673603));
        this.WriteAttribute(
            obj.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad002,
            obj.GetSecondaryHandle().GetValue52(),
            StringTable.GetString(1522673603));

        this.WriteExtendedData(streamContainer, obj.GetHeader());
    }

    /// <summary>
    /// Starts with the two symbol-table header pairs, then a code-100 marker, then one pair per
    /// entry. Each entry pair uses the entry's attribute integer as the code and the formatted
    /// entry as the value, in list order.
    /// </summary>
    private void WritePolyline(MLeaderContextDataObject obj, StreamContainer streamContainer)
    {
        this.WriteSymbolTableHeader(obj, streamContainer);
        // Group code 100 is the DXF subclass marker; the entry pairs that follow belong to the
        // subclass named by the StringTable value.
        this.WriteTagValue(streamContainer, 100.ToString(), StringTable.GetString(1522672890), CadAcadVersion.NONE, 3, 1);
        foreach (CadObjectBase entry in obj.GetEntries())
        {
            this.WriteTagValue(streamContainer, ((int)entry.GetAttribute()).ToString(), this.FormatValue(entry), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, obj.GetHeader());
    }

    /// <summary>
    /// Reads every value back out of obj.EntityTable under the same key it then passes to
    /// WriteAttribute, so the table supplies both the value and where it is recorded. The order is
    /// fixed: Cad340, Cad070, the 010/020/030 and 011/021/031 coordinate triples, Cad040 to Cad043,
    /// then Cad071.
    /// </summary>
    private void WriteDimStyleTable(MTextContextDataAttributes obj, StreamContainer streamContainer)
    {
        this.WriteSymbolTableHeader(obj, streamContainer);
        // The key is fetched once and reused for the marker, every lookup and every WriteAttribute
        // call, so all three stay consistent.
        string type = StringTable.GetString(1522672890);
        this.WriteTagValue(streamContainer, 100.ToString(), type, CadAcadVersion.NONE, 3, 1);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad340, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad340]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad070, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad070]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad010, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad010]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad020, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad020]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad030, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad030]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad011, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad011]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad021, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad021]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad031, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad031]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad040, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad040]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad041, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad041]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad042, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad042]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad043, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad043]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad071, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad071]), type);
        this.WriteExtendedData(streamContainer, obj.GetHeader());
    }

    /// <summary>
    /// Writes the shared leading pairs for WritePolyline, WriteDimStyleTable and
    /// WriteTextStyleTable, whose objects are passed in as CadFlagCodeHandler. It looks up Cad070,
    /// then Cad290, in the entity table under one StringTable key and writes both under that same
    /// key. Callers run it before writing their own code-100 marker.
    /// </summary>
    private void WriteSymbolTableHeader(CadFlagCodeHandler obj, StreamContainer streamContainer)
    {
        this.WriteAttribute(
            obj.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad070,
            this.FormatValue(obj.EntityTable[StringTable.GetString(1522673523)][CadEntityAttribute.Cad070]),
            StringTable.GetString(1522673523));
        this.WriteAttribute(
            obj.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad290,
            this.FormatValue(obj.EntityTable[StringTable.GetString(1522673523)][CadEntityAttribute.Cad290]),
            StringTable.GetString(1522673523));
    }

    /// <summary>
    /// Writes three sections, each opened by a code-100 marker and followed by attributes read from
    /// the entity table under that marker's key. The first holds only Cad340, the second runs from
    /// Cad002 through Cad297 in the listed order, and the third holds the Cad011/021/031 triple.
    /// Each key is kept in a local, so a marker and its lookups always use the same string.
    /// </summary>
    private void WriteTextStyleTable(AlDimObjectContext obj, StreamContainer streamContainer)
    {
        this.WriteSymbolTableHeader(obj, streamContainer);
        string str = StringTable.GetString(1522672890);
        this.WriteTagValue(streamContainer, 100.ToString(), str, CadAcadVersion.NONE, 3, 1);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad340, this.FormatValue(obj.EntityTable[str][CadEntityAttribute.Cad340]), str);
        string text = StringTable.GetString(1522672832);
        this.WriteTagValue(streamContainer, 100.ToString(), text, CadAcadVersion.NONE, 3, 1);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad002, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad002]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad293, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad293]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad010, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad010]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad020, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad020]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad294, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad294]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad140, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad140]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad298, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad298]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad291, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad291]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad070, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad070]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad292, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad292]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad071, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad071]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad280, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad280]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad295, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad295]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad296, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad296]), text);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad297, this.FormatValue(obj.EntityTable[text][CadEntityAttribute.Cad297]), text);
        string type = StringTable.GetString(1522672815);
        this.WriteTagValue(streamContainer, 100.ToString(), type, CadAcadVersion.NONE, 3, 1);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad011, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad011]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad021, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad021]), type);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad031, this.FormatValue(obj.EntityTable[type][CadEntityAttribute.Cad031]), type);

        this.WriteExtendedData(streamContainer, obj.GetHeader());
    }

    /// <summary>
    /// Mixes three ways of writing: WriteTagValue with literal group codes 1, 360 and 331;
    /// WriteAttribute under one StringTable key; and WriteValue, which receives a value object and
    /// no group code here. The vertex-handle loop comes before Cad097 and the child-handle loop
    /// after it, and an empty list writes no pairs for its loop.
    /// </summary>
    private void WriteInsert(CadEntity3 obj, StreamContainer streamContainer)
    {
        // Group code 1 is written directly, bypassing the EntityTable and the section key that the
        // following WriteAttribute calls use.
        this.WriteTagValue(streamContainer, 1.ToString(), obj.GetHandle().GetValue52(), CadAcadVersion.NONE, 3, 1);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad002, obj.GetOwnerHandle().GetValue52(), StringTable.GetString(1522672751));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad003, obj.GetOwnerHandle().GetValue52(), StringTable.GetString(1522672751));
        this.WriteValue(streamContainer, obj.GetFlags());
        foreach (CadStringEntry vertexHandle in obj.GetVertexHandles())
        {
            this.WriteTagValue(streamContainer, 360.ToString(), vertexHandle.GetValue52(), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad097, this.FormatValue((CadObjectBase)obj.GetVertexCount()), StringTable.GetString(1522672751));
        foreach (CadStringEntry childHandle in obj.GetChildHandles())
        {
            this.WriteTagValue(streamContainer, 331.ToString(), childHandle.GetValue52(), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteValue(streamContainer, obj.GetColorIndex());
        this.WriteValue(streamContainer, obj.GetLineWeight());
        this.WriteValue(streamContainer, obj.GetThickness());
        this.WriteValue(streamContainer, obj.GetElevation());
        this.WriteValue(streamContainer, obj.GetScale());
        this.WriteValue(streamContainer, obj.GetMaterial());
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad093, this.FormatValue((CadObjectBase)obj.GetTotalCount()), StringTable.GetString(1522672751));
        // The maps from GetExtendedData are written inline between Cad093 and Cad301, so their
        // records land in the middle of this object's pairs.
        this.WriteHatchBoundaryPaths(obj.GetExtendedData(), streamContainer);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad301, obj.GetParentHandle().GetValue52(), StringTable.GetString(1522672751));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad009, obj.GetDictionaryHandle().GetValue52(), StringTable.GetString(1522672751));
        // The version value goes through FormatValue, while the two handles just above are written
        // raw.
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad098, this.FormatValue(obj.GetVersion().GetValue52()), StringTable.GetString(1522672751));
        this.WriteExtendedData(streamContainer, obj.GetHeader());
    }

    /// <summary>
    /// Writes each map in list order as one record. Only the first pair depends on position: the
    /// last element gets code 7 from GetEntity007, and every earlier element gets code 6 from
    /// GetEntity006. With three maps, indices 0 and 1 write code 6 and index 2 writes code 7. With
    /// one map, only code 7 appears, and an empty list writes nothing.
    /// </summary>
    private void WriteHatchBoundaryPaths(List<CadEntityMap> values, StreamContainer streamContainer)
    {
        for (int i = 0; i < values.Count; i++)
        {
            if (i == values.Count - 1)
            {
                this.WriteTagValue(streamContainer, 7.ToString(), values[i].GetEntity007().GetValue52(), CadAcadVersion.NONE, 3, 1);
            }
            else
            {
                this.WriteTagValue(streamContainer, 6.ToString(), values[i].GetEntity006().GetValue52(), CadAcadVersion.NONE, 3, 1);
            }

            // Codes 93 and 90 are written explicitly with formatted values. The remaining parts go
            // to WriteValue with no explicit code, except the bytes, which become Cad310 chunks
            // through WriteByteChunks with 254.
            this.WriteTagValue(streamContainer, 93.ToString(), this.FormatValue(values[i].GetEntity093().GetValue52()), CadAcadVersion.NONE, 3, 1);
            this.WriteTagValue(streamContainer, 90.ToString(), this.FormatValue(values[i].GetEntity090().GetValue52()), CadAcadVersion.NONE, 3, 1);
            this.WriteValue(streamContainer, values[i].GetEntity001());
            this.WriteValue(streamContainer, values[i].GetEntity091());
            this.WriteValue(streamContainer, values[i].GetEntity140());
            this.WriteValue(streamContainer, values[i].GetEntity330());
            this.WriteValue(streamContainer, values[i].GetEntity092());
            this.WriteByteChunks(values[i].GetEntity310().GetBytes(), streamContainer, CadEntityAttribute.Cad310, 254);
            this.WriteValue(streamContainer, values[i].GetEntity094());
            this.WriteValue(streamContainer, values[i].GetEntity300());
            this.WriteValue(streamContainer, values[i].GetEntity302());
            this.WriteValue(streamContainer, values[i].GetEntity304());
        }
    }

    /// <summary>
    /// Hands the leading pairs to WriteTableRecord, then writes its own code-100 marker and one
    /// pair per child from GetChildren2. Each child pair uses the child's attribute integer as the
    /// code and the formatted child as the value.
    /// </summary>
    private void WriteDimension(CadBlockAlignmentObject obj, StreamContainer streamContainer)
    {
        this.WriteTableRecord(obj, streamContainer);
        this.WriteTagValue(streamContainer, 100.ToString(), StringTable.GetString(1522686196), CadAcadVersion.NONE, 3, 1);
        foreach (CadObjectBase child in obj.GetChildren2())
        {
            this.WriteTagValue(streamContainer, ((int)child.GetAttribute()).ToString(), this.FormatValue(child), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, obj.GetHeader());
    }

    /// <summary>
    /// Builds on WriteObjectHeader and then adds a second code-100 marker and one pair per
    /// reference. The output therefore carries the header's marker first and this writer's marker
    /// after it.
    /// </summary>
    private void WriteExtendedEntity(BlockMoveActionEntity obj, StreamContainer streamContainer)
    {
        this.WriteObjectHeader(obj, streamContainer);
        this.WriteTagValue(streamContainer, 100.ToString(), StringTable.GetString(1522686166), CadAcadVersion.NONE, 3, 1);
        foreach (CadObjectBase reference in obj.GetReferences())
        {
            this.WriteTagValue(streamContainer, ((int)reference.GetAttribute()).ToString(), this.FormatValue(reference), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, obj.GetHeader());
    }

    /// <summary>
    /// Writes the shared leading pairs for WriteExtendedEntity, WriteXrecord and WriteMLeader. It
    /// runs WriteSymbolTableEntry first, then writes its own marker and formatted items, then
    /// copies raw values from header group index 1.
    /// </summary>
    private void WriteObjectHeader(ItemContainerBase obj, StreamContainer streamContainer)
    {
        this.WriteSymbolTableEntry(obj, streamContainer);
        this.WriteTagValue(streamContainer, 100.ToString(), StringTable.GetString(1522686152), CadAcadVersion.NONE, 3, 1);
        foreach (CadObjectBase item in obj.GetItems())
        {
            this.WriteTagValue(streamContainer, ((int)item.GetAttribute()).ToString(), this.FormatValue(item), CadAcadVersion.NONE, 3, 1);
        }

        // Relies on GetGroups() having an entry at index 1. Each value goes out as its raw string
        // with its own entity attribute as the code, without FormatValue.
        foreach (CadEntityValue value in obj.GetHeader().GetGroups()[1].GetValues())
        {
            this.WriteTagValue(streamContainer, ((int)value.GetEntityAttribute()).ToString(), value.GetRawValue(), CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes its output in layers: object-header pairs, then WriteStyleTable's pairs, then this
    /// writer's marker and one pair per scale action. Swapping the first two calls would change the
    /// order of sections in the output.
    /// </summary>
    private void WriteXrecord(BlockScaleActionObject obj, StreamContainer streamContainer)
    {
        this.WriteObjectHeader(obj, streamContainer);
        this.WriteStyleTable(obj, streamContainer);
        this.WriteTagValue(streamContainer, 100.ToString(), StringTable.GetString(1522686118), CadAcadVersion.NONE, 3, 1);
        foreach (CadObjectBase scaleAction in obj.GetScaleActions())
        {
            this.WriteTagValue(streamContainer, ((int)scaleAction.GetAttribute()).ToString(), this.FormatValue(scaleAction), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteExtendedData(streamContainer, obj.GetHeader());
    }

    /// <summary>
    /// After the object header and marker, writes named values under the marker's key. Raw values
    /// from header group index 2 are inserted after Cad072, and the entities of every chain from
    /// GetItems3 after Cad073. Cad301 and Cad302 take the scale values without FormatValue, while
    /// the other values are formatted. The method ends at Cad280 and does not call
    /// WriteExtendedData.
    /// </summary>
    private void WriteMLeader(BlockStretchActionEntity obj, StreamContainer streamContainer)
    {
        this.WriteObjectHeader(obj, streamContainer);
        this.WriteTagValue(streamContainer, 100.ToString(), StringTable.GetString(1522675886), CadAcadVersion.NONE, 3, 1);
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad092, this.FormatValue(obj.GetFirstPoint().GetValue52()), StringTable.GetString(1522675886));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad301, obj.GetFirstScale().GetValue52(), StringTable.GetString(1522675886));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad093, this.FormatValue(obj.GetSecondPoint().GetValue52()), StringTable.GetString(1522675886));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad302, obj.GetSecondScale().GetValue52(), StringTable.GetString(1522675886));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad072, this.FormatValue(obj.GetFirstDistance().GetValue52()), StringTable.GetString(1522675886));
        // Uses group index 2 here, against index 1 in WriteObjectHeader, so the same header
        // supplies pairs at two separate points in this object's output.
        foreach (CadEntityValue value in obj.GetHeader().GetGroups()[2].GetValues())
        {
            this.WriteTagValue(streamContainer, ((int)value.GetEntityAttribute()).ToString(), value.GetRawValue(), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad073, this.FormatValue(obj.GetSecondDistance().GetValue52()), StringTable.GetString(1522675886));
        // The nested loops flatten the chains in order: all entities of the first chain, then all
        // of the second, and so on. Each entity becomes one pair of attribute code and formatted
        // value.
        foreach (EntityChainReader chain in obj.GetItems3())
        {
            foreach (CadObjectBase entity in chain.GetEntities())
            {
                this.WriteTagValue(streamContainer, ((int)entity.GetAttribute()).ToString(), this.FormatValue(entity), CadAcadVersion.NONE, 3, 1);
            }
        }

        // The second angle is written as Cad140 before the first angle as Cad141; this order is
        // part of the output layout.
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad140, this.FormatValue(obj.GetSecondAngle().GetValue52()), StringTable.GetString(1522675886));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad141, this.FormatValue(obj.GetFirstAngle().GetValue52()), StringTable.GetString(1522675886));
        this.WriteAttribute(obj.EntityTable, streamContainer, CadEntityAttribute.Cad280, this.FormatValue(obj.GetThirdDistance().GetValue52()), StringTable.GetString(1522675886));
    }
}
