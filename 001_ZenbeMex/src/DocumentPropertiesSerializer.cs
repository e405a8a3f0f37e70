/*
 * Converts built-in and custom document properties to and from the two OLE property-set streams of
 * a compound file. On read, ReadStreams stores the target collections in fields and parses the
 * summary stream before the document summary stream. It routes each numeric property id to a named
 * built-in property through two static code-to-name tables and warns on ids it does not handle. On
 * write, WriteContainer builds fresh property sections, fills them from the built-in and then the
 * custom collections, and saves each set into the storage under its stream name. Both directions
 * share the collection and section fields, so calls on one instance must not overlap.
 */
using ZenbeMex;
using ZenbeMex.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads and writes standard document properties stored in an OLE2 compound file.
/// </summary>
internal sealed class DocumentPropertiesSerializer
{
    internal DocumentPropertiesSerializer() { }
    /// <summary>
    /// Warnings from reading and writing go to this callback through WarningReporter2; the
    /// parameterless constructor leaves it null.
    /// </summary>
    internal DocumentPropertiesSerializer(IWarningCallback callback)
    {
        mFallbackWarningCallback = callback;
    }

    /// <summary>
    /// Fills the two tables used in both directions: summary codes 2–8, 11–16, 18 and 19, and
    /// document summary codes 2, 4–6, 11–17, 19, 22, 23 and 26–29. The same string-table keys
    /// reappear in gSummaryNameKeys, gDocSummaryNameKeys and gSkippedNameKeys, which is how
    /// WriteBuiltInProperties decides where each name goes.
    /// </summary>
    static DocumentPropertiesSerializer()
    {
        gDocSummaryCodes.Add(23, StringTable2.Lookup(-2076909925));
        gDocSummaryCodes.Add(17, StringTable2.Lookup(-2076321748));
        gDocSummaryCodes.Add(2, StringTable2.Lookup(-2076783047));
        gDocSummaryCodes.Add(4, StringTable2.Lookup(-2076321449));
        gDocSummaryCodes.Add(5, StringTable2.Lookup(-2076321419));
        gDocSummaryCodes.Add(6, StringTable2.Lookup(-2076321394));
        gDocSummaryCodes.Add(12, StringTable2.Lookup(-2076321313));
        gDocSummaryCodes.Add(13, StringTable2.Lookup(-2076321332));
        gDocSummaryCodes.Add(14, StringTable2.Lookup(-2076991500));
        gDocSummaryCodes.Add(15, StringTable2.Lookup(-2076783062));
        gDocSummaryCodes.Add(16, StringTable2.Lookup(-2076321296));
        gDocSummaryCodes.Add(11, StringTable2.Lookup(-2076321308));
        gDocSummaryCodes.Add(19, StringTable2.Lookup(-2076321772));
        gDocSummaryCodes.Add(22, StringTable2.Lookup(-2076321788));
        gDocSummaryCodes.Add(27, StringTable2.Lookup(-2076783068));
        gDocSummaryCodes.Add(26, StringTable2.Lookup(-2076935875));
        gDocSummaryCodes.Add(28, StringTable2.Lookup(-2076321689));
        gDocSummaryCodes.Add(29, StringTable2.Lookup(-2076321667));

        gSummaryCodes.Add(2, StringTable2.Lookup(-2076958678));
        gSummaryCodes.Add(3, StringTable2.Lookup(-2076958639));
        gSummaryCodes.Add(4, StringTable2.Lookup(-2076958682));
        gSummaryCodes.Add(5, StringTable2.Lookup(-2076958653));
        gSummaryCodes.Add(6, StringTable2.Lookup(-2076782160));
        gSummaryCodes.Add(7, StringTable2.Lookup(-2076321347));
        gSummaryCodes.Add(8, StringTable2.Lookup(-2077087781));
        gSummaryCodes.Add(11, StringTable2.Lookup(-2077088168));
        gSummaryCodes.Add(12, StringTable2.Lookup(-2077088142));
        gSummaryCodes.Add(13, StringTable2.Lookup(-2077088108));
        gSummaryCodes.Add(14, StringTable2.Lookup(-2076782105));
        gSummaryCodes.Add(15, StringTable2.Lookup(-2077088044));
        gSummaryCodes.Add(16, StringTable2.Lookup(-2077088019));
        gSummaryCodes.Add(19, StringTable2.Lookup(-2076321362));
        gSummaryCodes.Add(18, StringTable2.Lookup(-2076321531));
    }

