/*
 * Builds a document from a multi-stream storage. CreateConverter first sorts the storage's entries
 * by their secondary names, then picks a DocumentAdapter when a plain or compressed content entry
 * exists, or a FontStyledText when only settings entries exist. ReadStreams then feeds each chosen
 * stream's bytes through a reader (FilterCodec, the ytu matcher or ObjectHandler2). Each reader
 * has this loader set as its owner and calls back into Notify, which uses the sender's type to
 * choose the code that maps named properties onto the document. All readers share one
 * BufferSettings whose payload, compression flag and chunk size change between steps, so decoding,
 * matching and then settings must run in that order.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Loads a document from the streams of a storage and applies the properties stored in them.
/// </summary>
internal sealed class DocumentLoader2 : ConverterFactory, IEventSink2
{
    // Variables
    private CaseInsensitiveKey plainEntry;
    /// <summary>
    /// CollectStreams fills these four entries from each storage file's secondary name. plainEntry
    /// and compressedEntry hold content, settingsEntry and preferredSettingsEntry hold settings,
    /// and each stays null when no file matches its key.
    /// </summary>
    private CaseInsensitiveKey compressedEntry;
    private CaseInsensitiveKey settingsEntry;
    private CaseInsensitiveKey preferredSettingsEntry;
    /// <summary>
    /// CreateConverter creates this document and the Notify callbacks fill it. Every Apply method
    /// writes into it, so it must be set before ReadStreams starts any reader.
    /// </summary>
    private DocumentAdapter document;
    /// <summary>
    /// One settings object is passed to every reader this loader creates. CollectStreams sets its
    /// compression flag, ReadStreams swaps its payload before each reader, and the chunk-size
    /// property read during decoding is copied back into it.
    /// </summary>
    private BufferSettings bufferSettings;

    /// <summary>
    /// Only the shared buffer settings are created here; the entries and the document stay null
    /// until CreateConverter runs.
    /// </summary>
    public DocumentLoader2() : base()
    {
        this.bufferSettings = new BufferSettings();
    }

    // Variables
    private static Regex rangePattern = new Regex(ResourceStrings2.GetString(-923706730), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
    /// <summary>
    /// Both patterns are static and compiled once for all loaders. ApplySessionProperties uses
    /// pairPattern on the entries of the pair group and rangePattern on those of the range group,
    /// and reads both through named groups.
    /// </summary>
    private static Regex pairPattern = new Regex(ResourceStrings2.GetString(-923706821), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    // Methods
    public override CadDocument CreateConverter(FontProgram source)
    {
        // A FormatError is rethrown unchanged so callers can still catch it by type. Any other
        // failure while collecting or reading streams is wrapped in a MetadataException that keeps
        // the original as its inner exception.
        try
        {
            this.CollectStreams(source);
            // Content entries take precedence: a storage with both content and settings entries
            // gets a DocumentAdapter, and ReadStreams still applies the settings stream to it.
            // When there is neither kind of entry, no branch runs and the document field keeps
            // whatever it held.
            if (this.compressedEntry != null || this.plainEntry != null)
                this.document = new DocumentAdapter(source);
            else if (this.preferredSettingsEntry != null || this.settingsEntry != null)
                this.document = new FontStyledText(source);
            this.ReadStreams();
            return this.document;
        }
        catch (FormatError) { throw; }
        catch (Exception ex) { throw new MetadataException(ResourceStrings2.GetString(-923718233), ex); }
    }

    /// <summary>
    /// Picks the relevant streams out of the storage.
    /// </summary>
    /// <param name="source">Storage with the streams.</param>
    private void CollectStreams(FontProgram source)
    {
        // A null storage is rejected by throwing before any entry is read.
        if (source == null) throw new clg(ResourceStrings2.GetString(-923710326));

        // A storage holding exactly one file with no secondary name is taken as uncompressed plain
        // content, and the key search below is skipped.
        if (source.GetFiles().Length == 1 && source.GetFiles()[0].SecondaryName() == null)
        {
            plainEntry = source.GetFiles()[0];
            bufferSettings.SetIsCompressed(false);
            return;
        }

        // The loop walks from the last file to the first. When several files carry the same key,
        // the one with the lowest index is assigned last and wins; for example, matching files at
        // indices 3 and 1 leave index 1 in the field. The compression flag likewise ends up
        // matching whichever content entry the loop reached last.
        for (int i = source.GetFiles().Length - 1; i >= 0; i--)
        {
            // This test stands apart from the else-if chain below, so a file that matches the
            // first key is still compared against the other keys.
            if (source.GetFiles()[i].SecondaryName() == LookupKeys4.GetKeyFirst())
            {
                plainEntry = source.GetFiles()[i];
                bufferSettings.SetIsCompressed(false);
            }
            if (source.GetFiles()[i].SecondaryName() == LookupKeys4.GetKeySecond())
            {
                compressedEntry = source.GetFiles()[i];
                bufferSettings.SetIsCompressed(true);
            }
            else if (source.GetFiles()[i].SecondaryName() == LookupKeys4.GetKeyThird())
            {
                settingsEntry = source.GetFiles()[i];
            }
            else if (source.GetFiles()[i].SecondaryName() == LookupKeys4.GetKeyFourth())
            {
                preferredSettingsEntry = source.GetFiles()[i];
            }
        }
    }

    /// <summary>
    /// Reads the selected streams into the document.
    /// </summary>
    private void ReadStreams()
    {
        // The content path runs only for a document that is not a FontStyledText, and
        // CreateConverter creates one of those only when no content entry exists. The compression
        // flag decides which content entry's owner supplies the stream.
        if (this.document != null && !(this.document is FontStyledText))
        {
            StreamSourceBase source = this.bufferSettings.GetIsCompressed() ? this.compressedEntry.Owner() : this.plainEntry.Owner();
            System.IO.Stream stream = source.OpenStream();
            try
            {
                // The stream is rewound and read into one buffer sized by its Length, so it must
                // be seekable and report its length. The whole stream then becomes the shared
                // payload.
                stream.Position = 0;
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, (int)stream.Length);
                this.bufferSettings.SetPayload(data);
                // The codec calls back through Notify while DecodeNext runs, and
                // ApplyDecodedProperties then applies its header properties and hands its payload
                // to the document. The owner link is reset in finally, even when decoding throws.
                FilterCodec codec = new FilterCodec(this.bufferSettings);
                codec.SetOwner(this);
                try
                {
                    codec.DecodeNext();
                }
                finally
                {
                    codec.SetOwner(null);
                }
                // The matcher works on what the document now holds, not on the raw stream bytes,
                // so this step must follow decoding. Its results arrive through
                // ApplyMatchedProperties.
                this.bufferSettings.SetPayload(this.document.GetDocument().cyee());
                ytu matcher = new ytu(this.bufferSettings);
                matcher.SetOwner(this);
                try
                {
                    matcher.Match(0, out _);
                }
                finally
                {
                    matcher.SetOwner(null);
                }
            }
            finally
            {
                // The stream is closed only when the source's check returns true; otherwise it is
                // left open.
                if (source != null && source.__n4833cfc6874f27cdad89ff2a()) stream.Close();
            }
        }

        // The preferred settings entry wins over the plain settings entry. When neither exists,
        // the settings step is skipped entirely.
        StreamSourceBase settingsSource = this.preferredSettingsEntry != null ? this.preferredSettingsEntry.Owner() : this.settingsEntry != null ? this.settingsEntry.Owner() : null;
        if (settingsSource != null)
        {
            System.IO.Stream stream = settingsSource.OpenStream();
            try
            {
                stream.Position = 0;
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, (int)stream.Length);
                // The shared payload is replaced again, so the settings reader sees only the
                // settings bytes. ObjectHandler2 reports its session through Notify to
                // ApplySessionProperties.
                this.bufferSettings.SetPayload(data);
                ObjectHandler2 handler = new ObjectHandler2(this.bufferSettings);
                handler.SetOwner(this);
                try
                {
                    handler.FlushPending();
                }
                finally
                {
                    handler.SetOwner(null);
                }
            }
            finally
            {
                if (settingsSource.__n4833cfc6874f27cdad89ff2a()) stream.Close();
            }
        }

        // After all streams are applied, a document whose title equals this resource string gets
        // its palette's font metrics set to the shared UnicodeSymbolTable instance. The palette
        // must then be a FontCharMap, or the cast throws.
        if (document.GetTitle() == ResourceStrings2.GetString(-923446650))
        {
            ((FontCharMap)document.GetPalette()).SetFontMetrics(UnicodeSymbolTable.GetInstance());
        }
    }

    /// <summary>
    /// Each reader calls this back while this loader is set as its owner. The sender's runtime type
    /// selects the handler, and a sender of any other type is ignored.
    /// </summary>
    public void Notify(object sender)
    {
        if (sender is ObjectHandler2)
            ApplySessionProperties(sender);
        else if (sender is ytu)
            ApplyMatchedProperties(sender);
        else if (sender is FilterCodec)
            ApplyDecodedProperties(sender);
    }

    private void ApplySessionProperties(object sender)
    {
        // Each session property is written onto the document's bounds object, cast to
        // SourceAdapter2. The hash only picks a case, and the exact name comparison inside it
        // guards against another name with the same hash. Names with no matching case are ignored.
        foreach (NameValuePair property in ((ObjectHandler2)sender).GetSession().GetDocument())
        {
            string name = property.GetName();
            switch (FnvHasher4.ComputeHash(name))
            {
                case 476263234:
                    {
                        if (name == ResourceStrings2.GetString(-923451180))
                            ((SourceAdapter2)document.GetBounds()).SetSubtitle((string)property.GetValue());
                        break;
                    }
                case 469818072:
                    {
                        // Numeric settings go through ToNumber, which accepts both double and text
                        // values and yields double.MinValue when neither works. That value is
                        // passed on to the setter as it is.
                        if (name == ResourceStrings2.GetString(-923706462))
                            ((SourceAdapter2)document.GetBounds()).SetRotation(ToNumber(property));
                        break;
                    }
                case 897139351:
                    {
                        // Mode handling applies only to a FontStyledText document; for other
                        // documents this property is ignored.
                        if (name == ResourceStrings2.GetString(-923706425) && document is FontStyledText)
                        {
                            string mode = (string)property.GetValue();
                            if (mode == ResourceStrings2.GetString(-923706526))
                            {
                                ((FontCharMap)document.GetPalette()).GetCharTable().LoadDefaultEntries();
                            }
                            else if (mode == ResourceStrings2.GetString(-923706554))
                            {
                                ((FontCharMap)document.GetPalette()).GetCharTable().Clear();
                                // In this mode the char table is emptied and then refilled from
                                // the registry entries looked up by the document's title. A null
                                // lookup leaves the table empty.
                                OctalKeyedTable entries = ClassRegistry.GetInstance().GetRegistry().aszg(document.GetTitle());
                                if (entries != null)
                                    foreach (int key in entries.Keys)
                                        ((FontCharMap)document.GetPalette()).GetCharTable().StoreText(key, entries[key]);
                            }
                        }
                        break;
                    }
                case 959392436:
                    {
                        if (name == ResourceStrings2.GetString(-923712068))
                        {
                            // Each text entry of this group is parsed with pairPattern into two
                            // names and a factor. Entries that are not text, and text that does
                            // not match, are skipped.
                            foreach (NameValuePair pair in ((DocumentHolder)property.GetValue()).GetDocument())
                            {
                                if (pair.GetKind() == RecordKind6.Text)
                                {
                                    Match pairMatch = pairPattern.Match((string)pair.GetValue());
                                    if (pairMatch.Success)
                                    {
                                        // The three parts come from named groups of pairPattern.
                                        // The factor is parsed with AsciiNumberParser.ParseDouble,
                                        // and the two names are wrapped as StringToken values.
                                        string first = pairMatch.Groups[ResourceStrings2.GetString(-923706134)].Value, second = pairMatch.Groups[ResourceStrings2.GetString(-923706127)].Value, factor = pairMatch.Groups[ResourceStrings2.GetString(-923334613)].Value;
                                        // A factor that fails to parse drops only this entry. A
                                        // message naming the two parts is passed to
                                        // NameReservationHelper.Ignore, and processing moves on to
                                        // the next entry.
                                        try
                                        {
                                            ((SourceAdapter2)document.GetBounds()).__na2e4cdaf52e2572a8bc973e6(new StringToken(first), new StringToken(second), AsciiNumberParser.ParseDouble(factor));
                                        }
                                        catch (FormatException)
                                        {
                                            NameReservationHelper.Ignore(string.Format(ResourceStrings2.GetString(-923706120), first, second));
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                case 1348852243:
                    {
                        if (name == ResourceStrings2.GetString(-923451551))
                            ((SourceAdapter2)document.GetBounds()).SetTitle((string)property.GetValue());
                        break;
                    }
                case 1272698556:
                    {
                        if (name == ResourceStrings2.GetString(-923451247))
                            ((SourceAdapter2)document.GetBounds()).SetOffsetY(ToNumber(property));
                        break;
                    }
                case 1393414316:
                    {
                        // The minimum and maximum bounds are written straight into fields, so a
                        // text value that fails to parse stores double.MinValue there.
                        if (name == ResourceStrings2.GetString(-923706444))
                            ((SourceAdapter2)document.GetBounds()).cachedMinimumBound = ToNumber(property);
                        break;
                    }
                case 1105455451:
                    {
                        if (name == ResourceStrings2.GetString(-923721724))
                            ((SourceAdapter2)document.GetBounds()).SetSkew(ToNumber(property));
                        break;
                    }
                case 1882644808:
                    {
                        if (name == ResourceStrings2.GetString(-923712055))
                        {
                            foreach (NameValuePair entry in ((DocumentHolder)property.GetValue()).GetDocument())
                            {
                                if (entry.GetKind() == RecordKind6.Text)
                                {
                                    // All matches of rangePattern are scanned, and each named
                                    // group keeps its value from the last match in which it
                                    // succeeded, so a later match overrides an earlier one group
                                    // by group. The three strings start empty and the extent
                                    // starts null.
                                    MatchCollection matches = rangePattern.Matches((string)entry.GetValue());
                                    string index = string.Empty, entryName = string.Empty, extentText = string.Empty;
                                    Vector42 extent = null;
                                    foreach (Match match in matches)
                                    {
                                        if (match.Groups[ResourceStrings2.GetString(-923706583)].Success) index = match.Groups[ResourceStrings2.GetString(-923706583)].Value;
                                        if (match.Groups[ResourceStrings2.GetString(-923338889)].Success) entryName = match.Groups[ResourceStrings2.GetString(-923338889)].Value;
                                        if (match.Groups[ResourceStrings2.GetString(-923277291)].Success) extentText = match.Groups[ResourceStrings2.GetString(-923277291)].Value.Trim();
                                    }
                                    if (!string.IsNullOrEmpty(extentText))
                                    {
                                        // The extent needs exactly four parts. Splitting on each
                                        // single space or tab turns doubled separators into empty
                                        // parts, so "0 0 10 10" gives four values while "0  0 10
                                        // 10" gives five parts and leaves the extent null. A parse
                                        // failure also leaves it null.
                                        string[] extentParts = extentText.Split(new char[] { ' ', '\t' });
                                        if (extentParts.Length == 4)
                                        {
                                            try
                                            {
                                                extent = new Vector42(AsciiNumberParser.ParseDouble(extentParts[0]), AsciiNumberParser.ParseDouble(extentParts[1]), AsciiNumberParser.ParseDouble(extentParts[2]), AsciiNumberParser.ParseDouble(extentParts[3]));
                                            }
                                            catch (FormatException) { }
                                        }
                                    }
                                    // The entry is stored even without an extent. An empty or
                                    // non-numeric index makes int.Parse throw FormatException; the
                                    // entry is then reported through NameReservationHelper.Ignore
                                    // and skipped.
                                    try
                                    {
                                        ((SourceAdapter2)document.GetBounds()).StoreEntry(new StringToken(entryName), int.Parse(index), extent);
                                    }
                                    catch (FormatException)
                                    {
                                        NameReservationHelper.Ignore(string.Format(ResourceStrings2.GetString(-923706576), entryName));
                                    }
                                }
                            }
                        }
                        break;
                    }
                case 2175677473:
                    {
                        if (name == ResourceStrings2.GetString(-923721720))
                            ((SourceAdapter2)document.GetBounds()).SetOpacity(ToNumber(property));
                        break;
                    }
                case 2556651472:
                    {
                        if (name == ResourceStrings2.GetString(-923451210))
                            ((SourceAdapter2)document.GetBounds()).SetOffsetX(ToNumber(property));
                        break;
                    }
                case 2570065113:
                    {
                        if (name == ResourceStrings2.GetString(-923451229))
                            ((SourceAdapter2)document.GetBounds()).SetFooter((string)property.GetValue());
                        break;
                    }
                case 2890663381:
                    {
                        if (name == ResourceStrings2.GetString(-923706475))
                            ((SourceAdapter2)document.GetBounds()).SetEnabled(ToBool(property));
                        break;
                    }
                case 3358974499:
                    {
                        if (name == ResourceStrings2.GetString(-923451607))
                        {
                            string text = (string)property.GetValue();
                            // This text is split the same way as the range extent, so only exactly
                            // four single-separated numbers reach the bounds. Any other count, or
                            // a parse failure, leaves the bounds untouched.
                            string[] parts = text.Split(new char[] { ' ', '\t' });
                            if (parts.Length == 4)
                                try
                                {
                                    ((SourceAdapter2)document.GetBounds()).__nf31effd9c58fb6699b48fbd5(new Vector42(AsciiNumberParser.ParseDouble(parts[0]), AsciiNumberParser.ParseDouble(parts[1]), AsciiNumberParser.ParseDouble(parts[2]), AsciiNumberParser.ParseDouble(parts[3])));
                                }
                                catch (FormatException) { }
                        }
                        break;
                    }
                case 3385073588:
                    {
                        if (name == ResourceStrings2.GetString(-923706414))
                            ((SourceAdapter2)document.GetBounds()).SetScaleY(ToNumber(property));
                        break;
                    }
                case 3760500662:
                    {
                        if (name == ResourceStrings2.GetString(-923706491))
                            ((SourceAdapter2)document.GetBounds()).cachedMaximumBound = ToNumber(property);
                        break;
                    }
                case 3858027415:
                    {
                        if (name == ResourceStrings2.GetString(-923451287))
                            ((SourceAdapter2)document.GetBounds()).SetScaleX(ToNumber(property));
                        break;
                    }
            }
        }
    }

    private void ApplyMatchedProperties(object sender)
    {
        // Every property the matcher yields goes through the same ApplyProperty dispatch used for
        // decoded header properties.
        foreach (NameValuePair property in ((ytu)sender).eret())
            ApplyProperty(document, property);
    }

    private void ApplyDecodedProperties(object sender)
    {
        // Header properties are applied first, and then the decoded payload is stored in the
        // document. ReadStreams later reads that payload back for the matcher.
        FilterCodec codec = (FilterCodec)sender;
        foreach (NameValuePair property in codec.GetHeader())
        {
            ApplyProperty(document, property);
        }
        document.GetDocument().cyef(codec.GetPayload());
    }

    private static void LoadBinaryBlobs(DocumentAdapter target, DocumentHolder group)
    {
        // The blob array is sized to the group's count, and the hashtable maps each blob's name to
        // its array index, so a blob can be found by position or by name. An entry that is not
        // binary still gets a blob with its name but no data. When names repeat, the hashtable
        // keeps the later index.
        target.GetDocument().cyfe().cmkj = new NamedBinaryBlob[group.GetDocument().Count];
        target.GetDocument().cyfe().cmkk = new System.Collections.Hashtable();
        for (int i = 0; i < group.GetDocument().Count; i++)
        {
            NameValuePair property = group.GetDocument()[i];
            NamedBinaryBlob blob = new NamedBinaryBlob();
            blob.SetName(property.GetName());
            if (property.GetKind() == RecordKind6.Binary) blob.SetData((byte[])property.GetValue());
            target.GetDocument().cyfe().cmkj[i] = blob;
            target.GetDocument().cyfe().cmkk[blob.GetName()] = i;
        }
    }

    private static void LoadPayloads(DocumentAdapter target, ContextHolder12 holder)
    {
        // A new item holder replaces any earlier one. Its array is sized by the number of
        // contexts, not by the largest context id.
        target.GetDocument().cyfc().egxj(new ItemHolder3());
        target.GetDocument().cyfc().egxi().items = new PayloadHolder[holder.GetContext().Count];
        for (int i = 0; i < holder.GetContext().Count; i++)
        {
            LeaderContext context = holder.GetContext()[i];
            PayloadHolder payload = new PayloadHolder();
            // Only add if it is NOT null...
            if (context.GetContextData() != null)
                if (context.GetContextData() is byte[] data) payload.SetPayload(data);
            // Each payload goes into the slot given by its context id; ids outside the array are
            // dropped and unfilled slots stay null. For three contexts with ids 0, 2 and 5, the
            // array has length 3, slot 1 stays null and the payload with id 5 is discarded.
            if (context.GetContextId() >= 0 && context.GetContextId() < target.GetDocument().cyfc().egxi().items.Length) target.GetDocument().cyfc().egxi().items[context.GetContextId()] = payload;
        }
    }

    private void ApplyProperty(DocumentAdapter target, NameValuePair property)
    {
        // A group property is either the binary-blob group, recognised by name and loaded into the
        // loader's own document, or another group. The members of another group are applied one by
        // one through ApplyProperties to the same target.
        if (property.GetKind() == RecordKind6.Group)
        {
            if (property.GetName() == ResourceStrings2.GetString(-923444980)) LoadBinaryBlobs(document, (DocumentHolder)property.GetValue());
            else ApplyProperties(target, (DocumentHolder)property.GetValue());
            return;
        }
        string name = property.GetName();
        // This uses the same hash-then-compare dispatch as the session settings, but writes into
        // the document's internal structures. Each case converts the value with the helper that
        // fits its setter, so a value of the wrong kind arrives as a fallback: empty text,
        // int.MinValue, double.MinValue, false or an empty array.
        switch (FnvHasher4.ComputeHash(name))
        {
            case 1181855383u:
                if (name == ResourceStrings2.GetString(-923391652)) target.GetDocument().cyei().bdxc(ToText(property));
                break;
            case 179515601u:
                if (name == ResourceStrings2.GetString(-923451152)) target.GetDocument().cyei().bdxe(ToText(property));
                break;
            case 2229825399u:
                if (name == ResourceStrings2.GetString(-923451197)) target.GetDocument().cyei().bdxg(ToText(property));
                break;
            case 476263234u:
                if (name == ResourceStrings2.GetString(-923451180)) target.GetDocument().cyei().bdxi(ToText(property));
                break;
            case 2570065113u:
                if (name == ResourceStrings2.GetString(-923451229)) target.GetDocument().cyei().bdxk(ToText(property));
                break;
            case 2556651472u:
                if (name == ResourceStrings2.GetString(-923451210)) target.GetDocument().cyei().bdxm(ToDouble(property));
                break;
            case 1305749173u:
                if (name == ResourceStrings2.GetString(-923451260)) target.GetDocument().cyei().bdxo(ToBool(property));
                break;
            case 1272698556u:
                if (name == ResourceStrings2.GetString(-923451247)) target.GetDocument().cyei().bdxq(ToDouble(property));
                break;
            case 3858027415u:
                if (name == ResourceStrings2.GetString(-923451287)) target.GetDocument().cyei().bdxs(ToDouble(property));
                break;
            case 1348852243u:
                if (name == ResourceStrings2.GetString(-923451551)) target.GetDocument().cyel(ToText(property));
                break;
            case 237643024u:
                {
                    if (name == ResourceStrings2.GetString(-923356813))
                    {
                        if (property.GetKind() == RecordKind6.Text)
                        {
                            // A text mode must equal this one supported value, which loads the
                            // default char entries and returns from the whole method. Any other
                            // text throws NotSupportedException, with the mode in its message.
                            string mode = ToText(property);
                            if (mode == ResourceStrings2.GetString(-923706277))
                            {
                                ((FontCharMap)target.GetPalette()).GetCharTable().LoadDefaultEntries();
                                return;
                            }
                            throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923706316), mode));
                        }
                        // A context list mixes two kinds of entries: range entries fill a run of
                        // codes, and text entries store one code's text under the context id.
                        if (property.GetKind() == RecordKind6.ContextList)
                        {
                            foreach (LeaderContext context in ((ContextHolder12)property.GetValue()).GetContext())
                            {
                                // A range entry is ASCII text matched against a pattern built for
                                // each entry. It is skipped unless all three named groups match,
                                // and the same filler text is stored for every code in the range.
                                if (context.GetOwner() == OwnerObject.RangeEntry)
                                {
                                    Regex rangeDefinition = new Regex(ResourceStrings2.GetString(-923705884));
                                    Match rangeMatch = rangeDefinition.Match(Encoding.ASCII.GetString((byte[])context.GetContextData()));
                                    if (!rangeMatch.Groups[ResourceStrings2.GetString(-923475095)].Success)
                                        continue;
                                    if (!rangeMatch.Groups[ResourceStrings2.GetString(-923705897)].Success || !rangeMatch.Groups[ResourceStrings2.GetString(-923475074)].Success)
                                        continue;
                                    int firstCode = int.Parse(rangeMatch.Groups[ResourceStrings2.GetString(-923475095)].Value);
                                    int step = int.Parse(rangeMatch.Groups[ResourceStrings2.GetString(-923705897)].Value);
                                    int lastCode = int.Parse(rangeMatch.Groups[ResourceStrings2.GetString(-923475074)].Value);
                                    // A zero or negative step would never move past lastCode, so
                                    // such entries are skipped. The counter is a long, so adding
                                    // the step cannot wrap past int.MaxValue. For first 10, step 5
                                    // and last 22, the codes 10, 15 and 20 are stored.
                                    if (step <= 0)
                                        continue;
                                    for (long code = firstCode; code <= lastCode; code += step)
                                        ((FontCharMap)target.GetPalette()).GetCharTable().StoreText((int)code, ResourceStrings2.GetString(-923455290));
                                }
                                else if (context.GetOwner() == OwnerObject.TextEntry)
                                {
                                    ((FontCharMap)target.GetPalette()).GetCharTable().StoreText(context.GetContextId(), Encoding.ASCII.GetString((byte[])context.GetContextData()));
                                }
                            }
                        }
                    }
                    break;
                }
            case 854261195u:
                if (name == ResourceStrings2.GetString(-923444870)) target.GetDocument().cyep(ToInt(property));
                break;
            case 2807589272u:
                if (name == ResourceStrings2.GetString(-923451519)) target.GetDocument().cyer(ToInt(property));
                break;
            case 2661025961u:
                if (name == ResourceStrings2.GetString(-923451502)) target.GetDocument().cyes().bqpq(ToDoubleArray(property));
                break;
            case 3358974499u:
                if (name == ResourceStrings2.GetString(-923451607)) target.GetDocument().cyeu().bdxv(ToDoubleArray(property));
                break;
            case 3357414043u:
                if (name == ResourceStrings2.GetString(-923451590)) target.GetDocument().cyex(ToInt(property));
                break;
            case 2046978582u:
                if (name == ResourceStrings2.GetString(-923444904)) target.GetDocument().cyey().esrx(ToText(property));
                break;
            case 1726934767u:
                if (name == ResourceStrings2.GetString(-923444918)) target.GetDocument().cyfb(ToInt(property));
                break;
            case 2030368611u:
                if (name == ResourceStrings2.GetString(-923709909)) target.GetDocument().cyfc().egxn(ToText(property));
                break;
            case 954629519u:
                if (name == ResourceStrings2.GetString(-923706226)) target.GetDocument().cyfc().egxp(ToText(property));
                break;
            case 619077139u:
                if (name == ResourceStrings2.GetString(-923706219)) target.GetDocument().cyfc().egxr(ToText(property));
                break;
            case 922378242u:
                // The payload property must be a context list, and the converted holder is loaded
                // into the loader's document.
                if (name == ResourceStrings2.GetString(-923721700)) LoadPayloads(document, ToContextHolder(property));
                break;
            case 1935390258u:
                // Unlike the other text cases, this one takes a value of any kind, converted with
                // ToString, rather than requiring text.
                if (name == ResourceStrings2.GetString(-923706212)) target.GetDocument().cyfc().egxt(property.GetValue().ToString());
                break;
            case 73654547u:
                if (name == ResourceStrings2.GetString(-923721601)) target.GetDocument().cyfc().egxv(ToDoubleArray(property));
                break;
            case 1665879978u:
                if (name == ResourceStrings2.GetString(-923721650)) target.GetDocument().cyfc().egxx(ToDoubleArray(property));
                break;
            case 3906286190u:
                if (name == ResourceStrings2.GetString(-923721635)) target.GetDocument().cyfc().egxz(ToDoubleArray(property));
                break;
            case 1026753310u:
                if (name == ResourceStrings2.GetString(-923721685)) target.GetDocument().cyfc().egyb(ToDoubleArray(property));
                break;
            case 522510585u:
                if (name == ResourceStrings2.GetString(-923721248)) target.GetDocument().cyfc().egyd(ToDouble(property));
                break;
            case 1453948063u:
                if (name == ResourceStrings2.GetString(-923721232)) target.GetDocument().cyfc().egyf(ToInt(property));
                break;
            case 839130536u:
                if (name == ResourceStrings2.GetString(-923721280)) target.GetDocument().cyfc().egyh(ToInt(property));
                break;
            case 1105455451u:
                if (name == ResourceStrings2.GetString(-923721724)) target.GetDocument().cyfc().egyj(ToText(property));
                break;
            case 2175677473u:
                if (name == ResourceStrings2.GetString(-923721720)) target.GetDocument().cyfc().egyl(ToText(property));
                break;
            case 1081746428u:
                if (name == ResourceStrings2.GetString(-923721263)) target.GetDocument().cyfc().egyn(ToText(property));
                break;
            case 913970238u:
                if (name == ResourceStrings2.GetString(-923721311)) target.GetDocument().cyfc().egyp(ToText(property));
                break;
            case 520323151u:
                if (name == ResourceStrings2.GetString(-923721295)) target.GetDocument().cyfc().egyr(ToBool(property));
                break;
            case 1055321074u:
                if (name == ResourceStrings2.GetString(-923721343)) target.GetDocument().cyfc().egyt(ToInt(property));
                break;
            case 910909208u:
                if (name == ResourceStrings2.GetString(-923706261)) target.GetDocument().cyfc().egyv(ToInt(property));
                break;
            case 1557992299u:
                if (name == ResourceStrings2.GetString(-923711739))
                {
                    // The chunk size is written to the document and then read back from it into
                    // the shared buffer settings. Readers that use those settings later therefore
                    // get the value as the document holds it.
                    target.GetDocument().cyfc().egyx(ToInt(property));
                    bufferSettings.SetChunkSize(target.GetDocument().cyfc().egyw());
                }
                break;
            case 3194594411u:
                if (name == ResourceStrings2.GetString(-923706244)) target.GetDocument().cyfc().egyz(ToText(property));
                break;
            case 3162123003u:
                // This name maps to the same setter as an earlier case, so whichever of the two
                // properties comes last decides the value.
                if (name == ResourceStrings2.GetString(-923706293)) target.GetDocument().cyfc().egyr(ToBool(property));
                break;
        }
    }

    /// <summary>
    /// Method to get an array of double's out of NameValuePair.
    /// </summary>
    private static double[] ToDoubleArray(NameValuePair property)
    {
        // Non-empty parts are counted first so the array has no gaps: "1  2 3" splits into four
        // parts, one of them empty, and gives a three-element array. Other kinds, empty text and
        // any part that fails to parse all yield an empty array; a failed parse also sends a
        // message to NameReservationHelper.Ignore first.
        int count = 0;
        try
        {
            if (property.GetKind() == RecordKind6.NumberList)
            {
                string text = (string)property.GetValue();
                if (text.Length > 0)
                {
                    string[] parts = text.Trim().Split(new char[] { ' ', '\t' });
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(parts[i])) count++;
                    }
                    double[] values = new double[count];
                    int index = 0;
                    for (int i = 0; i < parts.Length; i++)
                    {
                        string part = parts[i];
                        if (!string.IsNullOrEmpty(part)) values[index++] = AsciiNumberParser.ParseDouble(part);
                    }
                    return values;
                }
            }
        }
        catch (FormatException) { NameReservationHelper.Ignore(string.Format(ResourceStrings2.GetString(-923705892), (string)property.GetValue())); }
        return new double[0];
    }

    /// <summary>
    /// Method to get a string out of NameValuePair.
    /// </summary>
    private static string ToText(NameValuePair property)
    {
        // Any kind other than text yields an empty string.
        if (property.GetKind() == RecordKind6.Text) return (string)property.GetValue();
        return string.Empty;
    }

    /// <summary>
    /// Method to get an int out of NameValuePair.
    /// </summary>
    private static int ToInt(NameValuePair property)
    {
        // Both the declared kind and the runtime type are checked. A double is truncated toward
        // zero, so 3.9 gives 3 and -3.9 gives -3, and anything else yields int.MinValue.
        if (property.GetKind() == RecordKind6.Double || property.GetKind() == RecordKind6.Integer)
        {
            if (property.GetValue() is double) return (int)(double)property.GetValue();
            if (property.GetValue() is int) return (int)property.GetValue();
        }
        return int.MinValue;
    }

    /// <summary>
    /// Method to get a double out of NameValuePair.
    /// </summary>
    private static double ToDouble(NameValuePair property)
    {
        // Only a double of kind Double is accepted. Integers and text are not converted and give
        // double.MinValue.
        if (property.GetKind() == RecordKind6.Double)
        {
            if (property.GetValue() is double) return (double)property.GetValue();
        }
        return double.MinValue;
    }

    /// <summary>
    /// Method to get a double out of NameValuePair, parsing text values.
    /// </summary>
    private static double ToNumber(NameValuePair property)
    {
        if (property.GetKind() == RecordKind6.Double && property.GetValue() is double) return (double)property.GetValue();
        if (property.GetKind() == RecordKind6.Text && property.GetValue() is string)
        {
            double value = double.MinValue;
            if (!double.TryParse(AsciiNumberParser.NormalizeDecimal((string)property.GetValue()), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return double.MinValue;
            }
            return value;
        }
        return double.MinValue;
    }

    /// <summary>
    /// Method to get a bool out of NameValuePair.
    /// </summary>
    private static bool ToBool(NameValuePair property)
    {
        // bool.Parse accepts true or false in any letter case, with white space around it. Other
        // text, other kinds and values that are not strings give false, so false is also the
        // fallback.
        if (property.GetKind() == RecordKind6.Text && property.GetValue() is string)
        {
            try
            {
                bool result = bool.Parse((string)property.GetValue());
                return result;
            }
            catch (FormatException) { }
        }
        return false;
    }

    /// <summary>
    /// Method to get ContextHolder12 out of NameValuePair.
    /// </summary>
    private static ContextHolder12 ToContextHolder(NameValuePair property)
    {
        // Any other kind yields null.
        if (property.GetKind() == RecordKind6.ContextList)
        {
            return (ContextHolder12)property.GetValue();
        }
        return null;
    }

    /// <summary>
    /// Applies every property of a group to the document.
    /// </summary>
    private void ApplyProperties(DocumentAdapter target, DocumentHolder group)
    {
        // Each member goes back through ApplyProperty, so nested groups are applied depth first
        // with the same target.
        foreach (NameValuePair property in group.GetDocument())
        {
            ApplyProperty(target, property);
        }
    }
}
