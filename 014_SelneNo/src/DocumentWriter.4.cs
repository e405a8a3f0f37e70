/*
 * Serializes drawing objects into a shared StreamContainer as a flat sequence of group-code/value
 * pairs, one writer method per object type. Each writer emits its values in a fixed order. Values
 * tied to a named key in the object's EntriesByHandle map go through WriteProperty with a
 * CadGroupCode. Repeated lists go straight through WriteField with a numeric code string, and most
 * top-level writers finish with the object's xdata. Some writers share helpers, such as
 * WriteBlockRecord → WriteTextStyleRecord → WriteStyleFlags, and WriteHeaderFlags and
 * WriteEntityCommonData open several writers. Everything goes into one container, so the order of
 * calls is the order of the output.
 */
using SelneNo;

using System;
using System.Collections.Generic;

internal sealed partial class DocumentWriter : IRunnable
{
    /// <summary>
    /// Writes seven styled properties under one decoded key, then a variable-length list of option
    /// triples, then xdata. The properties are looked up through EntriesByHandle with that shared
    /// key, so every WriteProperty call here passes the same name.
    /// </summary>
    private void WriteLayerRecord(CadDrawingSettings settings, StreamContainer container)
    {
        WriteProperty(settings.EntriesByHandle, container, CadGroupCode.Cad002, FormatValue((ValueDescriptorBase)settings.GetPrimaryStyle()), StringDecoder.DecodeString(312964943));
        WriteProperty(settings.EntriesByHandle, container, CadGroupCode.Cad070, FormatValue(settings.GetSecondaryStyle()), StringDecoder.DecodeString(312964943));
        WriteProperty(settings.EntriesByHandle, container, CadGroupCode.Cad003, FormatValue((ValueDescriptorBase)settings.GetTextStyle()), StringDecoder.DecodeString(312964943));
        WriteProperty(settings.EntriesByHandle, container, CadGroupCode.Cad062, FormatValue(settings.GetDimensionStyle()), StringDecoder.DecodeString(312964943));
        WriteProperty(settings.EntriesByHandle, container, CadGroupCode.Cad051, FormatValue(settings.GetArrowStyle()), StringDecoder.DecodeString(312964943));
        WriteProperty(settings.EntriesByHandle, container, CadGroupCode.Cad052, FormatValue(settings.GetHatchStyle()), StringDecoder.DecodeString(312964943));
        WriteProperty(settings.EntriesByHandle, container, CadGroupCode.Cad071, FormatValue(settings.GetLeaderStyle()), StringDecoder.DecodeString(312964943));
        // Each option set becomes a consecutive group of codes 49, 62 and 6, written through
        // WriteField rather than WriteProperty. For example, two sets produce 49, 62, 6, 49, 62,
        // 6. An empty list writes nothing and moves straight on to xdata.
        foreach (ImportOptionSet optionSet in settings.GetEntities())
        {
            WriteField(container, 49.ToString(), FormatValue(optionSet.GetPrimaryOptions()), AutoCadVersion.NONE, 3, 1);
            WriteField(container, 62.ToString(), FormatValue(optionSet.GetSecondaryOptions()), AutoCadVersion.NONE, 3, 1);
            WriteField(container, 6.ToString(), FormatValue((ValueDescriptorBase)optionSet.GetTertiaryOptions()), AutoCadVersion.NONE, 3, 1);
        }
        // Xdata comes after every regular field, so any new field for this object must be inserted
        // before this call.
        WriteXdata(container, settings.XdataContainer);
    }
    /// <summary>
    /// Emits a code 100 line and then the filter's scalar properties, with its point list, two
    /// coordinate triples, an optional header and a trailing list of doubles in between. All keyed
    /// writes use one decoded name, which is also the text written on the code 100 line.
    /// </summary>
    private void WritePolylineEntity(SpatialFilter filter, StreamContainer container)
    {
        int code;
        // The code 100 marker is written before any keyed property, so the properties that follow
        // belong to the group that this decoded name opens.
        WriteField(container, 100.ToString(), StringDecoder.DecodeString(312963541), AutoCadVersion.NONE, 3, 1);
        WriteProperty(filter.EntriesByHandle, container, CadGroupCode.Cad070, FormatValue(filter.GetFilter()), StringDecoder.DecodeString(312963541));
        // Points are written as 2D pairs only: code 10 for X and 20 for Y, one pair per point in
        // list order. No Z value is emitted for them.
        foreach (BindablePoint point in filter.GetItems())
        {
            WriteField(container, 10.ToString(), FormatValue(point.X), AutoCadVersion.NONE, 3, 1);
            WriteField(container, 20.ToString(), FormatValue(point.Y), AutoCadVersion.NONE, 3, 1);
        }
        // GetPrimaryLink() is called once per component, giving codes 210/220/230 for X/Y/Z.
        // GetSecondaryLink() below does the same with 011/021/031.
        WriteProperty(filter.EntriesByHandle, container, CadGroupCode.Cad210, FormatValue(filter.GetPrimaryLink().X), StringDecoder.DecodeString(312963541));
        WriteProperty(filter.EntriesByHandle, container, CadGroupCode.Cad220, FormatValue(filter.GetPrimaryLink().Y), StringDecoder.DecodeString(312963541));
        WriteProperty(filter.EntriesByHandle, container, CadGroupCode.Cad230, FormatValue(filter.GetPrimaryLink().Z), StringDecoder.DecodeString(312963541));
        WriteProperty(filter.EntriesByHandle, container, CadGroupCode.Cad011, FormatValue(filter.GetSecondaryLink().X), StringDecoder.DecodeString(312963541));
        WriteProperty(filter.EntriesByHandle, container, CadGroupCode.Cad021, FormatValue(filter.GetSecondaryLink().Y), StringDecoder.DecodeString(312963541));
        WriteProperty(filter.EntriesByHandle, container, CadGroupCode.Cad031, FormatValue(filter.GetSecondaryLink().Z), StringDecoder.DecodeString(312963541));
        WriteProperty(filter.EntriesByHandle, container, CadGroupCode.Cad071, FormatValue(filter.GetMode()), StringDecoder.DecodeString(312963541));
        WriteProperty(filter.EntriesByHandle, container, CadGroupCode.Cad072, FormatValue(filter.GetGain()), StringDecoder.DecodeString(312963541));
        // The optional header sits between the 072 and 073 properties. Moving this call would move
        // its output relative to them.
        WriteOptional(container, filter.GetHeader());
        WriteProperty(filter.EntriesByHandle, container, CadGroupCode.Cad073, FormatValue(filter.GetRange()), StringDecoder.DecodeString(312963541));
        WriteProperty(filter.EntriesByHandle, container, CadGroupCode.Cad041, FormatValue(filter.GetFooter()), StringDecoder.DecodeString(312963541));
        // Every entry gets the same code 40, so a reader tells them apart only by their order.
        // Three entries give three consecutive 40 lines.
        foreach (DoubleProperty entry in filter.GetEntries())
        {
            code = 40;
            WriteField(container, code.ToString(), FormatValue(entry), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(container, filter.XdataContainer);
    }
    /// <summary>
    /// Writes a long fixed block of keyed properties, then two counted groups of per-index values,
    /// then xdata. Each count is itself written as a property just before the group it governs.
    /// </summary>
    private void WriteHatchEntity(ReportSection section, StreamContainer container)
    {
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad090, FormatValue((ValueDescriptorBase)section.GetHeader()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad070, FormatValue(section.GetLegend()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad330, FormatValue((ValueDescriptorBase)section.GetScale()), StringDecoder.DecodeString(312963299));
        // The series values are split into separate coordinate properties: 010/020/030 for the
        // primary series, 011/021/031 for the secondary, 012/022 (X and Y only) for the range and
        // 210/220/230 for the tertiary series.
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad010, FormatValue(section.GetPrimarySeries().X), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad020, FormatValue(section.GetPrimarySeries().Y), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad030, FormatValue(section.GetPrimarySeries().Z), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad011, FormatValue(section.GetSecondarySeries().X), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad021, FormatValue(section.GetSecondarySeries().Y), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad031, FormatValue(section.GetSecondarySeries().Z), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad012, FormatValue(section.GetRange().X), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad022, FormatValue(section.GetRange().Y), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad040, FormatValue(section.GetTitleText()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad041, FormatValue(section.GetSubtitleText()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad091, FormatValue((ValueDescriptorBase)section.GetFooter()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad092, FormatValue((ValueDescriptorBase)section.GetCaption()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad210, FormatValue(section.GetTertiarySeries().X), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad220, FormatValue(section.GetTertiarySeries().Y), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad230, FormatValue(section.GetTertiarySeries().Z), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad095, FormatValue((ValueDescriptorBase)section.GetNote()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad294, FormatValue(section.GetGrid()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad141, FormatValue(section.GetXAxisLabel()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad142, FormatValue(section.GetYAxisLabel()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad143, FormatValue(section.GetZAxisLabel()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad301, FormatValue((ValueDescriptorBase)section.GetMinValue()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad302, FormatValue((ValueDescriptorBase)section.GetMaxValue()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad305, FormatValue((ValueDescriptorBase)section.GetStepValue()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad306, FormatValue((ValueDescriptorBase)section.GetOffsetValue()), StringDecoder.DecodeString(312963299));
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad307, FormatValue((ValueDescriptorBase)section.GetPaddingValue()), StringDecoder.DecodeString(312963299));
        // This badge value is written here as a property and then reused as the loop bound below.
        // The written count therefore matches the number of groups that follow.
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad093, FormatValue((ValueDescriptorBase)section.GetBadge()), StringDecoder.DecodeString(312963299));
        // For each index up to the badge value, four fields are written: 13/23 from GetRanges()
        // and 14/24 from GetSecondaryRanges(). With a value of 2 that gives 13, 23, 14, 24, 13,
        // 23, 14, 24. Both lists must hold at least that many items. A value of zero or less
        // writes no groups.
        for (int i = 0; i < section.GetBadge().Value; i++)
        {
            WriteField(container, 13.ToString(), FormatValue(section.GetRanges()[i].X), AutoCadVersion.NONE, 3, 1);
            WriteField(container, 23.ToString(), FormatValue(section.GetRanges()[i].Y), AutoCadVersion.NONE, 3, 1);
            WriteField(container, 14.ToString(), FormatValue(section.GetSecondaryRanges()[i].X), AutoCadVersion.NONE, 3, 1);
            WriteField(container, 24.ToString(), FormatValue(section.GetSecondaryRanges()[i].Y), AutoCadVersion.NONE, 3, 1);
        }
        // The watermark value plays the same role as the badge above: it is written as a property,
        // then bounds a loop over the three parallel element lists.
        WriteProperty(section.EntriesByHandle, container, CadGroupCode.Cad096, FormatValue((ValueDescriptorBase)section.GetWatermark()), StringDecoder.DecodeString(312963299));
        // Each index writes codes 97, 98 and 99 from GetElements(), GetHiddenElements() and
        // GetPendingElements() at that position. All three lists need at least the watermark
        // value's number of items.
        for (int i = 0; i < section.GetWatermark().Value; i++)
        {
            WriteField(container, 97.ToString(), FormatValue((ValueDescriptorBase)section.GetElements()[i]), AutoCadVersion.NONE, 3, 1);
            WriteField(container, 98.ToString(), FormatValue((ValueDescriptorBase)section.GetHiddenElements()[i]), AutoCadVersion.NONE, 3, 1);
            WriteField(container, 99.ToString(), FormatValue((ValueDescriptorBase)section.GetPendingElements()[i]), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(container, section.XdataContainer);
    }
    /// <summary>
    /// Writes two keyed settings, then hands the nested options object to WriteTextStyleRecord,
    /// then writes xdata. The nested output therefore sits between the settings and the xdata.
    /// </summary>
    private void WriteBlockRecord(SectionSettings settings, StreamContainer container)
    {
        WriteProperty(settings.EntriesByHandle, container, CadGroupCode.Cad090, FormatValue((ValueDescriptorBase)settings.GetFirstSetting()), StringDecoder.DecodeString(312964789));
        WriteProperty(settings.EntriesByHandle, container, CadGroupCode.Cad091, FormatValue((ValueDescriptorBase)settings.GetSecondSetting()), StringDecoder.DecodeString(312964789));
        // WriteTextStyleRecord writes no xdata of its own, so the only xdata in this block is the
        // settings object's, written next.
        WriteTextStyleRecord(settings.GetOptions(), container);
        WriteXdata(container, settings.XdataContainer);
    }
    /// <summary>
    /// Writes a fixed run of optional values from the reader, with a list of code 330 entries in
    /// the middle and the header state block near the end. It takes no EntriesByHandle map and
    /// writes no xdata, and here only WriteBlockRecord calls it.
    /// </summary>
    private void WriteTextStyleRecord(HeaderVariableReader reader, StreamContainer container)
    {
        WriteOptional(container, reader.GetDimension());
        WriteOptional(container, reader.GetPosition());
        WriteOptional(container, reader.GetOffset());
        WriteOptional(container, reader.GetScale());
        // Each extra is formatted and written with code 330, in list order, between the scale and
        // limit values. An empty list adds nothing.
        foreach (StringProperty extra in reader.GetExtras())
        {
            WriteField(container, 330.ToString(), FormatValue((ValueDescriptorBase)extra), AutoCadVersion.NONE, 3, 1);
        }
        WriteOptional(container, reader.GetLimit());
        WriteOptional(container, reader.GetFlag());
        WriteOptional(container, reader.GetSize());
        WriteOptional(container, reader.GetComment());
        // The seventeen header states are written here, before the owner value, which keeps the
        // owner as the last item of this block.
        WriteStyleFlags(reader.GetHeaderState(), container);
        WriteOptional(container, reader.GetOwner());
    }
    /// <summary>
    /// Writes the seventeen states of the store in numeric order, State1 through State17, each
    /// through WriteOptional.
    /// </summary>
    private void WriteStyleFlags(HeaderStateStore store, StreamContainer container)
    {
        WriteOptional(container, store.GetState1());
        WriteOptional(container, store.GetState2());
        WriteOptional(container, store.GetState3());
        WriteOptional(container, store.GetState4());
        WriteOptional(container, store.GetState5());
        WriteOptional(container, store.GetState6());
        WriteOptional(container, store.GetState7());
        WriteOptional(container, store.GetState8());
        WriteOptional(container, store.GetState9());
        WriteOptional(container, store.GetState10());
        WriteOptional(container, store.GetState11());
        WriteOptional(container, store.GetState12());
        WriteOptional(container, store.GetState13());
        WriteOptional(container, store.GetState14());
        WriteOptional(container, store.GetState15());
        WriteOptional(container, store.GetState16());
        WriteOptional(container, store.GetState17());
    }
    /// <summary>
    /// Writes the flags and entry count as keyed properties, then one code 330 line per owned
    /// handle, then xdata.
    /// </summary>
    private void WriteTextRecord(SectionManagerObject manager, StreamContainer container)
    {
        WriteProperty(manager.EntriesByHandle, container, CadGroupCode.Cad070, FormatValue(manager.GetFlags()), StringDecoder.DecodeString(312964780));
        WriteProperty(manager.EntriesByHandle, container, CadGroupCode.Cad090, FormatValue((ValueDescriptorBase)manager.GetEntryCount()), StringDecoder.DecodeString(312964780));
        // Handles are written from their raw Value with no FormatValue call, unlike the formatted
        // values elsewhere in this method.
        foreach (StringProperty handle in manager.GetOwnedHandles())
        {
            WriteField(container, 330.ToString(), handle.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(container, manager.XdataContainer);
    }
    /// <summary>
    /// Writes a first block of keyed slots, a list of text pairs, a second block of slots, a list
    /// of boolean entries, a third block of slots, then xdata. All keyed writes share one decoded
    /// name.
    /// </summary>
    private void WriteDimensionStyleRecord(DocumentNode node, StreamContainer container)
    {
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad090, FormatValue((ValueDescriptorBase)node.GetOwnerSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad001, FormatValue((ValueDescriptorBase)node.GetHeaderSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad002, FormatValue((ValueDescriptorBase)node.GetFooterSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad070, FormatValue(node.GetStyleSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad003, FormatValue((ValueDescriptorBase)node.GetBodySlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad290, FormatValue(node.GetLeftSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad004, FormatValue((ValueDescriptorBase)node.GetRightSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad291, FormatValue(node.GetTopSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad091, FormatValue((ValueDescriptorBase)node.GetBottomSlot()), StringDecoder.DecodeString(312964699));
        // This explicit enumerator in a using block behaves like foreach: it disposes the
        // enumerator when the loop ends or throws.
        using (IEnumerator<TextPairHolder> enumerator = node.GetChildren().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                TextPairHolder pair = enumerator.Current;
                // The group code for each text comes from its own Type cast to int, so the pair
                // decides its codes. The primary text is always written before the secondary.
                WriteField(container, ((int)pair.GetPrimaryText().Type).ToString(), pair.GetPrimaryText().Value, AutoCadVersion.NONE, 3, 1);
                WriteField(container, ((int)pair.GetSecondaryText().Type).ToString(), pair.GetSecondaryText().Value, AutoCadVersion.NONE, 3, 1);
            }
        }
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad292, FormatValue(node.GetMarginSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad093, FormatValue((ValueDescriptorBase)node.GetPaddingSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad094, FormatValue((ValueDescriptorBase)node.GetBorderSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad095, FormatValue((ValueDescriptorBase)node.GetShadowSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad073, FormatValue(node.GetFontSlot()), StringDecoder.DecodeString(312964699));
        // Each boolean entry also supplies its own group code through its Type. Its Value is
        // formatted before writing.
        foreach (BoolProperty extraNode in node.GetExtraNodes())
        {
            WriteField(container, ((int)extraNode.Type).ToString(), FormatValue(extraNode.Value), AutoCadVersion.NONE, 3, 1);
        }
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad340, FormatValue((ValueDescriptorBase)node.GetCaptionSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad341, FormatValue((ValueDescriptorBase)node.GetTitleSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad342, FormatValue((ValueDescriptorBase)node.GetSubtitleSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad074, FormatValue(node.GetHighlightSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad075, FormatValue(node.GetAccentSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad076, FormatValue(node.GetHintSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad077, FormatValue(node.GetNoteSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad040, FormatValue(node.GetAnchorSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad293, FormatValue(node.GetRefSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad294, FormatValue(node.GetAltRefSlot()), StringDecoder.DecodeString(312964699));
        WriteProperty(node.EntriesByHandle, container, CadGroupCode.Cad343, FormatValue((ValueDescriptorBase)node.GetTailSlot()), StringDecoder.DecodeString(312964699));
        WriteXdata(container, node.XdataContainer);
    }
    /// <summary>
    /// Writes one keyed value, then the object's binary data as a series of code 310 chunks, then
    /// xdata.
    /// </summary>
    private void WriteViewportRecord(DwgDataObject dataObject, StreamContainer container)
    {
        WriteProperty(dataObject.EntriesByHandle, container, CadGroupCode.Cad090, FormatValue(dataObject.GetValue()), StringDecoder.DecodeString(312964249));
        // WriteBinaryChunks gets the data, the container, code 310 and the limit 254. The chunking
        // itself is done by that helper.
        WriteBinaryChunks(dataObject.GetData(), container, CadGroupCode.Cad310, 254);
        WriteXdata(container, dataObject.XdataContainer);
    }
    /// <summary>
    /// Writes a display index and count under one decoded key, followed by xdata.
    /// </summary>
    private void WriteAppIdRecord(WipeoutVariableSettings settings, StreamContainer container)
    {
        WriteProperty(settings.EntriesByHandle, container, CadGroupCode.Cad090, FormatValue((ValueDescriptorBase)settings.GetDisplayIndex()), StringDecoder.DecodeString(312963581));
        WriteProperty(settings.EntriesByHandle, container, CadGroupCode.Cad070, FormatValue(settings.GetDisplayCount()), StringDecoder.DecodeString(312963581));
        WriteXdata(container, settings.XdataContainer);
    }
    /// <summary>
    /// Both settings are passed as their raw Value strings, with no FormatValue step, under codes
    /// 001 and 002.
    /// </summary>
    private void WriteViewRecord(UnderlayConfig config, StreamContainer container)
    {
        WriteProperty(config.EntriesByHandle, container, CadGroupCode.Cad001, config.GetPrimarySetting().Value, StringDecoder.DecodeString(312964723));
        WriteProperty(config.EntriesByHandle, container, CadGroupCode.Cad002, config.GetSecondarySetting().Value, StringDecoder.DecodeString(312964723));
        WriteXdata(container, config.XdataContainer);
    }
    /// <summary>
    /// Starts with the shared header flags and a code 100 marker, then writes each context entry
    /// with a code taken from the entry's own Type, then xdata.
    /// </summary>
    private void WriteBlockEntity(MLeaderContextObject contextObject, StreamContainer container)
    {
        // WriteHeaderFlags must run first so that its two values come before the code 100 marker.
        // WriteEntityHeader and WriteTableHeader also open this way.
        WriteHeaderFlags(contextObject, container);
        WriteField(container, 100.ToString(), StringDecoder.DecodeString(312964952), AutoCadVersion.NONE, 3, 1);
        // Entries are written in enumeration order, each entry's Type giving its group code. The
        // writer itself adds no fixed set of codes.
        foreach (ValueDescriptorBase entry in contextObject.GetContextEntries())
        {
            WriteField(container, ((int)entry.Type).ToString(), FormatValue(entry), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(container, contextObject.XdataContainer);
    }
    /// <summary>
    /// After the shared header flags and a code 100 marker, re-emits thirteen values that are read
    /// back from the object's own EntriesByHandle map under the marker's decoded name, one per
    /// group code.
    /// </summary>
    private void WriteEntityHeader(MTextContextDataObject contextData, StreamContainer container)
    {
        WriteHeaderFlags(contextData, container);
        // The decoded name is kept in a local because it is used three ways: as the marker text,
        // as the lookup key into EntriesByHandle and as the key passed to each WriteProperty call.
        string text = StringDecoder.DecodeString(312964952);
        WriteField(container, 100.ToString(), text, AutoCadVersion.NONE, 3, 1);
        // Each value is fetched as EntriesByHandle[text][code] and written under the same code, so
        // the map must already hold every one of these codes under this name.
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad340, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad340]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad070, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad070]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad010, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad010]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad020, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad020]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad030, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad030]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad011, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad011]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad021, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad021]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad031, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad031]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad040, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad040]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad041, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad041]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad042, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad042]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad043, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad043]), text);
        WriteProperty(contextData.EntriesByHandle, container, CadGroupCode.Cad071, FormatValue(contextData.EntriesByHandle[text][CadGroupCode.Cad071]), text);
        WriteXdata(container, contextData.XdataContainer);
    }
    /// <summary>
    /// Writes codes 070 and 290, both read from the definition's EntriesByHandle under one decoded
    /// key. The three writers that call it rely on these two values coming first.
    /// </summary>
    private void WriteHeaderFlags(ClassDefinitionBase definition, StreamContainer container)
    {
        // The key is decoded separately for the lookup and for the WriteProperty argument. Both
        // calls use the same number, so they name the same entry.
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad070, FormatValue(definition.EntriesByHandle[StringDecoder.DecodeString(312964803)][CadGroupCode.Cad070]), StringDecoder.DecodeString(312964803));
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad290, FormatValue(definition.EntriesByHandle[StringDecoder.DecodeString(312964803)][CadGroupCode.Cad290]), StringDecoder.DecodeString(312964803));
    }
    /// <summary>
    /// Writes the header flags, then three subclass blocks. Each block opens with a code 100 line
    /// carrying a decoded name, then writes values read from EntriesByHandle under that same name.
    /// Xdata follows the last block.
    /// </summary>
    private void WriteTableHeader(ObjectContextDataDefinition definition, StreamContainer container)
    {
        WriteHeaderFlags(definition, container);
        // The first block holds only code 340 and reuses the same decoded name as WriteBlockEntity
        // and WriteEntityHeader.
        string text = StringDecoder.DecodeString(312964952);
        WriteField(container, 100.ToString(), text, AutoCadVersion.NONE, 3, 1);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad340, FormatValue(definition.EntriesByHandle[text][CadGroupCode.Cad340]), text);
        // The second block re-emits fifteen codes from the map under text2, in the fixed order
        // listed. Each lookup needs its entry to be present.
        string text2 = StringDecoder.DecodeString(312964978);
        WriteField(container, 100.ToString(), text2, AutoCadVersion.NONE, 3, 1);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad002, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad002]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad293, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad293]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad010, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad010]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad020, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad020]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad294, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad294]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad140, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad140]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad298, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad298]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad291, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad291]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad070, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad070]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad292, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad292]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad071, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad071]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad280, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad280]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad295, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad295]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad296, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad296]), text2);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad297, FormatValue(definition.EntriesByHandle[text2][CadGroupCode.Cad297]), text2);
        // The third block writes the 011/021/031 triple under text3. The marker comes first, so
        // these values follow their own code 100 line.
        string text3 = StringDecoder.DecodeString(312964911);
        WriteField(container, 100.ToString(), text3, AutoCadVersion.NONE, 3, 1);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad011, FormatValue(definition.EntriesByHandle[text3][CadGroupCode.Cad011]), text3);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad021, FormatValue(definition.EntriesByHandle[text3][CadGroupCode.Cad021]), text3);
        WriteProperty(definition.EntriesByHandle, container, CadGroupCode.Cad031, FormatValue(definition.EntriesByHandle[text3][CadGroupCode.Cad031]), text3);
        WriteXdata(container, definition.XdataContainer);
    }
    /// <summary>
    /// Writes a mix of raw values, keyed properties, optional values and three lists: handles under
    /// 360, handles under 331 and the handler records written by WriteVertexList. Xdata comes last.
    /// </summary>
    private void WriteDimensionEntity(ViewHost host, StreamContainer container)
    {
        int code;
        // The source value is written directly with code 1 through WriteField, not through
        // WriteProperty, so it bypasses the EntriesByHandle lookup that the following keyed writes
        // use.
        WriteField(container, 1.ToString(), host.GetSource().Value, AutoCadVersion.NONE, 3, 1);
        WriteProperty(host.EntriesByHandle, container, CadGroupCode.Cad002, host.GetTarget().Value, StringDecoder.DecodeString(312965103));
        WriteProperty(host.EntriesByHandle, container, CadGroupCode.Cad003, host.GetTarget().Value, StringDecoder.DecodeString(312965103));
        WriteOptional(container, host.GetFrame());
        // Each pending item is written as its raw Value under code 360. The local code variable
        // only carries the number into ToString.
        foreach (StringProperty pending in host.GetPending())
        {
            code = 360;
            WriteField(container, code.ToString(), pending.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteProperty(host.EntriesByHandle, container, CadGroupCode.Cad097, FormatValue((ValueDescriptorBase)host.GetMenu()), StringDecoder.DecodeString(312965103));
        // Queued items follow the 097 property, each written with code 331 in list order.
        foreach (StringProperty queued in host.GetQueue())
        {
            code = 331;
            WriteField(container, code.ToString(), queued.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteOptional(container, host.GetBanner());
        WriteOptional(container, host.GetSidebar());
        WriteOptional(container, host.GetFooter());
        WriteOptional(container, host.GetHeader());
        WriteOptional(container, host.GetOverlay());
        WriteOptional(container, host.GetPrimaryTrack());
        WriteProperty(host.EntriesByHandle, container, CadGroupCode.Cad093, FormatValue((ValueDescriptorBase)host.GetPanel()), StringDecoder.DecodeString(312965103));
        // The handler list is delegated to WriteVertexList, after the 093 panel property and
        // before the 301 focus value. Its whole output falls between those two.
        WriteVertexList(host.GetHandlers(), container);
        WriteProperty(host.EntriesByHandle, container, CadGroupCode.Cad301, host.GetFocus().Value, StringDecoder.DecodeString(312965103));
        WriteProperty(host.EntriesByHandle, container, CadGroupCode.Cad009, host.GetCursor().Value, StringDecoder.DecodeString(312965103));
        WriteProperty(host.EntriesByHandle, container, CadGroupCode.Cad098, FormatValue(host.GetToolbar().Value), StringDecoder.DecodeString(312965103));
        WriteXdata(container, host.XdataContainer);
    }
    /// <summary>
    /// Writes one block per parser in list order. The leading field of each block depends on
    /// whether that parser is last, and the rest is a fixed sequence of counts, optional tags and a
    /// binary payload.
    /// </summary>
    private void WriteVertexList(List<TagParser> parsers, StreamContainer container)
    {
        for (int i = 0; i < parsers.Count; i++)
        {
            // Only the final parser writes code 7 from its value tag. Every earlier one writes
            // code 6 from its class tag. With three parsers, indices 0 and 1 emit 6 and index 2
            // emits 7. A single parser emits only 7, and an empty list writes nothing.
            if (i == parsers.Count - 1)
            {
                WriteField(container, 7.ToString(), parsers[i].GetValueTag().Value, AutoCadVersion.NONE, 3, 1);
            }
            else
            {
                WriteField(container, 6.ToString(), parsers[i].GetClassTag().Value, AutoCadVersion.NONE, 3, 1);
            }
            WriteField(container, 93.ToString(), FormatValue(parsers[i].GetNameList().Value), AutoCadVersion.NONE, 3, 1);
            WriteField(container, 90.ToString(), FormatValue(parsers[i].GetCountList().Value), AutoCadVersion.NONE, 3, 1);
            WriteOptional(container, parsers[i].GetRootTag());
            WriteOptional(container, parsers[i].GetFlagList());
            WriteOptional(container, parsers[i].GetNestedRecord());
            WriteOptional(container, parsers[i].GetSizeTag());
            WriteOptional(container, parsers[i].GetItemList());
            // The payload bytes are chunked under code 310 in the middle of the block, so the key,
            // title, label and note tags always follow the binary data.
            WriteBinaryChunks(parsers[i].GetPayload().Data, container, CadGroupCode.Cad310, 254);
            WriteOptional(container, parsers[i].GetKeyList());
            WriteOptional(container, parsers[i].GetTitleTag());
            WriteOptional(container, parsers[i].GetLabelTag());
            WriteOptional(container, parsers[i].GetNoteTag());
        }
    }
    /// <summary>
    /// Writes basic info from another part of this class, then a code 100 marker, then every entry
    /// with a code taken from its own Type, then xdata.
    /// </summary>
    private void WriteXrecord(BlockAlignmentObject alignment, StreamContainer container)
    {
        WriteBasicInfo(alignment, container);
        WriteField(container, 100.ToString(), StringDecoder.DecodeString(312935238), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase entry in alignment.GetEntries())
        {
            WriteField(container, ((int)entry.Type).ToString(), FormatValue(entry), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(container, alignment.XdataContainer);
    }
    /// <summary>
    /// Writes the shared common data, a code 100 marker, the action's items with codes from their
    /// Types, then xdata.
    /// </summary>
    private void WriteSplineEntity(BlockMoveAction action, StreamContainer container)
    {
        // WriteEntityCommonData emits its own marker and its index 1 xdata list, so these come
        // before this method's marker.
        WriteEntityCommonData(action, container);
        WriteField(container, 100.ToString(), StringDecoder.DecodeString(312935268), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase item in action.GetItems())
        {
            WriteField(container, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(container, action.XdataContainer);
    }
    /// <summary>
    /// Writes the tag list, a code 100 marker, every property with its Type as code, then the
    /// attributes of the second xdata list. It is shared by WriteSplineEntity, WriteEndOfRecord and
    /// WriteDimensionOverrides, which all call it first.
    /// </summary>
    private void WriteEntityCommonData(ActionContainer actionContainer, StreamContainer container)
    {
        // WriteTagList is defined in another part of this class and runs before anything else in
        // the common data.
        WriteTagList(actionContainer, container);
        WriteField(container, 100.ToString(), StringDecoder.DecodeString(312935178), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase property in actionContainer.GetProperties())
        {
            WriteField(container, ((int)property.Type).ToString(), FormatValue(property), AutoCadVersion.NONE, 3, 1);
        }
        // Reads Xdatas[1], the second list, so the container must hold at least two. Each
        // attribute's code comes from its Attribute cast to int, and its Value is written as is,
        // with no FormatValue.
        foreach (CadAttribute attribute in actionContainer.XdataContainer.Xdatas[1].DataList)
        {
            WriteField(container, ((int)attribute.Attribute).ToString(), attribute.Value, AutoCadVersion.NONE, 3, 1);
        }
    }
    /// <summary>
    /// Common data comes first, then layout info, then this node's own marker, entries and xdata.
    /// Three helpers must run in this order before the node's own entries.
    /// </summary>
    private void WriteEndOfRecord(ShapeActionNode node, StreamContainer container)
    {
        WriteEntityCommonData(node, container);
        WriteLayoutInfo(node, container);
        WriteField(container, 100.ToString(), StringDecoder.DecodeString(312935188), AutoCadVersion.NONE, 3, 1);
        foreach (ValueDescriptorBase entry in node.GetEntries())
        {
            WriteField(container, ((int)entry.Type).ToString(), FormatValue(entry), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(container, node.XdataContainer);
    }
    /// <summary>
    /// After the common data and a code 100 marker, writes paired handle and side values. In the
    /// middle it inlines the attributes of the third xdata list and the nested action lists, then
    /// ends with three more handles.
    /// </summary>
    private void WriteDimensionOverrides(ActionPanel panel, StreamContainer container)
    {
        WriteEntityCommonData(panel, container);
        WriteField(container, 100.ToString(), StringDecoder.DecodeString(312961836), AutoCadVersion.NONE, 3, 1);
        WriteProperty(panel.EntriesByHandle, container, CadGroupCode.Cad092, FormatValue(panel.GetStartHandle().Value), StringDecoder.DecodeString(312961836));
        WriteProperty(panel.EntriesByHandle, container, CadGroupCode.Cad301, panel.GetStartSide().Value, StringDecoder.DecodeString(312961836));
        WriteProperty(panel.EntriesByHandle, container, CadGroupCode.Cad093, FormatValue(panel.GetEndHandle().Value), StringDecoder.DecodeString(312961836));
        WriteProperty(panel.EntriesByHandle, container, CadGroupCode.Cad302, panel.GetEndSide().Value, StringDecoder.DecodeString(312961836));
        WriteProperty(panel.EntriesByHandle, container, CadGroupCode.Cad072, FormatValue(panel.GetLeftHandle().Value), StringDecoder.DecodeString(312961836));
        // Reads Xdatas[2], so at least three xdata lists must exist. Its attributes are placed
        // between the 072 and 073 properties, not at the end.
        foreach (CadAttribute attribute in panel.XdataContainer.Xdatas[2].DataList)
        {
            WriteField(container, ((int)attribute.Attribute).ToString(), attribute.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteProperty(panel.EntriesByHandle, container, CadGroupCode.Cad073, FormatValue(panel.GetRightHandle().Value), StringDecoder.DecodeString(312961836));
        // Items are written builder by builder, and within a builder in item order. Each item's
        // Type is its group code, so empty builders add nothing.
        foreach (CodeListBuilder builder in panel.GetActionList())
        {
            foreach (ValueDescriptorBase item in builder.GetItems())
            {
                WriteField(container, ((int)item.Type).ToString(), FormatValue(item), AutoCadVersion.NONE, 3, 1);
            }
        }
        WriteProperty(panel.EntriesByHandle, container, CadGroupCode.Cad140, FormatValue(panel.GetBottomHandle().Value), StringDecoder.DecodeString(312961836));
        WriteProperty(panel.EntriesByHandle, container, CadGroupCode.Cad141, FormatValue(panel.GetTopHandle().Value), StringDecoder.DecodeString(312961836));
        WriteProperty(panel.EntriesByHandle, container, CadGroupCode.Cad280, FormatValue(panel.GetCenterHandle().Value), StringDecoder.DecodeString(312961836));
    }
}