    /// <summary>
    /// Reads the SummaryInformation and DocumentSummaryInformation properties streams from ole storage.
    /// </summary>
    internal void ReadContainer(StorageDirectory storage, BuiltInDocumentProperties builtInProps, CustomDocumentProperties customProps)
    {
        // Each entry is cast to Stream; both readers return early on a null or zero-length stream,
        // so one stream can be read without the other.
        this.ReadStreams(
            (Stream)storage.GetEntry(StringTable2.Lookup(-2076342427)),
            (Stream)storage.GetEntry(StringTable2.Lookup(-2076342397)),
            builtInProps, customProps);
    }

    /// <summary>
    /// Reads the SummaryInformation and DocumentSummaryInformation properties streams.
    /// </summary>
    internal void ReadStreams(Stream summaryStream, Stream docSummaryStream, BuiltInDocumentProperties builtInProps, CustomDocumentProperties customProps)
    {
        mBuiltInProps = builtInProps;
        mCustomProps = customProps;
        // Reset before reading so that HyperlinksData is kept only when this read finds a true
        // value for document summary code 0x16.
        mHyperlinksChanged = false;

        // Summary information must be read first, because the title fallback at the end of
        // ReadDocSummaryInformation compares the Title that this pass may have set.
        ReadSummaryInformation(summaryStream);
        ReadDocSummaryInformation(docSummaryStream);
    }

    /// <summary>
    /// Reads the SummaryInformation stream from the specified stream.
    /// </summary>
    private void ReadSummaryInformation(Stream stream)
    {
        if (stream == null || stream.Length == 0)
            return;

        PropertySetReader infoParser = new PropertySetReader(stream, 1);

        // Only the first section is used; a stream with no sections leaves every built-in property
        // unchanged.
        if (infoParser.GetSections().Count == 0)
            return;

        PropertyList properties = infoParser.GetSections()[0].GetProperties();

        for (int i = 0; i < properties.Count(); ++i)
        {
            PropertyEntry prop = properties[i];

            // Ids are grouped by the value type they should carry; SetBuiltInProperty drops any
            // value whose type does not match, so a malformed entry is ignored without a warning.
            switch (prop.GetId())
            {
                case 0x0001:
                    // do nothing
                    break;
                case 0x0002:
                case 0x0003:
                case 0x0004:
                case 0x0005:
                case 0x0006:
                case 0x0007:
                case 0x0008:
                case 0x0012:
                    SetBuiltInProperty(GetSummaryName(prop.GetId()), prop.GetValue(), PropertyType.String);
                    break;
                case 0x000b:
                case 0x000c:
                case 0x000d:
                    SetBuiltInProperty(GetSummaryName(prop.GetId()), prop.GetValue(), PropertyType.DateTime);
                    break;
                case 0x000e:
                case 0x000f:
                case 0x0010:
                case 0x0013:
                    SetBuiltInProperty(GetSummaryName(prop.GetId()), prop.GetValue(), PropertyType.Number);
                    break;
                case 0x0009:
                    // Code 9 arrives as a string and is stored as a number; a string that
                    // ParseIntOrMinValue turns into int.MinValue raises a warning instead, and a
                    // value that is not a string is skipped silently.
                    if (prop.GetValue() is string)
                    {
                        int idx = NumberFormatter3.ParseIntOrMinValue((string)prop.GetValue());
                        if (idx != int.MinValue)
                            SetBuiltInProperty(StringTable2.Lookup(-2077087757), idx, PropertyType.Number);
                        else
                            Warn(StringTable2.Lookup(-2076342367), Array.Empty<object>());
                    }
                    break;
                case 0x000a:
                    // Code 10 is stored as whole minutes since 1 January 1601 through
                    // ComputeOLEDateValue; for example, 2 January 1601 00:00 becomes 1440.
                    if (prop.GetValue() is DateTime)
                        SetBuiltInProperty(StringTable2.Lookup(-2077088243), ComputeOLEDateValue((DateTime)prop.GetValue()), PropertyType.Number);
                    else
                        Warn(StringTable2.Lookup(-2076342334), Array.Empty<object>());
                    break;
                // Any id not listed above, including 0x11, is reported as a warning with the id as
                // its argument.
                default:
                    Warn(StringTable2.Lookup(-2076342760), new object[] { prop.GetId() });
                    break;
            }
        }
    }

