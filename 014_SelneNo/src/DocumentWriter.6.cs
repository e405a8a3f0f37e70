/*
 * Serializes drawing objects as group-code/value pairs on a StreamContainer, with one WriteField
 * call per pair. Each record writer handles one object type and writes its fields in a fixed
 * order. Values come from accessor methods or, through WriteProperty, from a named section of the
 * object's EntriesByHandle. Most writers end with WriteXdata, so an object's extended data follows
 * its own fields. WriteTables2 and WriteNamedObjects wrap whole sections in marker fields and pass
 * each contained entry to a per-type writer, and WriteBinaryChunks splits byte arrays into
 * length-limited fields whose text form depends on cedl.GetImportMode().
 */
using System.Collections.Generic;
using SelneNo;

internal sealed partial class DocumentWriter : IRunnable
{
    /// <summary>
    /// Writes four header properties under one EntriesByHandle section, then one vertex record per
    /// entry, then the container's own xdata once. WriteVertexRecord writes no xdata of its own, so
    /// a group with no entries comes out as just the header and the xdata.
    /// </summary>
    private void WriteObjectRecord(DimensionSettings cont, StreamContainer stream)
    {
        WriteProperty(cont.EntriesByHandle, stream, CadGroupCode.Cad330, cont.GetName(), StringDecoder.DecodeString(312964152));
        WriteProperty(cont.EntriesByHandle, stream, CadGroupCode.Cad090, FormatValue(cont.GetCount()), StringDecoder.DecodeString(312964152));
        WriteProperty(cont.EntriesByHandle, stream, CadGroupCode.Cad070, FormatValue(cont.GetFlags()), StringDecoder.DecodeString(312964152));
        WriteProperty(cont.EntriesByHandle, stream, CadGroupCode.Cad071, FormatValue(cont.GetWidth()), StringDecoder.DecodeString(312964152));
        // Entries are written in the order GetEntries returns them, and each becomes a full
        // WriteVertexRecord block.
        foreach (CadEntityReader entry in cont.GetEntries())
        {
            WriteVertexRecord(entry, stream);
        }
        WriteXdata(stream, cont.XdataContainer);
    }

