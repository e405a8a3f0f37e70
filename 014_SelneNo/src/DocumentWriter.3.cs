/*
 * Writes several kinds of drawing object to a StreamContainer as pairs of a numeric group code,
 * passed as a string, and a text value, as one part of the DocumentWriter partial class. Each
 * method takes one object model, emits its fields in a fixed order through WriteField,
 * WriteOptional or WriteProperty, and most end by handing the object's XdataContainer to
 * WriteXdata. Values come from fixed getters, from EntriesByHandle lookups by a string key and a
 * CadGroupCode, or from lists whose elements carry their own code. In WriteTables, nested blocks
 * open with a code 1 line and close with a code 309 line, both built from the same format string
 * and object type. Some writers first call another writer (WriteEntityCommonData, WriteLayoutInfo,
 * WriteViewport, WriteBasicInfo), so those fields come before the code 100 marker and the object's
 * own fields.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed partial class DocumentWriter : IRunnable
{
    /// <summary>
    /// Writes a cell style map: one leading 90 field, then one CELLSTYLE block for each
    /// registration returned by bsxz(). Each block contains an optional TABLEFORMAT block, which
    /// itself holds optional CONTENTFORMAT and CELLMARGIN blocks and one GRIDFORMAT block per grid
    /// record. The key parameter is not read; the lookup key for the leading field is decoded
    /// inline.
    /// </summary>
    private void WriteTables(CellStyleMapObject styleMap, string key, StreamContainer container)
    {
        int handlersValue = 90;
        handlersValue = 90;
        // The map-level 90 value is read from the entry set under a decoded key with code Cad090.
        // Every registration below reads its own values under the empty-string key instead.
        WriteField(container, handlersValue.ToString(), FormatValue(styleMap.EntriesByHandle[StringDecoder.DecodeString(312962348)][CadGroupCode.Cad090]), AutoCadVersion.NONE, 3, 1);
        // With no registrations, only the leading 90 field is written and no 300 or bracket lines
        // appear.
        if (styleMap.bsxz().Count > 0)
        {
            // Declared once outside the loop and reassigned for every registration and grid
            // record, so nothing carries over between iterations.
            int i;
            IntProperty gridFlag;
            GridFormatRecord gridRecord;
            foreach (CadRegistration block in styleMap.bsxz())
            {
                handlersValue = 300;
                // The 300 CELLSTYLE name line comes first for each registration, ahead of the
                // table format data. The matching CELLSTYLE 1/309 bracket is written only after
                // the table format block has closed.
                WriteField(container, handlersValue.ToString(), ObjectType.CELLSTYLE.ToString(), AutoCadVersion.NONE, 3, 1);
                // A registration without a registry entry skips the whole TABLEFORMAT section and
                // goes straight to its own CELLSTYLE bracket.
                if (block.GetRegistryEntry() != null)
                {
                    handlersValue = 1;
                    // Opening bracket: the decoded format string is filled with the object type
                    // and one decoded suffix. The closing 309 line for the same type uses the same
                    // format with a different suffix, so every opening line written here has a
                    // matching closing line.
                    WriteField(container, handlersValue.ToString(), string.Format(StringDecoder.DecodeString(312507013), ObjectType.TABLEFORMAT, StringDecoder.DecodeString(312935373)), AutoCadVersion.NONE, 3, 1);
                    handlersValue = 90;
                    // The registry entry's 90 value must exist under the empty key with code
                    // Cad090, because it is indexed directly with no presence check.
                    WriteField(container, handlersValue.ToString(), FormatValue(block.GetRegistryEntry().EntriesByHandle[string.Empty][CadGroupCode.Cad090]), AutoCadVersion.NONE, 3, 6);

                    // The table format fields go out in three WriteFilteredProperties calls (this
                    // one, the 171 call and the 94 call) rather than one. That lets the
                    // CONTENTFORMAT and CELLMARGIN blocks sit between them in the output.
                    WriteFilteredProperties(container, block.GetRegistryEntry().EntriesByHandle, string.Empty, true, new CadGroupCode[] { CadGroupCode.Cad170, CadGroupCode.Cad091, CadGroupCode.Cad092, CadGroupCode.Cad062, CadGroupCode.Cad093 }, null, null);

                    // chls() gives the nested content format. When it is null, no CONTENTFORMAT
                    // name, bracket or fields are written, and output continues with the 171
                    // field.
                    if (block.GetRegistryEntry().chls() != null)
                    {
                        handlersValue = 300;
                        // Like the cell style, the nested block is first named by a 300 line and
                        // then bracketed by the 1 and 309 lines.
                        WriteField(container, handlersValue.ToString(), ObjectType.CONTENTFORMAT.ToString(), AutoCadVersion.NONE, 3, 1);
                        handlersValue = 1;
                        WriteField(container, handlersValue.ToString(), string.Format(StringDecoder.DecodeString(312507013), ObjectType.CONTENTFORMAT, StringDecoder.DecodeString(312935373)), AutoCadVersion.NONE, 3, 1);
                        handlersValue = 90;
                        WriteField(container, handlersValue.ToString(), FormatValue(block.GetRegistryEntry().chls().EntriesByHandle[string.Empty][CadGroupCode.Cad090]), AutoCadVersion.NONE, 3, 6);

                        // The content format's own fields are limited to this code list and read
                        // from its own EntriesByHandle under the empty key, not from the parent
                        // registry entry.
                        WriteFilteredProperties(container, block.GetRegistryEntry().chls().EntriesByHandle, string.Empty, true, new CadGroupCode[] { CadGroupCode.Cad091, CadGroupCode.Cad092, CadGroupCode.Cad093, CadGroupCode.Cad300, CadGroupCode.Cad040, CadGroupCode.Cad140, CadGroupCode.Cad094, CadGroupCode.Cad062, CadGroupCode.Cad340, CadGroupCode.Cad144 }, null, null);

                        handlersValue = 309;
                        // Closes the CONTENTFORMAT bracket before the parent's 171 field is
                        // written, so the nested block stays fully inside TABLEFORMAT.
                        WriteField(container, handlersValue.ToString(), string.Format(StringDecoder.DecodeString(312507013), ObjectType.CONTENTFORMAT, StringDecoder.DecodeString(312935361)), AutoCadVersion.NONE, 3, 1);
                    }

                    // The single 171 field sits between the content format and margin blocks,
                    // which is why it gets its own call.
                    WriteFilteredProperties(container, block.GetRegistryEntry().EntriesByHandle, string.Empty, true, new CadGroupCode[] { CadGroupCode.Cad171 }, null, null);

                    // chlu() gives the margin data. When it is null, the 301 name line and the
                    // CELLMARGIN bracket are both left out.
                    if (block.GetRegistryEntry().chlu() != null)
                    {
                        handlersValue = 301;
                        // The margin block is named MARGIN on its 301 line but bracketed as
                        // CELLMARGIN on the 1 and 309 lines. Both names come from ObjectType.
                        WriteField(container, handlersValue.ToString(), ObjectType.MARGIN.ToString(), AutoCadVersion.NONE, 3, 1);
                        handlersValue = 1;
                        WriteField(container, handlersValue.ToString(), string.Format(StringDecoder.DecodeString(312507013), ObjectType.CELLMARGIN, StringDecoder.DecodeString(312935373)), AutoCadVersion.NONE, 3, 1);

                        // Each margin attribute is written with its own Code and string value, in
                        // the order bymf() returns them, with no filtering.
                        foreach (CadAttribute cellStyle in block.GetRegistryEntry().chlu().bymf())
                        {
                            handlersValue = cellStyle.Code;
                            WriteField(container, handlersValue.ToString(), cellStyle.GetStringValue(), AutoCadVersion.NONE, 3, 1);
                        }

                        handlersValue = 309;
                        WriteField(container, handlersValue.ToString(), string.Format(StringDecoder.DecodeString(312507013), ObjectType.CELLMARGIN, StringDecoder.DecodeString(312935361)), AutoCadVersion.NONE, 3, 1);
                    }

                    // The 94 field follows the margin block and comes before the per-grid 95
                    // fields.
                    WriteFilteredProperties(container, block.GetRegistryEntry().EntriesByHandle, string.Empty, true, new CadGroupCode[] { CadGroupCode.Cad094 }, null, null);

                    // gridFlag holds the 95 value written before each grid record. A new instance
                    // is created for every registry entry, so the count restarts at 1 for each
                    // cell style.
                    gridFlag = new IntProperty();
                    gridFlag.Value = 1;

                    // One GRIDFORMAT block is written per element of chlw(), in list order. With
                    // an empty list, no 95 or GRIDFORMAT lines appear and TABLEFORMAT closes right
                    // after the 94 field.
                    for (i = 0; i < block.GetRegistryEntry().chlw().Count; i++)
                    {
                        handlersValue = 95;
                        // The 95 value is written before the GRIDFORMAT name line and brackets it
                        // belongs to. For example, three grid records get 95 values of 1, 2 and 4.
                        WriteField(container, handlersValue.ToString(), FormatValue((ValueDescriptorBase)gridFlag), AutoCadVersion.NONE, 3, 1);
                        gridRecord = block.GetRegistryEntry().chlw()[i];

                        handlersValue = 302;
                        WriteField(container, handlersValue.ToString(), ObjectType.GRIDFORMAT.ToString(), AutoCadVersion.NONE, 3, 1);
                        handlersValue = 1;
                        WriteField(container, handlersValue.ToString(), string.Format(StringDecoder.DecodeString(312507013), ObjectType.GRIDFORMAT, StringDecoder.DecodeString(312935373)), AutoCadVersion.NONE, 3, 1);
                        handlersValue = 90;
                        // Each grid record supplies its own 90 value under the empty key with code
                        // Cad090. It must be present because it is indexed directly.
                        WriteField(container, handlersValue.ToString(), FormatValue(gridRecord.EntriesByHandle[string.Empty][CadGroupCode.Cad090]), AutoCadVersion.NONE, 3, 6);

                        WriteFilteredProperties(container, gridRecord.EntriesByHandle, string.Empty, true, new CadGroupCode[] { CadGroupCode.Cad091, CadGroupCode.Cad062, CadGroupCode.Cad092, CadGroupCode.Cad340, CadGroupCode.Cad093, CadGroupCode.Cad040 }, null, null);

                        handlersValue = 309;
                        WriteField(container, handlersValue.ToString(), string.Format(StringDecoder.DecodeString(312507013), ObjectType.GRIDFORMAT, StringDecoder.DecodeString(312935361)), AutoCadVersion.NONE, 3, 1);
                        // Doubling after each record makes the value for the record at index i
                        // equal to 2 raised to the power i, so each grid record gets a distinct
                        // single-bit value.
                        gridFlag.Value *= 2;
                    }

                    handlersValue = 309;
                    // Closes TABLEFORMAT only after every grid record has been written, keeping
                    // all nested blocks inside it.
                    WriteField(container, handlersValue.ToString(), string.Format(StringDecoder.DecodeString(312507013), ObjectType.TABLEFORMAT, StringDecoder.DecodeString(312935361)), AutoCadVersion.NONE, 3, 1);
                }

                handlersValue = 1;
                // The registration's own CELLSTYLE bracket is written whether or not a registry
                // entry exists, so every registration produces exactly one 300 line and one 1/309
                // pair.
                WriteField(container, handlersValue.ToString(), string.Format(StringDecoder.DecodeString(312507013), ObjectType.CELLSTYLE, StringDecoder.DecodeString(312935373)), AutoCadVersion.NONE, 3, 1);
                handlersValue = 90;
                // Unlike the nested 90 fields, this one passes 1 as the last WriteField argument,
                // matching the other fields.
                WriteField(container, handlersValue.ToString(), FormatValue(block.EntriesByHandle[string.Empty][CadGroupCode.Cad090]), AutoCadVersion.NONE, 3, 1);

                // The registration's own fields are limited to codes 91 and 300, read from its
                // EntriesByHandle under the empty key.
                WriteFilteredProperties(container, block.EntriesByHandle, string.Empty, true, new CadGroupCode[] { CadGroupCode.Cad091, CadGroupCode.Cad300 }, null, null);

                handlersValue = 309;
                WriteField(container, handlersValue.ToString(), string.Format(StringDecoder.DecodeString(312507013), ObjectType.CELLSTYLE, StringDecoder.DecodeString(312935361)), AutoCadVersion.NONE, 3, 1);
            }
        }
    }

    /// <summary>
    /// Writes the settings entries stored under the given key, passing each value to WriteOptional
    /// in dictionary order, then the extended data. A key missing from EntriesByHandle makes the
    /// indexer fail before anything is written.
    /// </summary>
    private void WriteSettingsEntries(MultileaderStyleSettings settings, string key, StreamContainer container)
    {
        foreach (KeyValuePair<CadGroupCode, ValueDescriptorBase> data in settings.EntriesByHandle[key])
        {
            WriteOptional(container, data.Value);
        }

        WriteXdata(container, settings.XdataContainer);
    }

    /// <summary>
    /// Writes every entry from GetEntries with the enum key's numeric value as the code string,
    /// then the view's extended data. Values go through FormatValue and WriteField directly, not
    /// through WriteOptional.
    /// </summary>
    private void WriteIndexedValues(ViewRoot view, StreamContainer container)
    {
        foreach (KeyValuePair<CadGroupCode, ValueDescriptorBase> data in view.GetEntries())
        {
            WriteField(container, ((int)data.Key).ToString(), FormatValue(data.Value), AutoCadVersion.NONE, 3, 1);
        }

        WriteXdata(container, view.XdataContainer);
    }

    /// <summary>
    /// Writes a style in three parts: the keyed entries through WriteOptional, then one fixed field
    /// whose code and text both come from decoded strings, then every GetEntries pair by numeric
    /// code. Extended data comes last.
    /// </summary>
    private void WriteNamedValues(StyleRecord style, string key, StreamContainer container)
    {
        foreach (KeyValuePair<CadGroupCode, ValueDescriptorBase> data in style.EntriesByHandle[key])
        {
            WriteOptional(container, data.Value);
        }

        // Reassigning the parameter only changes this method's local copy, because C# passes
        // strings by value. The caller's key is untouched, and the first loop has already finished
        // with the original.
        key = StringDecoder.DecodeString(312935383);
        WriteField(container, StringDecoder.DecodeString(312479576), key, AutoCadVersion.NONE, 3, 1);

        foreach (KeyValuePair<CadGroupCode, ValueDescriptorBase> data in style.GetEntries())
        {
            WriteField(container, ((int)data.Key).ToString(), FormatValue(data.Value), AutoCadVersion.NONE, 3, 1);
        }

        WriteXdata(container, style.XdataContainer);
    }

    /// <summary>
    /// Writes four numeric options in the fixed order 90, 70, 71, 72, taken from dedicated getters,
    /// then the extended data. Any code change here must keep that order.
    /// </summary>
    private void WriteSizeMetrics(ConfigurationSet configuration, StreamContainer container)
    {
        int handlersValue = 90;
        WriteField(container, handlersValue.ToString(), FormatValue(configuration.GetIntOption()), AutoCadVersion.NONE, 3, 1);

        handlersValue = 70;
        WriteField(container, handlersValue.ToString(), FormatValue(configuration.GetFirstShortOption()), AutoCadVersion.NONE, 3, 1);
        handlersValue = 71;
        WriteField(container, handlersValue.ToString(), FormatValue(configuration.GetSecondShortOption()), AutoCadVersion.NONE, 3, 1);
        handlersValue = 72;
        WriteField(container, handlersValue.ToString(), FormatValue(configuration.GetThirdShortOption()), AutoCadVersion.NONE, 3, 1);

        WriteXdata(container, configuration.XdataContainer);
    }

    /// <summary>
    /// Has the same shape as WriteSettingsEntries: the entries under the key go through
    /// WriteOptional, then the extended data.
    /// </summary>
    private void WriteStyleSettings(EntityWithChildren entity, string key, StreamContainer container)
    {
        foreach (KeyValuePair<CadGroupCode, ValueDescriptorBase> data in entity.EntriesByHandle[key])
        {
            WriteOptional(container, data.Value);
        }

        WriteXdata(container, entity.XdataContainer);
    }

    /// <summary>
    /// Writes a long fixed sequence of optional bindings, with six lists of DoubleProperty placed
    /// between them. Each list element is written with its own Type as the code, so a list can add
    /// any number of fields at that point. The order of the calls is the order of the fields in the
    /// output.
    /// </summary>
    private void WriteSheetProperties(MaterialCatalog catalog, StreamContainer container)
    {
        WriteOptional(container, catalog.GetTextBinding1());
        WriteOptional(container, catalog.GetTextBinding2());
        WriteOptional(container, catalog.GetImageBinding3());
        WriteOptional(container, catalog.GetSoundBinding4());
        WriteOptional(container, catalog.GetFontBinding5());
        WriteOptional(container, catalog.GetImageBinding6());
        WriteOptional(container, catalog.GetSoundBinding7());
        WriteOptional(container, catalog.GetFontBinding8());
        WriteOptional(container, catalog.GetSoundBinding9());
        WriteOptional(container, catalog.GetImageBinding10());
        WriteOptional(container, catalog.GetTextBinding11());
        WriteOptional(container, catalog.GetImageBinding12());
        WriteOptional(container, catalog.GetImageBinding13());
        WriteOptional(container, catalog.GetImageBinding14());

        // Each element supplies both its code (its Type, cast to int) and its value. An empty list
        // adds nothing between the neighbouring bindings.
        foreach (DoubleProperty appIdHandle244 in catalog.GetSoundBindingList15())
        {
            WriteField(container, ((int)appIdHandle244.Type).ToString(), FormatValue(appIdHandle244.Value), AutoCadVersion.NONE, 3, 1);
        }

        WriteOptional(container, catalog.GetSoundBinding16());
        WriteOptional(container, catalog.GetImageBinding17());
        WriteOptional(container, catalog.GetSoundBinding18());
        WriteOptional(container, catalog.GetFontBinding19());
        WriteOptional(container, catalog.GetSoundBinding20());
        WriteOptional(container, catalog.GetImageBinding21());
        WriteOptional(container, catalog.GetTextBinding22());
        WriteOptional(container, catalog.GetImageBinding23());
        WriteOptional(container, catalog.GetImageBinding24());
        WriteOptional(container, catalog.GetImageBinding25());

        foreach (DoubleProperty appIdHandle245 in catalog.GetSoundBindingList26())
        {
            WriteField(container, ((int)appIdHandle245.Type).ToString(), FormatValue(appIdHandle245.Value), AutoCadVersion.NONE, 3, 1);
        }

        WriteOptional(container, catalog.GetSoundBinding27());
        WriteOptional(container, catalog.GetImageBinding28());
        WriteOptional(container, catalog.GetTextBinding29());
        WriteOptional(container, catalog.GetImageBinding30());
        WriteOptional(container, catalog.GetImageBinding31());
        WriteOptional(container, catalog.GetImageBinding32());

        foreach (DoubleProperty appIdHandle246 in catalog.GetSoundBindingList33())
        {
            WriteField(container, ((int)appIdHandle246.Type).ToString(), FormatValue(appIdHandle246.Value), AutoCadVersion.NONE, 3, 1);
        }

        WriteOptional(container, catalog.GetSoundBinding34());
        WriteOptional(container, catalog.GetSoundBinding35());
        WriteOptional(container, catalog.GetImageBinding36());
        WriteOptional(container, catalog.GetTextBinding37());
        WriteOptional(container, catalog.GetImageBinding38());
        WriteOptional(container, catalog.GetImageBinding39());
        WriteOptional(container, catalog.GetImageBinding40());

        foreach (DoubleProperty appIdHandle247 in catalog.GetSoundBindingList41())
        {
            WriteField(container, ((int)appIdHandle247.Type).ToString(), FormatValue(appIdHandle247.Value), AutoCadVersion.NONE, 3, 1);
        }

        WriteOptional(container, catalog.GetSoundBinding42());
        WriteOptional(container, catalog.GetImageBinding43());
        WriteOptional(container, catalog.GetTextBinding44());
        WriteOptional(container, catalog.GetImageBinding45());
        WriteOptional(container, catalog.GetImageBinding46());
        WriteOptional(container, catalog.GetImageBinding47());

        foreach (DoubleProperty appIdHandle248 in catalog.GetSoundBindingList48())
        {
            WriteField(container, ((int)appIdHandle248.Type).ToString(), FormatValue(appIdHandle248.Value), AutoCadVersion.NONE, 3, 1);
        }

        WriteOptional(container, catalog.GetSoundBinding49());
        WriteOptional(container, catalog.GetSoundBinding50());
        WriteOptional(container, catalog.GetImageBinding51());
        WriteOptional(container, catalog.GetTextBinding52());
        WriteOptional(container, catalog.GetImageBinding53());
        WriteOptional(container, catalog.GetImageBinding54());

        foreach (DoubleProperty appIdHandle249 in catalog.GetSoundBindingList56())
        {
            WriteField(container, ((int)appIdHandle249.Type).ToString(), FormatValue(appIdHandle249.Value), AutoCadVersion.NONE, 3, 1);
        }

        WriteOptional(container, catalog.GetSoundBinding57());
        WriteOptional(container, catalog.GetSoundBinding58());
        WriteOptional(container, catalog.GetSoundBinding59());
        WriteOptional(container, catalog.GetSoundBinding60());
        WriteOptional(container, catalog.GetShapeBinding61());
        WriteOptional(container, catalog.GetSoundBinding62());
        WriteOptional(container, catalog.GetImageBinding63());
        WriteOptional(container, catalog.GetImageBinding64());
        WriteOptional(container, catalog.GetSoundBinding65());
        WriteOptional(container, catalog.GetSoundBinding66());
        WriteOptional(container, catalog.GetImageBinding67());
        WriteOptional(container, catalog.GetTextBinding68());
        WriteOptional(container, catalog.GetImageBinding69());
        WriteOptional(container, catalog.GetImageBinding70());
        WriteOptional(container, catalog.GetImageBinding71());
        WriteOptional(container, catalog.GetSoundBinding72());
        WriteOptional(container, catalog.GetShapeBinding73());
        WriteOptional(container, catalog.GetImageBinding74());
        WriteOptional(container, catalog.GetImageBinding74());
        WriteOptional(container, catalog.GetImageBinding75());
        WriteOptional(container, catalog.GetTextBinding76());
        WriteOptional(container, catalog.GetShapeBinding77());
        WriteOptional(container, catalog.GetFontBinding78());
        WriteOptional(container, catalog.GetSoundBinding79());
        WriteOptional(container, catalog.GetTextBinding80());
        WriteOptional(container, catalog.GetShapeBinding81());
        WriteOptional(container, catalog.GetFontBinding82());
        WriteOptional(container, catalog.GetFontBinding83());
        WriteOptional(container, catalog.GetTextBinding84());
        WriteOptional(container, catalog.GetImageBinding85());
        WriteOptional(container, catalog.GetSoundBinding86());
        WriteOptional(container, catalog.GetFontBinding87());
        WriteOptional(container, catalog.GetSoundBinding88());
        WriteOptional(container, catalog.GetFontBinding89());
        WriteOptional(container, catalog.GetFontBinding90());
        WriteOptional(container, catalog.GetImageBinding91());

        WriteXdata(container, catalog.XdataContainer);
    }

    /// <summary>
    /// Writes three fields, 70, 3 and 290, all read from one entry set under a single decoded key.
    /// These are followed by a fixed decoded code-and-text pair, every GetEntries pair by numeric
    /// code, and the extended data.
    /// </summary>
    private void WriteHeaderFields(DetailViewStyleSubscriber subscriber, StreamContainer container)
    {
        int handlersValue = 70;
        WriteField(container, handlersValue.ToString(), FormatValue(subscriber.EntriesByHandle[StringDecoder.DecodeString(312963510)][CadGroupCode.Cad070]), AutoCadVersion.NONE, 3, 1);
        handlersValue = 3;
        WriteField(container, handlersValue.ToString(), FormatValue(subscriber.EntriesByHandle[StringDecoder.DecodeString(312963510)][CadGroupCode.Cad003]), AutoCadVersion.NONE, 3, 1);
        handlersValue = 290;
        WriteField(container, handlersValue.ToString(), FormatValue(subscriber.EntriesByHandle[StringDecoder.DecodeString(312963510)][CadGroupCode.Cad290]), AutoCadVersion.NONE, 3, 1);
        // This fixed pair separates the keyed header fields above from the generic entries below
        // it.
        WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312935418), AutoCadVersion.NONE, 3, 1);

        foreach (KeyValuePair<CadGroupCode, ValueDescriptorBase> data in subscriber.GetEntries())
        {
            handlersValue = (int)data.Key;
            WriteField(container, handlersValue.ToString(), FormatValue(data.Value), AutoCadVersion.NONE, 3, 1);
        }

        WriteXdata(container, subscriber.XdataContainer);
    }

    /// <summary>
    /// Writes a record's fields in this order: the 280 count, any unnamed extended data inline, the
    /// 102 attributes, the sub-records, the 311 and 310 binary data, the application code table,
    /// the application records, and finally named extended data. The decoded key is reused for the
    /// 280 property, the code table and the application records.
    /// </summary>
    private void WriteCellRecord(ExtendedRecord record, StreamContainer container)
    {
        int handlersValue;
        string key = StringDecoder.DecodeString(312961074);
        // The count from GetCount goes through WriteProperty together with EntriesByHandle and the
        // decoded key, rather than straight to WriteField.
        WriteProperty(record.EntriesByHandle, container, CadGroupCode.Cad280, FormatValue(record.GetCount()), key);

        // Extended data is handled in two branches that cannot both run. If yyf() has no name, the
        // attributes are written inline here. If it has a name, the container goes through
        // WriteXdata at the end. If yyf() is null, neither branch writes anything.
        if (record.XdataContainer.yyf() != null)
        {
            if (record.XdataContainer.yyf().Name == null && record.XdataContainer.Xdatas.Count > 0)
            {
                // Every group's attributes are written in group order, with each attribute's
                // Attribute value cast to int as its code.
                foreach (NamedDataGroup applicationCodesContainer in record.XdataContainer.Xdatas)
                {
                    foreach (CadAttribute attr in applicationCodesContainer.DataList)
                    {
                        handlersValue = (int)attr.Attribute;
                        WriteField(container, handlersValue.ToString(), attr.Value, AutoCadVersion.NONE, 3, 1);
                    }
                }
            }
        }

        foreach (CadAttribute attr102 in record.Attribute102Values)
        {
            handlersValue = attr102.Code;
            WriteField(container, handlersValue.ToString(), attr102.GetStringValue(), AutoCadVersion.NONE, 3, 1);
        }

        // A sub-record with a non-empty string Value is written as text. One with an empty or null
        // Value is written from its bytes instead, and is skipped entirely when it has no bytes.
        foreach (CadAttribute attr in record.GetSubRecords())
        {
            if (string.IsNullOrEmpty(attr.Value))
            {
                byte[] bytes = attr.GetBytesValue();
                if (bytes != null && bytes.Length != 0)
                {
                    handlersValue = attr.Code;
                    // Enum.Parse accepts a string of digits and returns the enum member with that
                    // numeric value, even if no named member matches. The int cast in the next
                    // line therefore gives back attr.Code, for example 1004 gives 1004.
                    CadGroupCode groupCode = (CadGroupCode)Enum.Parse(typeof(CadGroupCode), handlersValue.ToString());
                    WriteTypedData(bytes, container, (int)groupCode);
                }
            }
            else
            {
                handlersValue = attr.Code;
                WriteField(container, handlersValue.ToString(), attr.Value, AutoCadVersion.NONE, 3, 1);
            }
        }

        // The 311 data is written before the 310 data. Either one is skipped when its byte array
        // is empty, and both pass 254 to WriteBinaryChunks.
        if (record.GetSecondData().Data.Length != 0)
        {
            WriteBinaryChunks(record.GetSecondData().Data, container, CadGroupCode.Cad311, 254);
        }

        if (record.GetFirstData().Data.Length != 0)
        {
            WriteBinaryChunks(record.GetFirstData().Data, container, CadGroupCode.Cad310, 254);
        }

        WriteCodeTable(record.ApplicationCodesContainer, key, container);

        WriteApplicationRecords(container, record.Attributes, key);

        // This only runs when the first group is named, the case the inline branch above excludes,
        // so the extended data is not written by both.
        if (record.XdataContainer.yyf() != null && record.XdataContainer.yyf().Name != null)
        {
            WriteXdata(container, record.XdataContainer);
        }
    }

    /// <summary>
    /// Writes the 100 marker, four port and label values, the attributes of extended data group 2,
    /// the settings value, and then the attributes of group 3. Xdatas must hold at least four
    /// groups because indices 2 and 3 are read directly. The method does not call WriteXdata
    /// itself.
    /// </summary>
    private void WriteLayoutInfo(PinSet pins, StreamContainer container)
    {
        int handlersValue = 100;
        WriteField(container, handlersValue.ToString(), StringDecoder.DecodeString(312962025), AutoCadVersion.NONE, 3, 1);

        WriteOptional(container, pins.GetFirstPort());
        WriteOptional(container, pins.GetSecondPort());
        WriteOptional(container, pins.GetFirstLabel());
        WriteOptional(container, pins.GetSecondLabel());

        // Each attribute's Attribute enum value, cast to int, becomes its code, and its raw Value
        // is written as the text with no formatting.
        foreach (CadAttribute attr1000 in pins.XdataContainer.Xdatas[2].DataList)
        {
            handlersValue = (int)attr1000.Attribute;
            WriteField(container, handlersValue.ToString(), attr1000.Value, AutoCadVersion.NONE, 3, 1);
        }

        WriteOptional(container, pins.GetSettings());

        foreach (CadAttribute attr1002 in pins.XdataContainer.Xdatas[3].DataList)
        {
            handlersValue = (int)attr1002.Attribute;
            WriteField(container, handlersValue.ToString(), attr1002.Value, AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes the common entity fields and the layout fields (the same object passed as a PinSet)
    /// first, then this type's own 100 marker. Each item follows with its own Type as the code, and
    /// the extended data comes last.
    /// </summary>
    private void WriteDocumentBody(ItemCollection2 items, StreamContainer container)
    {
        // Set before the two calls but used only for the marker after them, because those calls
        // write their own codes.
        int handlersValue = 100;
        WriteEntityCommonData(items, container);
        WriteLayoutInfo(items, container);
        WriteField(container, handlersValue.ToString(), StringDecoder.DecodeString(312935296), AutoCadVersion.NONE, 3, 1);

        foreach (ValueDescriptorBase data in items.GetItems())
        {
            handlersValue = (int)data.Type;
            WriteField(container, handlersValue.ToString(), FormatValue(data), AutoCadVersion.NONE, 3, 1);
        }

        WriteXdata(container, items.XdataContainer);
    }

    /// <summary>
    /// Writes the viewport fields through WriteViewport, then this type's 100 marker, then the
    /// extended data. The marker must follow the viewport fields so that the base data comes first.
    /// </summary>
    private void WriteFooter(RotationGripTool tool, StreamContainer container)
    {
        int handlersValue = 100;
        WriteViewport(tool, container);
        WriteField(container, handlersValue.ToString(), StringDecoder.DecodeString(312935330), AutoCadVersion.NONE, 3, 1);
        WriteXdata(container, tool.XdataContainer);
    }

    /// <summary>
    /// Writes the basic info, the 100 marker, the primary and secondary sources, the attributes of
    /// extended data group 2, and then every item by its Type code. This method does not call
    /// WriteXdata, and it needs Xdatas to have at least three groups.
    /// </summary>
    private void WriteSummary(ItemCollectionHolder holder, StreamContainer container)
    {
        int handlersValue = 100;
        WriteBasicInfo(holder, container);
        WriteField(container, handlersValue.ToString(), StringDecoder.DecodeString(312961807), AutoCadVersion.NONE, 3, 1);
        WriteOptional(container, holder.GetPrimarySource());
        WriteOptional(container, holder.GetSecondarySource());

        foreach (CadAttribute attr1000 in holder.XdataContainer.Xdatas[2].DataList)
        {
            handlersValue = (int)attr1000.Attribute;
            WriteField(container, handlersValue.ToString(), attr1000.Value, AutoCadVersion.NONE, 3, 1);
        }

        foreach (ValueDescriptorBase data in holder.GetItems())
        {
            handlersValue = (int)data.Type;
            WriteField(container, handlersValue.ToString(), FormatValue(data), AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes each history entry with its own Type as the code and FormatValue for the text, in the
    /// order GetHistoryEntries returns them, then the extended data.
    /// </summary>
    private void WriteItemList(HistoryObject history, StreamContainer container)
    {
        foreach (ValueDescriptorBase data in history.GetHistoryEntries())
        {
            WriteField(container, ((int)data.Type).ToString(), FormatValue(data), AutoCadVersion.NONE, 3, 1);
        }

        WriteXdata(container, history.XdataContainer);
    }

    /// <summary>
    /// Has the same shape as WriteItemList, reading the entries from the table's GetEntries.
    /// </summary>
    private void WriteEntryList(GeometryTable table, StreamContainer container)
    {
        foreach (ValueDescriptorBase data in table.GetEntries())
        {
            WriteField(container, ((int)data.Type).ToString(), FormatValue(data), AutoCadVersion.NONE, 3, 1);
        }

        WriteXdata(container, table.XdataContainer);
    }

    /// <summary>
    /// Writes four attribute lists in the fixed order shapes, texts, cells, frames, each attribute
    /// by its own Code and raw Value, then the extended data. An empty list just adds nothing at
    /// its position.
    /// </summary>
    private void WriteGroups(TableContent content, StreamContainer container)
    {
        foreach (CadAttribute attr in content.GetShapes())
        {
            WriteField(container, attr.Code.ToString(), attr.Value, AutoCadVersion.NONE, 3, 1);
        }

        foreach (CadAttribute attr in content.GetTexts())
        {
            WriteField(container, attr.Code.ToString(), attr.Value, AutoCadVersion.NONE, 3, 1);
        }

        foreach (CadAttribute attr in content.GetCells())
        {
            WriteField(container, attr.Code.ToString(), attr.Value, AutoCadVersion.NONE, 3, 1);
        }

        foreach (CadAttribute attr in content.GetFrames())
        {
            WriteField(container, attr.Code.ToString(), attr.Value, AutoCadVersion.NONE, 3, 1);
        }

        WriteXdata(container, content.XdataContainer);
    }

    /// <summary>
    /// Writes twelve optional swatch values in a fixed order and then the extended data.
    /// WriteOptional receives each getter's result directly.
    /// </summary>
    private void WriteFlagSet(ColorSwatchSet swatches, StreamContainer container)
    {
        WriteOptional(container, swatches.GetFocus());
        WriteOptional(container, swatches.GetActive());
        WriteOptional(container, swatches.GetBackground());
        WriteOptional(container, swatches.GetAccent());
        WriteOptional(container, swatches.GetShadow());
        WriteOptional(container, swatches.GetHover());
        WriteOptional(container, swatches.GetForeground());
        WriteOptional(container, swatches.GetDisabled());
        WriteOptional(container, swatches.GetBorder());
        WriteOptional(container, swatches.GetLink());
        WriteOptional(container, swatches.GetHighlight());
        WriteOptional(container, swatches.GetText());

        WriteXdata(container, swatches.XdataContainer);
    }

    /// <summary>
    /// Writes four header values, then eleven optional values per template, then five lists of
    /// handle strings under the fixed codes 331, 360, 350, 340 and 330, in that order. This method
    /// does not call WriteXdata.
    /// </summary>
    private void WriteAnnotations(TableRecord record, StreamContainer container)
    {
        int handlersValue;

        WriteOptional(container, record.GetHeader());
        WriteOptional(container, record.GetPrimaryValue());
        WriteOptional(container, record.GetSecondaryValue());
        WriteOptional(container, record.GetTitle());

        foreach (ElementTemplates template in record.GetEntries())
        {
            // Nested values of bebh() and bebj() are reached directly, so both must return a
            // non-null object for every template.
            WriteOptional(container, template.beav());

            WriteOptional(container, template.beax());
            WriteOptional(container, template.beaz());
            WriteOptional(container, template.bebb());
            WriteOptional(container, template.bebd());
            WriteOptional(container, template.bebf());
            WriteOptional(container, template.bebh().abec());
            WriteOptional(container, template.bebh().abee());
            WriteOptional(container, template.bebj().abec());
            WriteOptional(container, template.bebj().abee());
            WriteOptional(container, template.bebj().cgcb());
        }

        foreach (StringProperty data in record.GetLinks())
        {
            // Every string in a list shares that list's fixed code; only the order of the lists
            // sets where each code group appears.
            handlersValue = 331;
            WriteField(container, handlersValue.ToString(), data.Value, AutoCadVersion.NONE, 3, 1);
        }

        foreach (StringProperty data in record.GetChildren())
        {
            handlersValue = 360;
            WriteField(container, handlersValue.ToString(), data.Value, AutoCadVersion.NONE, 3, 1);
        }

        foreach (StringProperty data in record.GetItems())
        {
            handlersValue = 350;
            WriteField(container, handlersValue.ToString(), data.Value, AutoCadVersion.NONE, 3, 1);
        }

        foreach (StringProperty data in record.GetGroups())
        {
            handlersValue = 340;
            WriteField(container, handlersValue.ToString(), data.Value, AutoCadVersion.NONE, 3, 1);
        }

        foreach (StringProperty data in record.GetReferences())
        {
            handlersValue = 330;
            WriteField(container, handlersValue.ToString(), data.Value, AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes the line style, then seven properties (codes 3, 70, 71, 40, 41, 280, 281) through
    /// WriteProperty under one decoded key, then twenty-seven optional values for each item, and
    /// finally the extended data.
    /// </summary>
    private void WriteCatalog(TableStyleSet styleSet, StreamContainer container)
    {
        WriteOptional(container, styleSet.GetLineStyle());
        // The text style is cast to ValueDescriptorBase before formatting, which selects that
        // FormatValue overload. The other getters are passed as they are.
        WriteProperty(styleSet.EntriesByHandle, container, CadGroupCode.Cad003, FormatValue((ValueDescriptorBase)styleSet.GetTextStyle()), StringDecoder.DecodeString(312964710));
        WriteProperty(styleSet.EntriesByHandle, container, CadGroupCode.Cad070, FormatValue(styleSet.GetFillStyle()), StringDecoder.DecodeString(312964710));
        WriteProperty(styleSet.EntriesByHandle, container, CadGroupCode.Cad071, FormatValue(styleSet.GetOutlineStyle()), StringDecoder.DecodeString(312964710));
        WriteProperty(styleSet.EntriesByHandle, container, CadGroupCode.Cad040, FormatValue(styleSet.GetDimensionStyle()), StringDecoder.DecodeString(312964710));
        WriteProperty(styleSet.EntriesByHandle, container, CadGroupCode.Cad041, FormatValue(styleSet.GetDimensionTolerance()), StringDecoder.DecodeString(312964710));
        WriteProperty(styleSet.EntriesByHandle, container, CadGroupCode.Cad280, FormatValue(styleSet.GetLabelStyle()), StringDecoder.DecodeString(312964710));
        WriteProperty(styleSet.EntriesByHandle, container, CadGroupCode.Cad281, FormatValue(styleSet.GetLeaderStyle()), StringDecoder.DecodeString(312964710));

        // Each SignalBank writes its values in this fixed order. Items follow one after another
        // with no separator between them.
        foreach (SignalBank Block in styleSet.GetItems())
        {
            WriteOptional(container, Block.GetLabel());
            WriteOptional(container, Block.GetRatio());
            WriteOptional(container, Block.GetWidth());
            WriteOptional(container, Block.GetHeight());
            WriteOptional(container, Block.GetDepth());
            WriteOptional(container, Block.GetOffset());
            WriteOptional(container, Block.GetHandler());
            WriteOptional(container, Block.GetValidator());
            WriteOptional(container, Block.GetDescription());
            WriteOptional(container, Block.GetFlags());
            WriteOptional(container, Block.GetMode());
            WriteOptional(container, Block.GetLevel());
            WriteOptional(container, Block.GetRank());
            WriteOptional(container, Block.GetWeight());
            WriteOptional(container, Block.GetSlot());
            WriteOptional(container, Block.GetTier());
            WriteOptional(container, Block.GetGain());
            WriteOptional(container, Block.GetLimit());
            WriteOptional(container, Block.GetStep());
            WriteOptional(container, Block.GetBias());
            WriteOptional(container, Block.GetSpan());
            WriteOptional(container, Block.GetPhase());
            WriteOptional(container, Block.GetTurn());
            WriteOptional(container, Block.GetWindow());
            WriteOptional(container, Block.GetDelay());
            WriteOptional(container, Block.GetScale());
            WriteOptional(container, Block.GetTotal());
        }

        WriteXdata(container, styleSet.XdataContainer);
    }
}