    /// <summary>
    /// Reads the DocumentSummaryInformation stream from the specified stream.
    /// </summary>
    private void ReadDocSummaryInformation(Stream stream)
    {
        if (stream == null || stream.Length == 0)
            return;

        PropertySetReader infoParser = new PropertySetReader(stream, 2);

        // Sections with the document-summary format id carry built-in properties; every other
        // section, whatever its format id, is read as user-defined properties.
        foreach (PropertySection section in infoParser.GetSections())
        {
            if (section.GetFormatId().Equals(PropertySection.DocSummaryInformationId))
            {
                ReadDocSummaryInfoSection(section.GetProperties());
            }
            else
            {
                ReadUserDefSection(section.GetProperties());
            }
        }

        // When the document Title property is empty, the title is taken from
        // the first element in the TitlesOfParts property.
        if (mBuiltInProps.Contains(StringTable2.Lookup(-2076958678)) &&
            mBuiltInProps.Title == PropertySection.EmptyTitle &&
            mBuiltInProps.TitlesOfParts.Length != 0)
        {
            mBuiltInProps.Title = mBuiltInProps.TitlesOfParts[0];
        }

        // HyperlinksData is cleared unless code 0x16 was read as true in this pass; an absent or
        // empty stream returns above and leaves it untouched.
        if (!mHyperlinksChanged)
            mBuiltInProps.HyperlinksData = null;
    }

    /// <summary>
    /// Reads the built-in properties of the DocumentSummaryInformation section.
    /// </summary>
    private void ReadDocSummaryInfoSection(PropertyList properties)
    {
        for (int i = 0; i < properties.Count(); ++i)
        {
            PropertyEntry prop = properties[i];

            // Ids 1 and 0x14 are skipped, and ids 3 and 7–9 draw a warning naming the id. The rest
            // are routed by expected type, and the array and boolean cases use the same names the
            // static table holds for those codes.
            switch (prop.GetId())
            {
                case 0x0001:
                case 0x0014:
                    // do nothing
                    break;
                case 0x0002:
                case 0x000e:
                case 0x000f:
                case 0x001a:
                case 0x001b:
                case 0x001c:
                case 0x001d:
                    SetBuiltInProperty(GetDocSummaryName(prop.GetId()), prop.GetValue(), PropertyType.String);
                    break;
                case 0x0004:
                case 0x0005:
                case 0x0006:
                case 0x0011:
                case 0x0017:
                    SetBuiltInProperty(GetDocSummaryName(prop.GetId()), prop.GetValue(), PropertyType.Number);
                    break;
                case 0x0003:
                case 0x0007:
                case 0x0008:
                case 0x0009:
                    Warn(StringTable2.Lookup(-2076342751), new object[] { prop.GetId() });
                    break;
                case 0x000c:
                    SetBuiltInProperty(StringTable2.Lookup(-2076321313), prop.GetValue(), PropertyType.ObjectArray);
                    break;
                case 0x000d:
                    SetBuiltInProperty(StringTable2.Lookup(-2076321332), prop.GetValue(), PropertyType.StringArray);
                    break;
                case 0x000b:
                    SetBuiltInProperty(StringTable2.Lookup(-2076321308), prop.GetValue(), PropertyType.Boolean);
                    break;
                case 0x0010:
                    SetBuiltInProperty(StringTable2.Lookup(-2076321296), prop.GetValue(), PropertyType.Boolean);
                    break;
                case 0x0013:
                    SetBuiltInProperty(StringTable2.Lookup(-2076321772), prop.GetValue(), PropertyType.Boolean);
                    break;
                case 0x0016:
                    SetBuiltInProperty(StringTable2.Lookup(-2076321788), prop.GetValue(), PropertyType.Boolean);
                    // A value that is not a boolean counts as false.
                    mHyperlinksChanged = prop.GetValue() is bool && (bool)prop.GetValue();
                    break;
                default:
                    Warn(StringTable2.Lookup(-2076342760), new object[] { prop.GetId() });
                    break;
            }
        }
    }

