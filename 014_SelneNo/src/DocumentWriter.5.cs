/*
 * Turns several kinds of in-memory CAD objects into DXF group-code/value pairs, with one private
 * writer per object kind in this part of DocumentWriter. Shared helpers stack into prefixes:
 * WriteItems feeds WriteTagList, which WriteViewport, WriteBasicInfo and WriteObject call first,
 * and the type-specific writers then call one of those before adding their own subclass marker
 * (group code 100) and fields. Values come from three places: typed getters formatted by
 * FormatValue, the entity's EntriesByHandle table keyed by subclass name and then group code, and
 * the raw attribute lists in XdataContainer.Xdatas. Those lists are read by index, with 0, 1 and 2
 * used by successive layers. Subclass names and some group codes are produced at run time by
 * StringDecoder.DecodeString from numeric ids. Because the output is a flat stream, the order of
 * calls inside each method is the order of the pairs in the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo;

/// <summary>
/// Saving entity file converter from internal representation to DXF
/// </summary>
internal sealed partial class DocumentWriter
{
    /// <summary>
    /// Writes the shared marker-shape prefix through WriteBasicInfo, then one more subclass marker,
    /// then every item from GetItems, using each item's Type cast to int as its group code.
    /// </summary>
    private void WriteSummary(BlockLinearParametersRecord entity, StreamContainer sw)
    {
        WriteBasicInfo(entity, sw);
        // The marker must come before the items so a reader attaches them to this subclass rather
        // than to the one WriteBasicInfo ended with.
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312935227), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase item in entity.GetItems())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Builds the prefix shared by marker-shaped objects, which WriteSummary and WriteDocument
    /// extend. The order is the tag-list block, a subclass marker with the start and end marker
    /// values under 280 and 281, a second subclass marker, the raw attributes of Xdatas[1], and
    /// finally the GetElements items.
    /// </summary>
    private void WriteBasicInfo(MarkerShapeBase entity, StreamContainer sw)
    {
        WriteTagList(entity, sw);
        // Decoded once and reused, so the marker line and both property lookups that follow name
        // the same subclass. WriteObject decodes the same id for its first marker.
        string subclass = StringDecoder.DecodeString(312961984);
        WriteField(sw, 100.ToString(), subclass, AutoCadVersion.NONE, 3, 1);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad280, FormatValue(entity.GetStartMarker().Value), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad281, FormatValue(entity.GetEndMarker().Value), subclass);
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312935130), AutoCadVersion.NONE, 3, 1);
        // Index 1 holds the raw pairs for this level, because WriteTagList has already consumed
        // index 0. Each attribute is written verbatim, with its Attribute enum as the code and its
        // stored string as the value.
        foreach (CadAttribute attribute in entity.XdataContainer.Xdatas[1].DataList)
        {
            WriteField(sw, ((int)attribute.Attribute).ToString(), attribute.Value, AutoCadVersion.NONE, 3, 1);
        }
        foreach (ValueDescriptorBase item in entity.GetElements())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes the cell size under code 40 against a decoded subclass name, then a single field
    /// whose group code and value both come from decoded strings, then the extended data.
    /// </summary>
    private void WriteSectionInfo(SpatialIndexObject entity, StreamContainer sw)
    {
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad040, FormatValue(entity.GetCellSize()), StringDecoder.DecodeString(312963180));
        WriteField(sw, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963530), AutoCadVersion.NONE, 3, 1);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes two code-90 counts, then one pair of fields per entry. The loop bound is the
    /// secondary palette's Value, so GetSelectedItems and GetPendingItems need at least that many
    /// entries each.
    /// </summary>
    private void WriteLightList(LightListView entity, StreamContainer sw)
    {
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad090, FormatValue((ValueDescriptorBase)entity.GetPrimaryPalette()), StringDecoder.DecodeString(312934754));
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad090, FormatValue((ValueDescriptorBase)entity.GetSecondaryPalette()), StringDecoder.DecodeString(312934754));
        // For example, a secondary value of 2 emits 5, 1, 5, 1, taking the selected and pending
        // entries at indexes 0 and 1 in turn.
        for (int index = 0; index < entity.GetSecondaryPalette().Value; index++)
        {
            WriteField(sw, 5.ToString(), entity.GetSelectedItems()[index].Value, AutoCadVersion.NONE, 3, 1);
            WriteField(sw, 1.ToString(), entity.GetPendingItems()[index].Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes the common block from WriteCommonProperties first, then its own subclass marker and
    /// fields, and the extended data last.
    /// </summary>
    private void WriteLayoutRecord(DwgLayoutRecord entity, StreamContainer sw)
    {
        WriteCommonProperties(entity, sw);
        string subclass = StringDecoder.DecodeString(312960731);
        // The group code for this marker comes from a decoded string rather than from a literal
        // number.
        WriteField(sw, StringDecoder.DecodeString(312479576), subclass, AutoCadVersion.NONE, 3, 1);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad001, entity.GetTitle(), subclass);
        // The style enum is narrowed to short before formatting, so it is written as a 16-bit
        // integer value.
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad070, FormatValue((short)entity.GetStyle()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad071, FormatValue(entity.GetCount()), subclass);
        // Points are split into one pair per component. The codes follow a pattern in which the
        // last digit names the point and the leading 1, 2 or 3 picks X, Y or Z. The left and right
        // bindings are written in 2D only, with no Z code.
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad010, FormatValue(entity.GetLeftBinding().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad020, FormatValue(entity.GetLeftBinding().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad011, FormatValue(entity.GetRightBinding().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad021, FormatValue(entity.GetRightBinding().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad012, FormatValue(entity.GetXBinding().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad022, FormatValue(entity.GetXBinding().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad032, FormatValue(entity.GetXBinding().Z), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad014, FormatValue(entity.GetYBinding().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad024, FormatValue(entity.GetYBinding().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad034, FormatValue(entity.GetYBinding().Z), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad015, FormatValue(entity.GetZBinding().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad025, FormatValue(entity.GetZBinding().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad035, FormatValue(entity.GetZBinding().Z), subclass);
        // The scale sits between the Z binding and the U binding, so its position in the output is
        // fixed by this order and not by its code number.
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad146, FormatValue(entity.GetScale()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad013, FormatValue(entity.GetUBinding().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad023, FormatValue(entity.GetUBinding().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad033, FormatValue(entity.GetUBinding().Z), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad016, FormatValue(entity.GetVBinding().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad026, FormatValue(entity.GetVBinding().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad036, FormatValue(entity.GetVBinding().Z), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad017, FormatValue(entity.GetWBinding().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad027, FormatValue(entity.GetWBinding().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad037, FormatValue(entity.GetWBinding().Z), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad076, FormatValue((short)entity.GetMode()), subclass);
        // The string values under codes 330 to 346 are passed through without FormatValue.
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad330, entity.GetLabel(), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad331, entity.GetName(), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad345, entity.GetNote(), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad346, entity.GetDescription2(), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad333, entity.GetPath(), subclass);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes the common property block and then the extended data, with no subclass marker of its
    /// own.
    /// </summary>
    private void WriteLayer(ShapeSettings3 entity, StreamContainer sw)
    {
        WriteCommonProperties(entity, sw);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Emits the shared property block for ShapeSettings3 and for callers such as
    /// WriteLayoutRecord. It writes no subclass marker itself, so any marker has to come from the
    /// caller before this call. The labels, values, sizes, 2D groups and choices each go under a
    /// fixed code against one decoded subclass name.
    /// </summary>
    private void WriteCommonProperties(ShapeSettings3 entity, StreamContainer sw)
    {
        string subclass = StringDecoder.DecodeString(312960816);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad001, entity.GetLabelOne(), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad002, entity.GetLabelTwo(), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad004, entity.GetLabelThree(), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad006, entity.GetLabelFour(), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad040, FormatValue(entity.GetValueOne()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad041, FormatValue(entity.GetValueTwo()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad042, FormatValue(entity.GetValueThree()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad043, FormatValue(entity.GetValueFour()), subclass);
        // Width and height are both read from the object that GetContainer returns, under codes 44
        // and 45.
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad044, FormatValue(entity.GetContainer().GetWidth()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad045, FormatValue(entity.GetContainer().GetHeight()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad046, FormatValue(entity.GetGroupOne().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad047, FormatValue(entity.GetGroupOne().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad048, FormatValue(entity.GetGroupTwo().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad049, FormatValue(entity.GetGroupTwo().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad140, FormatValue(entity.GetGroupThree().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad141, FormatValue(entity.GetGroupThree().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad142, FormatValue(entity.GetValueFive()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad143, FormatValue(entity.GetValueSix()), subclass);
        // Choice values are enums cast to short before formatting, the same way WriteLayoutRecord
        // writes its style and mode.
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad070, FormatValue((short)entity.GetChoiceOne()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad072, FormatValue((short)entity.GetChoiceTwo()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad073, FormatValue((short)entity.GetChoiceThree()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad074, FormatValue((short)entity.GetChoiceFour()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad007, entity.GetLabelFive(), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad075, FormatValue((short)entity.GetChoiceFive()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad147, FormatValue(entity.GetValueSeven()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad076, FormatValue((short)entity.GetChoiceSix()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad077, FormatValue((short)entity.GetChoiceSeven()), subclass);
        // This value is already short, so no cast is needed before FormatValue.
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad078, FormatValue(entity.GetShortValue()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad148, FormatValue(entity.GetGroupFour().X), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad149, FormatValue(entity.GetGroupFour().Y), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad333, entity.GetDescription(), subclass);
    }

    /// <summary>
    /// Writes a marker whose group code and name are both decoded strings, then each layer name
    /// from GetLayers under code 8, then the extended data. An empty layer list leaves only the
    /// marker.
    /// </summary>
    private void WriteStrings(LayerFilter entity, StreamContainer sw)
    {
        WriteField(sw, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312935166), AutoCadVersion.NONE, 3, 1);
        foreach (StringProperty layer in entity.GetLayers())
        {
            WriteField(sw, 8.ToString(), layer.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes the count under 90 and the title under 330, decoding the same subclass id for each
    /// call.
    /// </summary>
    private void WriteScale(DocumentSettings2 entity, StreamContainer sw)
    {
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad090, FormatValue(entity.GetCount()), StringDecoder.DecodeString(312962718));
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad330, entity.GetTitle(), StringDecoder.DecodeString(312962718));
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes the label under 300 and the level and code under 70 and 71, then one code-340 field
    /// for each entry's value in list order.
    /// </summary>
    private void WriteText(MetadataGroup entity, StreamContainer sw)
    {
        string subclass = StringDecoder.DecodeString(312963237);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad300, entity.GetLabel(), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad070, FormatValue(entity.GetLevel()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad071, FormatValue(entity.GetCode()), subclass);
        foreach (StringProperty entry in entity.GetEntries())
        {
            WriteField(sw, 340.ToString(), entry.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes the short value under 280 and the string value under 1 directly with WriteField, so
    /// no subclass name or EntriesByHandle table is passed, and then the extended data.
    /// </summary>
    private void WriteArray(ValueBinding entity, StreamContainer sw)
    {
        WriteField(sw, 280.ToString(), FormatValue(entity.GetShortValue()), AutoCadVersion.NONE, 3, 1);
        WriteField(sw, 1.ToString(), entity.GetStringValue(), AutoCadVersion.NONE, 3, 1);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes this object's named-value block and its own extended data before recursing into the
    /// children. Each child therefore appears after its parent's extended data.
    /// </summary>
    private void WriteContainer(DictionaryObject entity, StreamContainer sw)
    {
        WritePropertyBase(entity, sw);
        WriteXdata(sw, entity.XdataContainer);
        foreach (EntityWithChildren child in entity.GetChildItems())
        {
            // Each child goes through the full WriteObject layout, including the tag-list prefix.
            WriteObject(child, sw);
        }
    }

    /// <summary>
    /// Writes the named-value block, then a marker whose code and name are decoded strings, then
    /// the extended data.
    /// </summary>
    private void WriteScaleInfo(AcmDictionaryBinder entity, StreamContainer sw)
    {
        WritePropertyBase(entity, sw);
        WriteField(sw, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312935048), AutoCadVersion.NONE, 3, 1);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes the named-value block first, then this subclass's marker and its code-340 string
    /// value, then the extended data.
    /// </summary>
    private void WriteView(StringDictionaryEntry entity, StreamContainer sw)
    {
        WritePropertyBase(entity, sw);
        string subclass = StringDecoder.DecodeString(312962915);
        WriteField(sw, StringDecoder.DecodeString(312479576), subclass, AutoCadVersion.NONE, 3, 1);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad340, entity.GetStringValue(), subclass);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes the two code-280 and code-281 values, then a code-3 name followed by its matching
    /// entry for every name except one fixed decoded name. Names and entries are matched by the
    /// same index.
    /// </summary>
    private void WritePropertyBase(NamedValueTable entity, StreamContainer sw)
    {
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad280, FormatValue(entity.GetPrimaryValue()), StringDecoder.DecodeString(312962438));
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad281, FormatValue(entity.GetSecondaryValue()), StringDecoder.DecodeString(312962438));
        for (int index = 0; index < entity.GetNames().Count; index++)
        {
            // A skipped name also drops the entry at its index. For example, names [a, skipped, b]
            // with two entries write 3 a, entry 0, 3 b, and entry 1 is never written.
            if (entity.GetNames()[index] != StringDecoder.DecodeString(312935056))
            {
                WriteField(sw, 3.ToString(), entity.GetNames()[index], AutoCadVersion.NONE, 3, 1);
                // This guard lets names outnumber entries: a name with no entry at its index is
                // written alone, without a value line after it.
                if (entity.GetEntries().Count > index)
                {
                    WriteField(sw, ((int)entity.GetEntries()[index].Type).ToString(), FormatValue((ValueDescriptorBase)entity.GetEntries()[index]), AutoCadVersion.NONE, 3, 1);
                }
            }
        }
    }

    /// <summary>
    /// Re-emits the code-70 and code-340 values already stored in EntriesByHandle under this
    /// subclass, instead of reading them from typed getters, and then the extended data.
    /// </summary>
    private void WriteResource(BlockRepresentationRegistration entity, StreamContainer sw)
    {
        string subclass = StringDecoder.DecodeString(312961712);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad070, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad070]), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad340, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad340]), subclass);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes the plain item list, a subclass marker, and the stored 91 and 300 values for that
    /// subclass, then the extended data. It does not call the tag-list step.
    /// </summary>
    private void WriteFrame(BlockGripLocationHandler entity, StreamContainer sw)
    {
        WriteItems(entity, sw);
        string subclass = StringDecoder.DecodeString(312961857);
        WriteField(sw, 100.ToString(), subclass, AutoCadVersion.NONE, 3, 1);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad091, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad091]), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad300, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad300]), subclass);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Extends the WriteObject layout with a marker and the raw attributes from Xdatas[2]. Indexes
    /// 0 and 1 have already been written by WriteObject's own prefix.
    /// </summary>
    private void WriteTable(PointParameterBlock entity, StreamContainer sw)
    {
        WriteObject(entity, sw);
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312935096), AutoCadVersion.NONE, 3, 1);
        foreach (CadAttribute attribute in entity.XdataContainer.Xdatas[2].DataList)
        {
            WriteField(sw, ((int)attribute.Attribute).ToString(), attribute.Value, AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Adds a marker and the alignment items after the WriteViewport prefix, then the extended
    /// data.
    /// </summary>
    private void WriteMask(BlockAlignmentGripObject entity, StreamContainer sw)
    {
        WriteViewport(entity, sw);
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312934998), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase item in entity.GetAlignmentItems())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Starts from WriteEntityCommonData rather than from WriteViewport, then writes a marker, the
    /// flip items and the extended data.
    /// </summary>
    private void WriteStyle(BlockFlipActionObject entity, StreamContainer sw)
    {
        WriteEntityCommonData(entity, sw);
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312935035), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase item in entity.GetFlipItems())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Uses the same pattern as WriteMask: the viewport prefix, a marker, the grip items and the
    /// extended data.
    /// </summary>
    private void WriteBorder(GripNode entity, StreamContainer sw)
    {
        WriteViewport(entity, sw);
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312934913), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase item in entity.GetGrips())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(sw, entity.XdataContainer);
    }

    private void WriteHeader(BlockVisibilityGrip entity, StreamContainer sw)
    {
        WriteViewport(entity, sw);
        // Ends with the marker alone and no items, then the extended data.
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312934953), AutoCadVersion.NONE, 3, 1);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes the viewport prefix and a lone subclass marker with no items, then the extended data.
    /// </summary>
    private void WriteFooter(BlockGripNode entity, StreamContainer sw)
    {
        WriteViewport(entity, sw);
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312935883), AutoCadVersion.NONE, 3, 1);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Interleaves optional values with raw attributes after the WriteBasicInfo prefix. Four
    /// optional parameters come first, then the pairs from Xdatas[2], then two more optional
    /// values, so the raw pairs sit between the fourth and fifth parameters.
    /// </summary>
    private void WriteDocument(CadDrawingSettings2 entity, StreamContainer sw)
    {
        WriteBasicInfo(entity, sw);
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312961936), AutoCadVersion.NONE, 3, 1);
        WriteOptional(sw, entity.GetFirstParameter());
        WriteOptional(sw, entity.GetSecondParameter());
        WriteOptional(sw, entity.GetThirdParameter());
        WriteOptional(sw, entity.GetFourthParameter());
        foreach (CadAttribute attribute in entity.XdataContainer.Xdatas[2].DataList)
        {
            WriteField(sw, ((int)attribute.Attribute).ToString(), attribute.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteOptional(sw, entity.GetFifthParameter());
        WriteOptional(sw, entity.GetSixthValue());
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// After the viewport prefix and its own marker, writes the start, middle and end grip values
    /// under 140, 141 and 142, then the extended data.
    /// </summary>
    private void WriteFill(BlockLinearGripper entity, StreamContainer sw)
    {
        WriteViewport(entity, sw);
        string subclass = StringDecoder.DecodeString(312961897);
        WriteField(sw, 100.ToString(), subclass, AutoCadVersion.NONE, 3, 1);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad140, FormatValue(entity.GetStartGrip()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad141, FormatValue(entity.GetMiddleGrip()), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad142, FormatValue(entity.GetEndGrip()), subclass);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Builds the prefix shared by the grip and visibility writers on top of WriteTagList. Between
    /// the stored 91 and 92 values and the 280 and 93 values it writes the raw attributes of
    /// Xdatas[1], so that list sits inside this subclass.
    /// </summary>
    private void WriteViewport(BlockElementBase entity, StreamContainer sw)
    {
        WriteTagList(entity, sw);
        string subclass = StringDecoder.DecodeString(312961973);
        WriteField(sw, 100.ToString(), subclass, AutoCadVersion.NONE, 3, 1);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad091, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad091]), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad092, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad092]), subclass);
        foreach (CadAttribute attribute in entity.XdataContainer.Xdatas[1].DataList)
        {
            WriteField(sw, ((int)attribute.Attribute).ToString(), attribute.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad280, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad280]), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad093, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad093]), subclass);
    }

    /// <summary>
    /// Builds the prefix used by WriteTable, WriteGroup, WriteExtension and WriteContainer's
    /// children. It writes the tag-list block, a marker, the primary items, a second marker, the
    /// raw attributes of Xdatas[1], and then the secondary items.
    /// </summary>
    private void WriteObject(ItemListBase entity, StreamContainer sw)
    {
        WriteTagList(entity, sw);
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312961984), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase item in entity.GetPrimaryItems())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312935893), AutoCadVersion.NONE, 3, 1);
        foreach (CadAttribute attribute in entity.XdataContainer.Xdatas[1].DataList)
        {
            WriteField(sw, ((int)attribute.Attribute).ToString(), attribute.Value, AutoCadVersion.NONE, 3, 1);
        }
        foreach (ValueDescriptorBase item in entity.GetSecondaryItems())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Adds a marker, the item list and the raw attributes from Xdatas[2] after the WriteObject
    /// layout. Items come before the raw pairs here, which is the reverse of the order
    /// WriteDocument uses.
    /// </summary>
    private void WriteGroup(BlockPointParameterList entity, StreamContainer sw)
    {
        WriteObject(entity, sw);
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312935929), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase item in entity.GetItems())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
        foreach (CadAttribute attribute in entity.XdataContainer.Xdatas[2].DataList)
        {
            WriteField(sw, ((int)attribute.Attribute).ToString(), attribute.Value, AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Adds a marker and the block visibility items after the WriteObject layout.
    /// </summary>
    private void WriteExtension(BlockVisibilityFilter entity, StreamContainer sw)
    {
        WriteObject(entity, sw);
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312935835), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase item in entity.GetBlockVisibilities())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes every item in list order, with the item's Type cast to int as the group code and
    /// FormatValue as the value. An empty list writes nothing.
    /// </summary>
    private void WriteItems(ItemCollectionBase entity, StreamContainer sw)
    {
        foreach (ValueDescriptorBase item in entity.GetItems())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// The innermost shared prefix. It writes the plain items, then a subclass marker with the
    /// stored 300, 98 and 99 values, then the raw attributes of Xdatas[0].
    /// </summary>
    private void WriteTagList(ItemListOwner entity, StreamContainer sw)
    {
        WriteItems(entity, sw);
        string subclass = StringDecoder.DecodeString(312961929);
        WriteField(sw, 100.ToString(), subclass, AutoCadVersion.NONE, 3, 1);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad300, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad300]), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad098, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad098]), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad099, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad099]), subclass);
        // Index 0 belongs to this innermost layer. The outer helpers read indexes 1 and 2, so that
        // the raw pairs follow the layer order.
        foreach (CadAttribute attribute in entity.XdataContainer.Xdatas[0].DataList)
        {
            WriteField(sw, ((int)attribute.Attribute).ToString(), attribute.Value, AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Re-emits the color values stored under codes 62, 420 and 430 for this subclass, then the
    /// extended data.
    /// </summary>
    private void WriteMeta(DbColorSet entity, StreamContainer sw)
    {
        string subclass = StringDecoder.DecodeString(312963494);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad062, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad062]), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad420, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad420]), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad430, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad430]), subclass);
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes the secondary items before the marker and the primary items after it, which is the
    /// opposite of WriteObject's order.
    /// </summary>
    private void WriteListItems(AssociationNetwork entity, StreamContainer sw)
    {
        foreach (ValueDescriptorBase item in entity.GetSecondaryItems())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
        WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312935862), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase item in entity.GetPrimaryItems())
        {
            WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(sw, entity.XdataContainer);
    }

    /// <summary>
    /// Writes the stored 70, 330 and 90 values, then one marker for each segment group, followed by
    /// that group's items. An empty group still gets its marker, and with no groups no markers are
    /// written.
    /// </summary>
    private void WriteCollection(PathSection entity, StreamContainer sw)
    {
        string subclass = StringDecoder.DecodeString(312962304);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad070, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad070]), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad330, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad330]), subclass);
        WriteProperty(entity.EntriesByHandle, sw, CadGroupCode.Cad090, FormatValue(entity.EntriesByHandle[subclass][CadGroupCode.Cad090]), subclass);
        foreach (List<ValueDescriptorBase> group in entity.GetSegmentGroups())
        {
            WriteField(sw, 100.ToString(), StringDecoder.DecodeString(312935745), AutoCadVersion.NONE, 3, 1);
            foreach (ValueDescriptorBase item in group)
            {
                WriteField(sw, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
            }
        }
        WriteXdata(sw, entity.XdataContainer);
    }
}