    /// <summary>
    /// Writes one entry as a flat run of fields: code 1 name, the optional origin, one 331 field
    /// per segment, four optionals, the position as 10/20/30, one 332 field per vertex, then four
    /// more optionals. The two repeated groups (331 and 332) can be empty, and then nothing is
    /// written between their neighbouring fields.
    /// </summary>
    private void WriteVertexRecord(CadEntityReader mline, StreamContainer stream)
    {
        int code = 0;
        WriteField(stream, (code = 1).ToString(), mline.Name(), AutoCadVersion.NONE, 3, 1);
        WriteOptional(stream, mline.Origin());
        foreach (StringProperty item in mline.Segments())
        {
            WriteField(stream, (code = 331).ToString(), item.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteOptional(stream, mline.Extent());
        WriteOptional(stream, mline.Scale());
        WriteOptional(stream, mline.Anchor());
        WriteOptional(stream, mline.Style());
        // X, Y and Z each go out through FormatValue as separate fields on codes 10, 20 and 30,
        // and they sit between the segment handles and the vertex handles.
        WriteField(stream, (code = 10).ToString(), FormatValue(mline.Position().X), AutoCadVersion.NONE, 3, 1);
        WriteField(stream, (code = 20).ToString(), FormatValue(mline.Position().Y), AutoCadVersion.NONE, 3, 1);
        WriteField(stream, (code = 30).ToString(), FormatValue(mline.Position().Z), AutoCadVersion.NONE, 3, 1);
        foreach (StringProperty item2 in mline.Vertices())
        {
            WriteField(stream, (code = 332).ToString(), item2.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteOptional(stream, mline.Bounds());
        WriteOptional(stream, mline.Offset());
        WriteOptional(stream, mline.Label());
        WriteOptional(stream, mline.Tint());
    }

    /// <summary>
    /// Writes a single code-70 value read from GetValue, stored under one section key, and then the
    /// record's xdata.
    /// </summary>
    private void WriteSimpleRecord(ValueRecord view3DWireframe, StreamContainer stream)
    {
        WriteProperty(view3DWireframe.EntriesByHandle, stream, CadGroupCode.Cad070, FormatValue(view3DWireframe.GetValue()), StringDecoder.DecodeString(312961646));
        WriteXdata(stream, view3DWireframe.XdataContainer);
    }

    /// <summary>
    /// Writes each attribute with the integer group code it carries, in list order, so the stored
    /// attributes fully decide the record's layout. An empty attribute list leaves only the xdata.
    /// </summary>
    private void WriteTaggedRecord(DefaultEntity mLInterior, StreamContainer stream)
    {
        foreach (CadAttribute item in mLInterior.GetAttributes())
        {
            int code;
            WriteField(stream, (code = item.Code).ToString(), item.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(stream, mLInterior.XdataContainer);
    }

    /// <summary>
    /// Writes code 330 with the name, then pairs each input (code 331) with the output at the same
    /// index (code 5). Outputs past the input count are not written. For example, 3 inputs and 2
    /// outputs give 331, 5, 331, 5, 331.
    /// </summary>
    private void WritePointPairRecord(NamedComponent leader, StreamContainer stream)
    {
        int code = 0;
        WriteField(stream, (code = 330).ToString(), leader.GetName(), AutoCadVersion.NONE, 3, 1);
        for (int i = 0; i < leader.GetInputs().Count; i++)
        {
            WriteField(stream, (code = 331).ToString(), leader.GetInputs()[i].Value, AutoCadVersion.NONE, 3, 1);
            // An index with no matching output writes the 331 field alone rather than failing on
            // the list indexer.
            if (leader.GetOutputs().Count > i)
            {
                WriteField(stream, (code = 5).ToString(), leader.GetOutputs()[i].Value, AutoCadVersion.NONE, 3, 1);
            }
        }
        WriteXdata(stream, leader.XdataContainer);
    }

    /// <summary>
    /// Writes the code-90 value from GetOwnerSlot, one code-330 field per stored field value, and
    /// then a fixed trailing field. Both the code and the value of that field come from
    /// StringDecoder, and its code string is the same one used for the marker fields in
    /// WriteStyleEntries, WriteFullEntity and WriteBlockRecord.
    /// </summary>
    private void WriteCountedList(FieldListNode solid, StreamContainer stream)
    {
        WriteProperty(solid.EntriesByHandle, stream, CadGroupCode.Cad090, FormatValue(solid.GetOwnerSlot()), StringDecoder.DecodeString(312963283));
        foreach (StringProperty item in solid.GetFields())
        {
            WriteField(stream, 330.ToString(), item.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312935785), AutoCadVersion.NONE, 3, 1);
        WriteXdata(stream, solid.XdataContainer);
    }

    /// <summary>
    /// Writes one code-90 field per integer entry, formatted through FormatValue, then the xdata.
    /// With no entries, only the xdata is written.
    /// </summary>
    private void WriteHandleList(SubentityManagerData hatch, StreamContainer stream)
    {
        foreach (IntProperty item in hatch.GetEntries())
        {
            WriteField(stream, 90.ToString(), FormatValue(item.Value), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(stream, hatch.XdataContainer);
    }

    /// <summary>
    /// The handle list is written without its xdata, which follows once after code 290.
    /// </summary>
    private void WriteExtendedList(AssociationManagerHost pattern, StreamContainer stream)
    {
        // Each integer entry is written directly as its own code-90 field, and nothing else is
        // written between the entries.
        foreach (IntProperty item in pattern.GetEntries())
        {
            WriteField(stream, 90.ToString(), FormatValue(item.Value), AutoCadVersion.NONE, 3, 1);
        }
        // The code-290 value comes from GetSession and is stored under its own section key,
        // distinct from those used by the other writers here.
        WriteProperty(pattern.EntriesByHandle, stream, CadGroupCode.Cad290, FormatValue(pattern.GetSession()), StringDecoder.DecodeString(312964839));
        WriteXdata(stream, pattern.XdataContainer);
    }

    /// <summary>
    /// Casts the incoming element to ImageSettings2 through object. Any other runtime type throws
    /// InvalidCastException before anything is written. Eight properties follow in a fixed code
    /// order (90, 1, 10, 20, 11, 21, 280, 281), all under one section key, and then the xdata.
    /// </summary>
    private void WriteCommonProperties(EntityWithChildren mlineStyleElement, StreamContainer stream)
    {
        ImageSettings2 settings = (ImageSettings2)(object)mlineStyleElement;
        WriteProperty(settings.EntriesByHandle, stream, CadGroupCode.Cad090, FormatValue(settings.GetCount()), StringDecoder.DecodeString(312962809));
        WriteProperty(settings.EntriesByHandle, stream, CadGroupCode.Cad001, settings.GetLabel(), StringDecoder.DecodeString(312962809));
        WriteProperty(settings.EntriesByHandle, stream, CadGroupCode.Cad010, FormatValue(settings.GetScale()), StringDecoder.DecodeString(312962809));
        WriteProperty(settings.EntriesByHandle, stream, CadGroupCode.Cad020, FormatValue(settings.GetMinValue()), StringDecoder.DecodeString(312962809));
        WriteProperty(settings.EntriesByHandle, stream, CadGroupCode.Cad011, FormatValue(settings.GetMaxValue()), StringDecoder.DecodeString(312962809));
        WriteProperty(settings.EntriesByHandle, stream, CadGroupCode.Cad021, FormatValue(settings.GetThreshold()), StringDecoder.DecodeString(312962809));
        WriteProperty(settings.EntriesByHandle, stream, CadGroupCode.Cad280, FormatValue(settings.GetOffset()), StringDecoder.DecodeString(312962809));
        WriteProperty(settings.EntriesByHandle, stream, CadGroupCode.Cad281, FormatValue(settings.GetFlags()), StringDecoder.DecodeString(312962809));
        // Reads XdataContainer through the original parameter, which refers to the same object as
        // the cast variable.
        WriteXdata(stream, mlineStyleElement.XdataContainer);
    }

    /// <summary>
    /// Casts to ItemList4 and writes each item value as a code-330 field in list order, followed by
    /// the xdata.
    /// </summary>
    private void WriteDictionaryEntries(EntityWithChildren tableStyleElement, StreamContainer stream)
    {
        foreach (StringProperty item in ((ItemList4)(object)tableStyleElement).GetItems())
        {
            WriteField(stream, 330.ToString(), item.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(stream, tableStyleElement.XdataContainer);
    }

    /// <summary>
    /// Casts to ParameterGroup. It writes the code-40 numeric value and a marker field, then walks
    /// the primary items as the driving list. For each index it writes code 8, then code 360 and
    /// code 90 when the secondary and tag lists are long enough. For example, 2 primaries, 1
    /// secondary and 2 tags give 8, 360, 90, 8, 90.
    /// </summary>
    private void WriteStyleEntries(EntityWithChildren tableStyleRow, StreamContainer stream)
    {
        ParameterGroup parameters = (ParameterGroup)(object)tableStyleRow;
        WriteField(stream, (40).ToString(), FormatValue(parameters.GetNumericValue()), AutoCadVersion.NONE, 3, 1);
        WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962750), AutoCadVersion.NONE, 3, 1);
        for (int i = 0; i < parameters.GetPrimaryItems().Count; i++)
        {
            WriteField(stream, (8).ToString(), parameters.GetPrimaryItems()[i].Value, AutoCadVersion.NONE, 3, 1);
            // Secondary items and tags past the primary count are never reached, so the primary
            // list sets the number of groups.
            if (parameters.GetSecondaryItems().Count > i)
            {
                WriteField(stream, (360).ToString(), parameters.GetSecondaryItems()[i].Value, AutoCadVersion.NONE, 3, 1);
            }
            if (parameters.GetTags().Count > i)
            {
                WriteField(stream, (90).ToString(), FormatValue(parameters.GetTags()[i]), AutoCadVersion.NONE, 3, 1);
            }
        }
        WriteXdata(stream, tableStyleRow.XdataContainer);
    }

    /// <summary>
    /// Casts to CadProxyObject and writes a long fixed sequence: four counters, an optional handle,
    /// chunked extra data, a code-93 property, an object handle, chunked primary data, typed
    /// entries and a code-94 property. Three optional blocks follow, each framed by marker fields,
    /// and the xdata comes last.
    /// </summary>
    private void WriteFullEntity(EntityWithChildren tableStyleRowContent, StreamContainer stream)
    {
        CadProxyObject proxy = (CadProxyObject)(object)tableStyleRowContent;
        WriteField(stream, (90).ToString(), FormatValue(proxy.GetPrimaryCounter()), AutoCadVersion.NONE, 3, 1);
        WriteField(stream, (91).ToString(), FormatValue(proxy.GetSecondaryCounter()), AutoCadVersion.NONE, 3, 1);
        WriteField(stream, (95).ToString(), FormatValue(proxy.GetTertiaryCounter()), AutoCadVersion.NONE, 3, 1);
        WriteField(stream, (70).ToString(), FormatValue(proxy.GetFlags()), AutoCadVersion.NONE, 3, 1);
        WriteOptional(stream, proxy.GetDataHandle());
        // Extra data goes out as code-311 chunks only when its array is non-empty, so an empty
        // array produces no 311 fields.
        if (proxy.GetExtraData().Data.Length != 0)
        {
            WriteBinaryChunks(proxy.GetExtraData().Data, stream, CadGroupCode.Cad311, 254);
        }
        WriteProperty(tableStyleRowContent.EntriesByHandle, stream, CadGroupCode.Cad093, FormatValue(proxy.GetQuaternaryCounter()), StringDecoder.DecodeString(312962556));
        WriteOptional(stream, proxy.GetObjectHandle());
        // Primary data is passed to WriteBinaryChunks without a length check. An empty array still
        // writes nothing, because that method emits only non-empty text.
        WriteBinaryChunks(proxy.GetPrimaryData(), stream, CadGroupCode.Cad310, 254);
        // Each entry supplies its own group code through its Type, cast to int, so the code
        // written follows the stored entry and not a fixed number.
        foreach (StringProperty item in proxy.GetEntries())
        {
            WriteField(stream, ((int)item.Type).ToString(), item.Value, AutoCadVersion.NONE, 3, 1);
        }
        WriteProperty(tableStyleRowContent.EntriesByHandle, stream, CadGroupCode.Cad094, FormatValue(proxy.GetRevision()), StringDecoder.DecodeString(312962556));
        // Scans the values in one EntriesByHandle section and stops at the first one that IsSet.
        // The three fields of that section are written only when at least one value is set.
        // Looking up the section by key throws if it is absent.
        bool flag = false;
        foreach (ValueDescriptorBase value in proxy.EntriesByHandle[StringDecoder.DecodeString(312962438)].Values)
        {
            if (value.IsSet)
            {
                flag = true;
                break;
            }
        }
        if (flag)
        {
            // This opening marker carries the section key string as its value. The 281, 003 and
            // 350 optionals follow, and a second marker closes the block.
            WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962438), AutoCadVersion.NONE, 3, 1);
            WriteOptional(stream, proxy.EntriesByHandle[StringDecoder.DecodeString(312962438)][CadGroupCode.Cad281]);
            WriteOptional(stream, proxy.EntriesByHandle[StringDecoder.DecodeString(312962438)][CadGroupCode.Cad003]);
            WriteOptional(stream, proxy.EntriesByHandle[StringDecoder.DecodeString(312962438)][CadGroupCode.Cad350]);
            WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312935048), AutoCadVersion.NONE, 3, 1);
        }
        // A modified proxy gets two extra marker fields and no values between them.
        if (proxy.IsModified())
        {
            WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312934881), AutoCadVersion.NONE, 3, 1);
            WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312934569), AutoCadVersion.NONE, 3, 1);
        }
        // Children are written only when at least one exists. They are preceded by a marker whose
        // value string is the same key that WritePropertyDictionary reads its entries from. Each
        // child is written with its own Type code and formatted value.
        if (proxy.GetChildren().Count > 0)
        {
            WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961580), AutoCadVersion.NONE, 3, 1);
            foreach (ValueDescriptorBase item2 in proxy.GetChildren())
            {
                WriteField(stream, ((int)item2.Type).ToString(), FormatValue(item2), AutoCadVersion.NONE, 3, 1);
            }
        }
        WriteXdata(stream, proxy.XdataContainer);
    }

    /// <summary>
    /// Casts to CadFilterRegistrar and writes every pair in one EntriesByHandle section, using the
    /// integer group code and the formatted value. Unlike WriteFilteredProperties, it does not
    /// filter empty values, so unset entries are written as well.
    /// </summary>
    private void WritePropertyDictionary(EntityWithChildren entity, StreamContainer stream)
    {
        foreach (KeyValuePair<CadGroupCode, ValueDescriptorBase> item in ((CadFilterRegistrar)(object)entity).EntriesByHandle[StringDecoder.DecodeString(312961580)])
        {
            WriteField(stream, ((int)item.Key).ToString(), FormatValue(item.Value), AutoCadVersion.NONE, 3, 1);
        }
        WriteXdata(stream, entity.XdataContainer);
    }

    /// <summary>
    /// Splits a byte array into fields on code gc, each holding at most dataChunkLimit bytes. A
    /// full chunk is flushed as soon as the byte count reaches a multiple of the limit, and any
    /// remainder is flushed at the end. An empty array writes nothing.
    /// </summary>
    internal void WriteBinaryChunks(byte[] image, StreamContainer stream, CadGroupCode gc, int dataChunkLimit)
    {
        int num = 0;
        string text = string.Empty;
        // When cedl.GetImportMode() is Ktx01 or Ktx02, the limit is halved and each byte is
        // formatted as text with one of two StringDecoder format strings. With a limit of 254, 300
        // bytes give fields of 127, 127 and 46 bytes.
        if (cedl.GetImportMode() == DxfVersion.Ktx01 || cedl.GetImportMode() == DxfVersion.Ktx02)
        {
            dataChunkLimit /= 2;
            while (num < image.Length)
            {
                // Codes 90 and 70 use one byte format and every other code uses the other.
                text = ((gc != CadGroupCode.Cad090 && gc != CadGroupCode.Cad070) ? (text + image[num].ToString(StringDecoder.DecodeString(312476029))) : (text + image[num].ToString(StringDecoder.DecodeString(312935797))));
                num++;
                if (num % dataChunkLimit == 0)
                {
                    WriteField(stream, ((int)gc).ToString(), text, AutoCadVersion.NONE, 3, 1);
                    text = string.Empty;
                }
            }
        }
        else
        {
            while (num < image.Length)
            {
                // Outside the Ktx modes, each byte becomes one char with the same numeric value,
                // so one byte maps to one character. With a limit of 254, 300 bytes give a
                // 254-character field and a 46-character field.
                text += ((char)image[num]).ToString();
                num++;
                if (num % dataChunkLimit == 0)
                {
                    WriteField(stream, ((int)gc).ToString(), text, AutoCadVersion.NONE, 3, 1);
                    text = string.Empty;
                }
            }
        }
        // When the length is an exact multiple of the limit, text was just reset inside the loop,
        // so no empty trailing field is written. For example, 254 bytes produce exactly one field.
        if (!string.IsNullOrEmpty(text))
        {
            WriteField(stream, ((int)gc).ToString(), text, AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// For each named list, writes code 2 with the name, then each attribute under its own integer
    /// code. It then passes that list's ApplicationCodesContainer to WriteCodeTable together with
    /// the same applicationDefinedCodes string for every list.
    /// </summary>
    private void WriteApplicationRecords(StreamContainer stream, List<NamedAttributeList> applicationCodeList, string applicationDefinedCodes)
    {
        foreach (NamedAttributeList applicationCode in applicationCodeList)
        {
            WriteField(stream, 2.ToString(), applicationCode.Name, AutoCadVersion.NONE, 3, 1);
            foreach (CadAttribute attributeValue in applicationCode.AttributeValues)
            {
                int code;
                WriteField(stream, (code = attributeValue.Code).ToString(), attributeValue.Value, AutoCadVersion.NONE, 3, 1);
            }
            WriteCodeTable(applicationCode.ApplicationCodesContainer, applicationDefinedCodes, stream);
        }
    }

    /// <summary>
    /// Writes the values of one section of boundaryContainer. boundaryKey must exist in
    /// boundaryContainer, or the indexer throws. Without customOrder, entries are written in the
    /// section's own enumeration order. With customOrder, only the listed codes whose value IsSet
    /// are kept, gathered into a new dictionary in that order. Each code in customOrder must exist
    /// in the section, and a duplicate code makes Add throw.
    /// </summary>
    private void WriteFilteredProperties(StreamContainer stream, Dictionary<string, Dictionary<CadGroupCode, ValueDescriptorBase>> boundaryContainer, string boundaryKey, bool forceWrite, IEnumerable<CadGroupCode> customOrder, List<CadGroupCode> excludeKeys, EntityWithChildren entity)
    {
        Dictionary<CadGroupCode, ValueDescriptorBase> dictionary = null;
        if (customOrder != null)
        {
            dictionary = new Dictionary<CadGroupCode, ValueDescriptorBase>();
            foreach (CadGroupCode item in customOrder)
            {
                if (boundaryContainer[boundaryKey][item].IsSet)
                {
                    dictionary.Add(item, boundaryContainer[boundaryKey][item]);
                }
            }
        }
        else
        {
            dictionary = boundaryContainer[boundaryKey];
        }
        foreach (KeyValuePair<CadGroupCode, ValueDescriptorBase> item2 in dictionary)
        {
            // A null excludeKeys excludes nothing, and otherwise any code in the list is skipped.
            if (excludeKeys == null || !excludeKeys.Contains(item2.Key))
            {
                string text = FormatValue(item2.Value);
                // Entries whose formatted text is null or empty are dropped unless forceWrite is
                // true.
                if (!string.IsNullOrEmpty(text) || forceWrite)
                {
                    // Codes 280, 270, 281 and 90 are skipped when their trimmed text equals one
                    // fixed StringDecoder string. All other codes pass this test.
                    if ((item2.Key != CadGroupCode.Cad280 && item2.Key != CadGroupCode.Cad270 && item2.Key != CadGroupCode.Cad281 && item2.Key != CadGroupCode.Cad090) || !(text.Trim() == StringDecoder.DecodeString(312690894)))
                    {
                        // Code 271 is skipped on the same text match, but only when the entity is
                        // an ExtendedRecord. On other entity types, a matching 271 is written.
                        if (item2.Key != CadGroupCode.Cad271 || !(text.Trim() == StringDecoder.DecodeString(312690894)) || !((object)entity is ExtendedRecord))
                        {
                            // For an ExtendedRecord, code 70 is never written from the stored
                            // value. The integer in entity.DxfDataFormat is written instead when
                            // it has a value, and when it is null nothing is written for code 70.
                            // The continue skips the normal write in both cases.
                            if (item2.Key == CadGroupCode.Cad070 && (object)entity is ExtendedRecord)
                            {
                                int? dxfDataFormat = entity.DxfDataFormat;
                                if (dxfDataFormat.HasValue)
                                {
                                    int code;
                                    WriteField(stream, ((int)item2.Key).ToString(), (code = entity.DxfDataFormat.Value).ToString(), AutoCadVersion.NONE, 3, 1);
                                }
                                continue;
                            }
                            WriteField(stream, ((int)item2.Key).ToString(), text, AutoCadVersion.NONE, 3, 1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes nothing when there are no embedded objects. Otherwise, each object gets a code-101
    /// field with a fixed StringDecoder value, followed by its DataList attributes, each under its
    /// integer group code.
    /// </summary>
    internal void WriteEmbeddedObjects(StreamContainer stream, EmbeddedObjectContainer dictionaryWithType)
    {
        if (dictionaryWithType.EmbeddedObjects.Count <= 0)
        {
            return;
        }
        foreach (DataRegistry embeddedObject in dictionaryWithType.EmbeddedObjects)
        {
            int code;
            WriteField(stream, (code = 101).ToString(), StringDecoder.DecodeString(312935690), AutoCadVersion.NONE, 3, 1);
            foreach (CadAttribute data in embeddedObject.DataList)
            {
                WriteField(stream, ((int)data.Attribute).ToString(), data.Value, AutoCadVersion.NONE, 3, 1);
            }
        }
    }

    /// <summary>
    /// Writes each xdata group as a code-1001 field naming the group, followed by the group's items
    /// under their own integer codes. A group with a null or empty Name gets a fixed StringDecoder
    /// name instead, so a 1001 field opens every group. An empty collection writes nothing.
    /// </summary>
    internal void WriteXdata(StreamContainer stream, XDataCollection xdataContainer)
    {
        if (xdataContainer.Xdatas.Count <= 0)
        {
            return;
        }
        foreach (NamedDataGroup xdata in xdataContainer.Xdatas)
        {
            int code;
            if (!string.IsNullOrEmpty(xdata.Name))
            {
                WriteField(stream, (code = 1001).ToString(), xdata.Name, AutoCadVersion.NONE, 3, 1);
            }
            else
            {
                WriteField(stream, (code = 1001).ToString(), StringDecoder.DecodeString(312959498), AutoCadVersion.NONE, 3, 1);
            }
            CadGroupCode attribute;
            foreach (CadAttribute data in xdata.DataList)
            {
                attribute = data.Attribute;
                WriteField(stream, ((int)attribute).ToString(), data.Value, AutoCadVersion.NONE, 3, 1);
            }
        }
    }

    /// <summary>
    /// Writes a section only when the block dictionary is non-null and has at least one entry. The
    /// section is two opening fields, one WriteEntry call per DictionaryEntry, and a closing field,
    /// all built from StringDecoder strings. A null or empty dictionary produces no section at all.
    /// </summary>
    private void WriteNamedObjects(StreamContainer stream, EldeTix objContainer)
    {
        // GetBlockDictionaryDirect is called again for the loop below, so it must return the same
        // collection on every call.
        if (objContainer.GetBlockDictionaryDirect() != null && objContainer.GetBlockDictionaryDirect().Count > 0)
        {
            WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960263), AutoCadVersion.NONE, 3, 1);
            WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312935700), AutoCadVersion.NONE, 3, 1);
            foreach (System.Collections.DictionaryEntry item in objContainer.GetBlockDictionaryDirect())
            {
                WriteEntry(item, stream);
            }
            WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960628), AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Opens the section when at least one of the nine containers is non-null, then writes each
    /// non-null container as its own table in a fixed order. The order is cad options, layouts,
    /// header, plot, viewports, color table, materials, prototype, sections. Each table has the
    /// same shape: two opening fields naming the table, WriteTableHeader with the table's group
    /// codes and Count, one record per element, and a closing field.
    /// </summary>
    private void WriteTables2(StreamContainer stream, EldeTix lawContainer)
    {
        if (lawContainer.GetCadOptions() != null || lawContainer.GetLayouts() != null || lawContainer.GetHeaderDirect() != null || lawContainer.GetPlot() != null || lawContainer.GetViewports() != null || lawContainer.GetColorTable() != null || lawContainer.GetMaterials() != null || lawContainer.GetPrototype() != null || lawContainer.GetSections() != null)
        {
            WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960263), AutoCadVersion.NONE, 3, 1);
            WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312935721), AutoCadVersion.NONE, 3, 1);
            if (lawContainer.GetCadOptions() != null)
            {
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312935738), AutoCadVersion.NONE, 3, 1);
                WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312961467), AutoCadVersion.NONE, 3, 1);
                // WriteTableHeader receives the element count before the elements are written, so
                // Count must match what the enumerator yields.
                WriteTableHeader(lawContainer.GetCadOptions().CadSymbolTableGroupCodes, stream, lawContainer.GetCadOptions().Count);
                System.Collections.IEnumerator enumerator = lawContainer.GetCadOptions().GetEnumerator();
                // This try/finally disposes the enumerator when it implements IDisposable, the
                // same cleanup foreach performs. The elements are cast directly, so an element of
                // another type throws InvalidCastException partway through the table.
                try
                {
                    while (enumerator.MoveNext())
                    {
                        DwgObjectBase item = (DwgObjectBase)enumerator.Current;
                        WriteViewportRecord(item, stream);
                    }
                }
                finally
                {
                    if (enumerator is System.IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960570), AutoCadVersion.NONE, 3, 1);
            }
            if (lawContainer.GetLayouts() != null)
            {
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312935738), AutoCadVersion.NONE, 3, 1);
                WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312961417), AutoCadVersion.NONE, 3, 1);
                WriteTableHeader(lawContainer.GetLayouts().GetGroupCodes(), stream, lawContainer.GetLayouts().Count);
                // Layouts, materials and prototype are enumerated as dictionaries, so their
                // writers receive DictionaryEntry values rather than objects, and they use
                // GetGroupCodes instead of CadSymbolTableGroupCodes for the header.
                System.Collections.IDictionaryEnumerator enumerator2 = lawContainer.GetLayouts().GetEnumerator();
                try
                {
                    while (enumerator2.MoveNext())
                    {
                        System.Collections.DictionaryEntry entry = (System.Collections.DictionaryEntry)enumerator2.Current;
                        WriteLinetypeRecord(entry, stream);
                    }
                }
                finally
                {
                    if (enumerator2 is System.IDisposable disposable2)
                    {
                        disposable2.Dispose();
                    }
                }
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960570), AutoCadVersion.NONE, 3, 1);
            }
            if (lawContainer.GetHeaderDirect() != null)
            {
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312935738), AutoCadVersion.NONE, 3, 1);
                WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312961525), AutoCadVersion.NONE, 3, 1);
                WriteTableHeader(lawContainer.GetHeaderDirect().CadSymbolTableGroupCodes, stream, lawContainer.GetHeaderDirect().Count);
                System.Collections.IEnumerator enumerator = lawContainer.GetHeaderDirect().GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        IDwgObject item2 = (IDwgObject)enumerator.Current;
                        WriteLayerRecord(item2, stream);
                    }
                }
                finally
                {
                    if (enumerator is System.IDisposable disposable3)
                    {
                        disposable3.Dispose();
                    }
                }
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960570), AutoCadVersion.NONE, 3, 1);
            }
            if (lawContainer.GetPlot() != null)
            {
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312935738), AutoCadVersion.NONE, 3, 1);
                WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312961447), AutoCadVersion.NONE, 3, 1);
                WriteTableHeader(lawContainer.GetPlot().CadSymbolTableGroupCodes, stream, lawContainer.GetPlot().Count);
                System.Collections.IEnumerator enumerator = lawContainer.GetPlot().GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        IDwgObject item3 = (IDwgObject)enumerator.Current;
                        WriteTextStyleRecord(item3, stream);
                    }
                }
                finally
                {
                    if (enumerator is System.IDisposable disposable4)
                    {
                        disposable4.Dispose();
                    }
                }
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960570), AutoCadVersion.NONE, 3, 1);
            }
            if (lawContainer.GetViewports() != null)
            {
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312935738), AutoCadVersion.NONE, 3, 1);
                WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312961359), AutoCadVersion.NONE, 3, 1);
                WriteTableHeader(lawContainer.GetViewports().CadSymbolTableGroupCodes, stream, lawContainer.GetViewports().Count);
                System.Collections.IEnumerator enumerator = lawContainer.GetViewports().GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        DwgObjectBase item4 = (DwgObjectBase)enumerator.Current;
                        WriteViewRecord(item4, stream);
                    }
                }
                finally
                {
                    if (enumerator is System.IDisposable disposable5)
                    {
                        disposable5.Dispose();
                    }
                }
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960570), AutoCadVersion.NONE, 3, 1);
            }
            if (lawContainer.GetColorTable() != null)
            {
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312935738), AutoCadVersion.NONE, 3, 1);
                WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312961346), AutoCadVersion.NONE, 3, 1);
                WriteTableHeader(lawContainer.GetColorTable().CadSymbolTableGroupCodes, stream, lawContainer.GetColorTable().Count);
                System.Collections.IEnumerator enumerator = lawContainer.GetColorTable().GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        DwgObjectBase item5 = (DwgObjectBase)enumerator.Current;
                        WriteUcsRecord(item5, stream);
                    }
                }
                finally
                {
                    if (enumerator is System.IDisposable disposable6)
                    {
                        disposable6.Dispose();
                    }
                }
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960570), AutoCadVersion.NONE, 3, 1);
            }
            if (lawContainer.GetMaterials() != null)
            {
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312935738), AutoCadVersion.NONE, 3, 1);
                WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312960550), AutoCadVersion.NONE, 3, 1);
                WriteTableHeader(lawContainer.GetMaterials().GetGroupCodes(), stream, lawContainer.GetMaterials().Count);
                System.Collections.IDictionaryEnumerator enumerator2 = lawContainer.GetMaterials().GetEnumerator();
                try
                {
                    while (enumerator2.MoveNext())
                    {
                        System.Collections.DictionaryEntry entry2 = (System.Collections.DictionaryEntry)enumerator2.Current;
                        WriteApplicationRecord(entry2, stream);
                    }
                }
                finally
                {
                    if (enumerator2 is System.IDisposable disposable7)
                    {
                        disposable7.Dispose();
                    }
                }
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960570), AutoCadVersion.NONE, 3, 1);
            }
            if (lawContainer.GetPrototype() != null)
            {
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312935738), AutoCadVersion.NONE, 3, 1);
                WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312961506), AutoCadVersion.NONE, 3, 1);
                WriteTableHeader(lawContainer.GetPrototype().GetGroupCodes(), stream, lawContainer.GetPrototype().Count);
                System.Collections.IDictionaryEnumerator enumerator2 = lawContainer.GetPrototype().GetEnumerator();
                try
                {
                    while (enumerator2.MoveNext())
                    {
                        System.Collections.DictionaryEntry entry3 = (System.Collections.DictionaryEntry)enumerator2.Current;
                        // This call passes a DictionaryEntry, so it goes to a WriteBlockRecord
                        // overload other than the DwgObjectBase one used for the sections table.
                        WriteBlockRecord(entry3, stream);
                    }
                }
                finally
                {
                    if (enumerator2 is System.IDisposable disposable8)
                    {
                        disposable8.Dispose();
                    }
                }
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960570), AutoCadVersion.NONE, 3, 1);
            }
            if (lawContainer.GetSections() != null)
            {
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312935738), AutoCadVersion.NONE, 3, 1);
                // The table name written here is the same string that WriteBlockRecord writes as
                // each record's marker value.
                WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312961487), AutoCadVersion.NONE, 3, 1);
                WriteTableHeader(lawContainer.GetSections().CadSymbolTableGroupCodes, stream, lawContainer.GetSections().Count);
                System.Collections.IEnumerator enumerator = lawContainer.GetSections().GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        DwgObjectBase item6 = (DwgObjectBase)enumerator.Current;
                        WriteBlockRecord(item6, stream);
                    }
                }
                finally
                {
                    if (enumerator is System.IDisposable disposable9)
                    {
                        disposable9.Dispose();
                    }
                }
                WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960570), AutoCadVersion.NONE, 3, 1);
            }
            // This single closing field ends the whole section after the last non-null table.
            WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960628), AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes one block record. Entries that are not a BlockHeaderObject, or that have a null or
    /// empty BlockName, are skipped silently with no output, yet they still count in the Count
    /// already passed to WriteTableHeader.
    /// </summary>
    private void WriteBlockRecord(DwgObjectBase tableEntry, StreamContainer stream)
    {
        if (!(tableEntry is BlockHeaderObject entity) || string.IsNullOrEmpty(entity.BlockName))
        {
            return;
        }
        Dictionary<string, Dictionary<CadGroupCode, ValueDescriptorBase>> boundaryContainerCopy = tableEntry.EntriesByHandle;
        WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312961487), AutoCadVersion.NONE, 3, 1);
        WriteField(stream, (5).ToString(), entity.ObjectHandle, AutoCadVersion.NONE, 3, 1);
        // The first WriteCodeTable call uses an empty application key. A second call with the
        // record's section key comes after the name and preview.
        WriteCodeTable(entity.ApplicationCodesContainer, string.Empty, stream);
        WriteOptional(stream, entity.GetSoftOwnerRecord());
        // Two marker fields sit between the owner data and the block name. The second marker's
        // value is the same section key used for the 70/280/281 properties below.
        WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312935630), AutoCadVersion.NONE, 3, 1);
        WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312965439), AutoCadVersion.NONE, 3, 1);
        WriteField(stream, (2).ToString(), entity.BlockName, AutoCadVersion.NONE, 3, 1);
        WriteOptional(stream, entity.HardPointerToLayout);
        // The preview bitmap is written as code-310 chunks of up to 254 bytes, and only when it is
        // non-empty.
        if (entity.BitmapPreviewData.Length != 0)
        {
            WriteBinaryChunks(entity.BitmapPreviewData, stream, CadGroupCode.Cad310, 254);
        }
        WriteCodeTable(entity.ApplicationCodesContainer, StringDecoder.DecodeString(312965439), stream);
        // Insertion units, explodability and scalability go out as codes 70, 280 and 281, looked
        // up in the block's EntriesByHandle under the section key.
        WriteProperty(boundaryContainerCopy, stream, CadGroupCode.Cad070, FormatValue(entity.BlockInsertionUnits), StringDecoder.DecodeString(312965439));
        WriteProperty(boundaryContainerCopy, stream, CadGroupCode.Cad280, FormatValue(entity.BlockExplodability), StringDecoder.DecodeString(312965439));
        WriteProperty(boundaryContainerCopy, stream, CadGroupCode.Cad281, FormatValue(entity.BlockScalability), StringDecoder.DecodeString(312965439));
        WriteXdata(stream, entity.XdataContainer);
    }
}