    /// <summary>
    /// Stores the value under the name only when DocumentProperty.GetPropertyType classifies it as
    /// propType; otherwise the call does nothing and any earlier value stays in place.
    /// </summary>
    private void SetBuiltInProperty(string name, object value, PropertyType propType)
    {
        if (DocumentProperty.GetPropertyType(value) == propType)
            mBuiltInProps.SetValue(name, value);
    }

    /// <summary>
    /// Reads the user defined properties section.
    /// </summary>
    private void ReadUserDefSection(PropertyList properties)
    {
        // Ids with this bit set are link-source entries, and clearing the bit gives the id of the
        // property they belong to; for example, 0x01000005 refers to property 5.
        const int LinkSourceMask = 0x01000000;

        // Maps each property id read in this section to the custom property created for it, so
        // link sources can be attached after the loop.
        IndexedList<DocumentProperty> userDs = new IndexedList<DocumentProperty>();

        // Link sources are applied only after every property exists, because a link entry can come
        // before the property it refers to; a repeated id keeps the last string.
        Dictionary<int, string> linkSources = new Dictionary<int, string>();

        for (int i = 0; i < properties.Count(); ++i)
        {
            PropertyEntry prop = properties[i];

            // The hyperlink-base name is tested first, so it never becomes a custom property;
            // values that are neither byte[] nor string are dropped.
            if (prop.GetName() == StringTable2.Lookup(-2076342680))
            {
                if (prop.GetValue() is byte[])
                {
                    // The last two bytes are dropped as the terminator, so a 10-byte array decodes
                    // 8 bytes into 4 characters; through Math.Max, arrays shorter than two bytes
                    // give an empty string.
                    byte[] buf = (byte[])prop.GetValue();

                    // The byte array is read as unicode null-terminated string
                    mBuiltInProps.HyperlinkBase = Encoding.Unicode.GetString(buf, 0, Math.Max(0, buf.Length - 2));
                }
                else if (prop.GetValue() is string)
                {
                    mBuiltInProps.HyperlinkBase = (string)prop.GetValue();
                }
            }
            else if ((prop.GetId() & LinkSourceMask) != 0)
            {
                int propId = (prop.GetId() & ~LinkSourceMask);
                // Only string link sources are kept; other value types are ignored.
                if (prop.GetValue() is string)
                {
                    linkSources[propId] = (string)prop.GetValue();
                }
            }
            else if (!StringHelper.IsValid(prop.GetName()))
            {
                Warn(StringTable2.Lookup(-2076342628), Array.Empty<object>());
            }
            else if (prop.GetName() == StringTable2.Lookup(-2076342617))
            {
                // A property with this name holds raw hyperlink bytes, which are wrapped in a
                // BinaryStringTable; any other value type only causes a warning.
                byte[] data = prop.GetValue() as byte[];
                if (data != null)
                    mBuiltInProps.HyperlinksData = new BinaryStringTable(data);
                else
                    Warn(StringTable2.Lookup(-2076342571), Array.Empty<object>());
            }
            else
            {
                // All remaining entries become custom properties; a later entry with the same id
                // replaces the earlier one in userDs.
                DocumentProperty dp = mCustomProps.AddInternal(prop.GetName(), prop.GetValue());
                userDs[prop.GetId()] = dp;
            }
        }

        foreach (KeyValuePair<int, string> node in linkSources)
        {
            // Link sources whose id has no matching property are skipped by the null check.
            DocumentProperty dp = userDs[node.Key];
            if (dp != null)
            {
                dp.SetLinkSource(node.Value);
            }
        }
    }

    /// <summary>
    /// Writes the SummaryInformation and DocumentSummaryInformation properties streams to ole storage.
    /// </summary>
    internal void WriteContainer(BuiltInDocumentProperties builtInProps, CustomDocumentProperties customProps, StorageDirectory destStorage)
    {
        this.mBuiltInProps = builtInProps;
        this.mCustomProps = customProps;

        // The sets are built from scratch on each call, and PropertySetReader serves as the writer
        // through its parameterless constructor and Save.
        PropertySetReader infoSet = new PropertySetReader();
        mSummaryInfoSection = new PropertySection(PropertySection.SummaryInformationId, 1200);
        infoSet.GetSections().Add(mSummaryInfoSection);

        PropertySetReader docInfoSet = new PropertySetReader();
        mDocSummaryInfoSection = new PropertySection(PropertySection.DocSummaryInformationId, 1200);
        docInfoSet.GetSections().Add(mDocSummaryInfoSection);
        mDocSummaryUserDef = new PropertySection(PropertySection.UserDefinedId, 1200);
        docInfoSet.GetSections().Add(mDocSummaryUserDef);

        // User-defined ids start at 2, clear of ids 0 and 1, which the OLE property-set format
        // reserves for the dictionary and the code page; AddUserDefinedProperty counts up from
        // here.
        mMaxUsedPropId = 2;

        // Built-in properties go first, so a hyperlink base, when written, takes id 2 and custom
        // properties follow with consecutive ids.
        WriteBuiltInProperties();
        WriteCustomProperties();

        // An empty user-defined section is removed, so the document summary stream then carries
        // only the built-in section.
        if (mDocSummaryUserDef.GetProperties().Count() == 0)
            docInfoSet.GetSections().Remove(mDocSummaryUserDef);

        // Each set is saved to its own MemoryStream and placed in the storage under the same entry
        // names that ReadContainer reads.
        MemoryStream summaryStream = new MemoryStream();
        infoSet.Save(summaryStream);
        destStorage[StringTable2.Lookup(-2076342427)] = summaryStream;

        MemoryStream docSummaryStream = new MemoryStream();
        docInfoSet.Save(docSummaryStream);
        destStorage[StringTable2.Lookup(-2076342397)] = docSummaryStream;
    }

    /// <summary>
    /// Writes the built-in properties into the summary and document summary sections.
    /// </summary>
    private void WriteBuiltInProperties()
    {
        // Code 11 is always written as false. Its property name is in gSkippedNameKeys, so the
        // stored value of that property is never written, and codes 19 and 22 are skipped the same
        // way.
        AddDocSummaryProperty(11, false);

        foreach (DocumentProperty dp in mBuiltInProps)
        {
            string name = dp.Name;

            // Names are matched against the key lists in turn, and the first match decides the
            // target section.
            if (IsAnyOf(name, gSummaryNameKeys))
            {
                AddSummaryProperty(GetSummaryCode(dp.Name), dp.GetRawValue());
            }
            else if (name == StringTable2.Lookup(-2077087757))
            {
                // Code 9 is written back as text, mirroring the read path that parses it into a
                // number.
                AddSummaryProperty(9, dp.GetRawValue().ToString());
            }
            else if (name == StringTable2.Lookup(-2077088243))
            {
                // The raw value must be a boxed int for this cast; it is turned back into a date,
                // so 1440 becomes 2 January 1601 and 0 becomes DateTime.MinValue.
                AddSummaryProperty(10, OLEDateValue2DateTime((int)dp.GetRawValue()));
            }
            else if (IsAnyOf(name, gDocSummaryNameKeys))
            {
                // A property with a link target is written with the default value for its type
                // rather than its stored value.
                object value = dp.GetLinkTarget() == null ? dp.GetRawValue() : DocumentProperty.GetDefaultValue(dp.Type);
                AddDocSummaryProperty(GetDocSummaryCode(dp.Name), value);
            }
            else if (name == StringTable2.Lookup(-2076321719))
            {
                // The hyperlink base is skipped when StringHelper.IsValid rejects it. Otherwise it
                // becomes UTF-16LE bytes plus two zero bytes as terminator, so "ab" gives 6 bytes,
                // and is added to the user-defined section under the name the read path
                // recognises.
                string value = dp.GetRawValue().ToString();
                if (!StringHelper.IsValid(value))
                    continue;

                byte[] buf = new byte[value.Length * 2 + 2];
                Encoding.Unicode.GetBytes(value, 0, value.Length, buf, 0);
                AddUserDefinedProperty(StringTable2.Lookup(-2076342680), buf);
            }
            else if (name == StringTable2.Lookup(-2076321648))
            {
                // This name is not written; a data-loss warning goes to the callback instead.
                WarningReporter2.WarnDataLoss(mFallbackWarningCallback, WarningSource.Doc, StringTable2.Lookup(-2076342560), Array.Empty<object>());
            }
            else if (!IsAnyOf(name, gSkippedNameKeys))
            {
                // Any built-in name outside every list throws, so a new built-in property needs a
                // place in one of the key arrays or a branch here.
                throw new InvalidOperationException(StringTable2.Lookup(-2076329633));
            }
        }
    }

    /// <summary>
    /// A linear scan that looks up each key's string on every call and compares it with the name
    /// ordinally.
    /// </summary>
    private static bool IsAnyOf(string name, int[] keys)
    {
        foreach (int key in keys)
        {
            if (name == StringTable2.Lookup(key))
                return true;
        }
        return false;
    }

    /// <summary>
    /// These four helpers delegate to the static tables. The read switches pass only codes the
    /// tables contain, and the write path passes only names from the matching key array.
    /// </summary>
    private static string GetSummaryName(int code)
    {
        return gSummaryCodes.GetNameOrMissing(code);
    }

    private static string GetDocSummaryName(int code)
    {
        return gDocSummaryCodes.GetNameOrMissing(code);
    }

    private static int GetSummaryCode(string name)
    {
        return gSummaryCodes.GetCodeOrMissing(name);
    }

    private static int GetDocSummaryCode(string name)
    {
        return gDocSummaryCodes.GetCodeOrMissing(name);
    }

    private void AddSummaryProperty(int id, object value)
    {
        mSummaryInfoSection.GetProperties().Add(new PropertyEntry(id, null, value));
    }

    private void AddDocSummaryProperty(int id, object value)
    {
        mDocSummaryInfoSection.GetProperties().Add(new PropertyEntry(id, null, value));
    }

    /// <summary>
    /// Adds a property to the user defined section and returns its id.
    /// </summary>
    private int AddUserDefinedProperty(string name, object value)
    {
        // Returns the id before incrementing, so the first call after WriteContainer starts gets 2
        // and the next gets 3.
        int id = mMaxUsedPropId++;
        mDocSummaryUserDef.GetProperties().Add(new PropertyEntry(id, name, value));
        return id;
    }

    /// <summary>
    /// Writes the custom properties into the user defined section.
    /// </summary>
    private void WriteCustomProperties()
    {
        foreach (DocumentProperty dp in mCustomProps)
        {
            int id = AddUserDefinedProperty(dp.Name, dp.GetRawValue());

            // When a link source is set, a second entry is added with bit 0x01000000 over the same
            // id, which the read path strips to reattach it; for example, id 3 gives 0x01000003.
            if (StringHelper.IsValid(dp.GetLinkSource()))
            {
                mDocSummaryUserDef.GetProperties().Add(new PropertyEntry(
                    0x01000000 | id,
                    null,
                    dp.GetLinkSource()
                    ));
            }
        }
    }

    /// <summary>
    /// This date object points to 1 January 1601.
    /// </summary>
    private static readonly DateTime blahDate = new DateTime(1601, 1, 1);

    /// <summary>
    /// Converts to whole minutes since 1 January 1601. DateTime.MinValue, times at or before that
    /// instant, and spans of int.MaxValue minutes or more all give 0; fractions are truncated, so
    /// 1601-01-01 00:01:30 gives 1.
    /// </summary>
    private static int ComputeOLEDateValue(DateTime dt)
    {
        if (dt == DateTime.MinValue)
            return 0;

        TimeSpan span = dt - blahDate;
        // Everything is in minutes.
        Double res = span.TotalMinutes;
        if (res <= 0 || res >= int.MaxValue)
            return 0;

        return unchecked((int)res);
    }

    /// <summary>
    /// Converts minute value to datetime.
    /// </summary>
    private static DateTime OLEDateValue2DateTime(int oleDate)
    {
        // Zero maps back to DateTime.MinValue, matching the 0 that ComputeOLEDateValue returns for
        // it.
        if (oleDate == 0)
            return DateTime.MinValue;

        TimeSpan span = TimeSpan.FromMinutes(oleDate);
        return blahDate + span;
    }

    /// <summary>
    /// Returns the properties of the user defined section.
    /// </summary>
    internal PropertyList GetCustomSection()
    {
        // Valid only after WriteContainer has run, since mDocSummaryUserDef is null until then. If
        // the section was removed from the set for being empty, its empty list is still returned.
        return mDocSummaryUserDef.GetProperties();
    }

    private void Warn(string message, object[] args)
    {
        // Unexpected-content warnings route through the callback given at construction, which the
        // parameterless constructor leaves null.
        WarningReporter2.WarnUnexpectedContent(mFallbackWarningCallback, WarningSource.Doc, message, args);
    }

    /// <summary>
    /// Names written to the summary section; these are the same keys that gSummaryCodes holds.
    /// </summary>
    private static readonly int[] gSummaryNameKeys =
    {
        -2076958682, -2076958678, -2076782105, -2077088044, -2076958639,
        -2076958653, -2076782160, -2076321347, -2076321362, -2077087781,
        -2077088168, -2077088142, -2077088019, -2077088108, -2076321531
    };

    /// <summary>
    /// Document summary names written from their stored values; gDocSummaryCodes also has codes 11,
    /// 19 and 22, whose names sit in gSkippedNameKeys instead.
    /// </summary>
    private static readonly int[] gDocSummaryNameKeys =
    {
        -2076321449, -2076321419, -2076991500, -2076783062, -2076909925,
        -2076783047, -2076321689, -2076935875, -2076321394, -2076321332,
        -2076321296, -2076783068, -2076321313, -2076321748, -2076321667
    };

    private static readonly int[] gSkippedNameKeys =
    {
        -2076321788, -2076321308, -2076321772
    };

    /// <summary>
    /// Warning callback.
    /// </summary>
    private readonly IWarningCallback mFallbackWarningCallback;

    /// <summary>
    /// builtin properties infos
    /// </summary>
    private BuiltInDocumentProperties mBuiltInProps;
    /// <summary>
    /// Custom properties infos.
    /// </summary>
    private CustomDocumentProperties mCustomProps;

    /// <summary>
    /// Created by each WriteContainer call and filled by the write helpers; mDocSummaryUserDef also
    /// backs GetCustomSection.
    /// </summary>
    private PropertySection mSummaryInfoSection;

    private PropertySection mDocSummaryInfoSection;

    private PropertySection mDocSummaryUserDef;

    /// <summary>
    /// The next id AddUserDefinedProperty hands out in the user-defined section; each
    /// WriteContainer call resets it to 2.
    /// </summary>
    private int mMaxUsedPropId;

    /// <summary>
    /// Set while reading code 0x16, it decides whether HyperlinksData survives the read.
    /// </summary>
    private bool mHyperlinksChanged;

    private static readonly NameCodeTable gDocSummaryCodes = new NameCodeTable();

    private static readonly NameCodeTable gSummaryCodes = new NameCodeTable();
}
