/*
 * Builds a font model from a document's parts. Load calls FindParts to pick parts by extension,
 * creates either a full Cache2 or a PartialModel, and then calls ReadParts, which copies the
 * chosen parts' bytes into the shared StreamOptions and runs HeaderSection, ChunkedStreamReader
 * and MetadataSection over them. Each reader is given this loader as its IDataVisitor, and Visit
 * routes by the reader's runtime type to ApplyHeader, ApplyChunks or ApplyMetadata. Header and
 * chunk items go through ApplyItem into the structures under the model's oZiFd(), while metadata
 * items write into the object returned by the model's ZeiFd(). The chosen parts, the model and the
 * options live in fields, so FindParts must run before ReadParts within one Load call.
 */
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Implements IDataVisitor so that ReadParts can hand this same instance to each section reader it
/// creates. Everything applied to the model goes through the instance fields below, so one load's
/// state is shared by every method.
/// </summary>
internal sealed class ModelLoader : LoaderBase, IDataVisitor
{
    /// <summary>
    /// Parts chosen by FindParts, any of which may stay null. ReadParts uses preferredMetadataPart
    /// over metadataPart when both are set, and chooses between alternatePart and mainPart by
    /// options.lox().
    /// </summary>
    private FileDescriptor mainPart;
    private FileDescriptor alternatePart;
    private FileDescriptor metadataPart;
    private FileDescriptor preferredMetadataPart;
    /// <summary>
    /// Declared as Cache2 but set to a PartialModel when only metadata parts exist. ReadParts and
    /// ApplyMetadata test that runtime type: a PartialModel skips the header and chunk passes and
    /// alone accepts the store-reset metadata item.
    /// </summary>
    private Cache2 model;
    /// <summary>
    /// Passed to every reader constructor in ReadParts, so whatever FindParts, ReadParts and
    /// ApplyItem gave it earlier is already present when a later reader is built from it.
    /// </summary>
    private StreamOptions options;

    /// <summary>
    /// Each loader gets its own StreamOptions. The part and model fields start null and are filled
    /// only during Load.
    /// </summary>
    public ModelLoader()
    {
        this.options = new StreamOptions();
    }

    /// <summary>
    /// Both patterns are built once for the type and shared by every loader. Their named groups are
    /// looked up by names taken from ResourceCache, and a name the pattern does not define yields a
    /// group whose Success is false and whose Value is empty.
    /// </summary>
    static Regex colorPattern = new Regex(ResourceCache.Lookup(596711767), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
    static Regex weightPattern = new Regex(ResourceCache.Lookup(596711674), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
    /// <summary>
    /// Finds the parts, picks the model type, fills the model and returns it as a FontBase. Any
    /// exception other than ExceptionBase is wrapped, so callers see either an ExceptionBase or a
    /// LoadException2.
    /// </summary>
    public override FontBase Load(IDocument document)
    {
        try
        {
            this.FindParts(document);
            // A content part takes precedence. A document holding both a main part and a metadata
            // part gets a full Cache2, and its metadata is still applied afterwards in ReadParts.
            if (alternatePart != null || mainPart != null)
            {
                this.model = new Cache2(document);
            }
            else if (this.preferredMetadataPart != null || metadataPart != null)
            {
                // A PartialModel is filled only by the metadata pass in ReadParts, because that
                // method skips the header and chunk passes for this type.
                this.model = new PartialModel(document);
            }
            // ReadParts depends on the part fields FindParts set and on model being assigned just
            // above.
            this.ReadParts();
            return this.model;
        }
        catch (ExceptionBase)
        {
            // Exceptions of type ExceptionBase pass through unchanged with their stack trace.
            // Because this clause comes first, they never reach the wrapping clause below.
            throw;
        }
        catch (Exception exception)
        {
            // Any other failure is wrapped in LoadException2 with the original kept as the inner
            // exception. This covers the NotSupportedException from ApplyItem and any
            // FormatException that no local handler catches.
            throw new LoadException2(ResourceCache.Lookup(596722004), exception);
        }
    }

    /// <summary>
    /// Classifies the parts by comparing each part's extension with four LookupTable texts. Later
    /// assignments overwrite earlier ones, and the loop runs from the last index down, so for each
    /// role the matching part with the lowest index is the one kept.
    /// </summary>
    private void FindParts(IDocument document)
    {
        // A null document is reported as MissingSectionException. Load passes it on unchanged only
        // if that type derives from ExceptionBase; otherwise Load wraps it.
        if (document == null)
        {
            throw new MissingSectionException(ResourceCache.Lookup(596732880));
        }

        // A document with exactly one part whose extension is null takes that part as its main
        // part without consulting LookupTable. Returning here skips the extension loop entirely.
        if (document.khg().Length == 1 && document.khg()[0].GetExtension() == null)
        {
            mainPart = document.khg()[0];
            this.options.d(false);
            return;
        }

        // Example: extensions [first, second, first] at indices 0 to 2. Index 2 sets mainPart and
        // calls options.d(false). Index 1 sets alternatePart and calls options.d(true). Index 0
        // resets mainPart to part 0 and calls options.d(false). Both content parts end up set, and
        // the last options.d call is the one made for index 0.
        for (int index = document.khg().Length - 1; index >= 0; index--)
        {
            // The main-part test is a separate if, outside the else-if chain below, so a part
            // matching the first text is still compared with the other three.
            if (document.khg()[index].GetExtension() == LookupTable.GetFirstText())
            {
                mainPart = document.khg()[index];
                this.options.d(false);
            }

            // The alternate, metadata and preferred metadata tests are exclusive: only the first
            // match in this chain applies to a given part.
            if (document.khg()[index].GetExtension() == LookupTable.GetSecondText())
            {
                alternatePart = document.khg()[index];
                this.options.d(true);
            }
            else if (document.khg()[index].GetExtension() == LookupTable.GetThirdText())
            {
                metadataPart = document.khg()[index];
            }
            else if (document.khg()[index].GetExtension() == LookupTable.GetFourthText())
            {
                this.preferredMetadataPart = document.khg()[index];
            }
        }
    }

    /// <summary>
    /// Runs the header pass and then the chunk pass only for a full model. It then runs the
    /// metadata pass for either model type, and last adjusts the character map when ZeiFc() equals
    /// a looked-up text. The header must come before the chunk reader, because the value read from
    /// oZiFd() after the header pass is given to options before ChunkedStreamReader is constructed.
    /// </summary>
    private void ReadParts()
    {
        if (this.model != null && !(this.model is PartialModel))
        {
            // Takes the alternate part's source when options.lox() is true and the main part's
            // otherwise. Load creates a full model only when at least one of the two parts is
            // non-null.
            BlobSourceBase source = this.options.lox()
                ? alternatePart.GetSource()
                : mainPart.GetSource();
            using System.IO.Stream stream = source.TWiFd();
            // Rewinds the stream before copying so the whole part is read from its start. Setting
            // Position and reading Length both require a seekable stream.
            stream.Position = 0;
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, (int) stream.Length);
            // The complete part bytes are handed to options before the HeaderSection is
            // constructed from them.
            this.options.d(data);
            HeaderSection header = new HeaderSection(this.options);
            // This loader is passed in as the IDataVisitor for the jvj() call. The finally passes
            // null to the same overload, so the header is left holding no reference to the loader
            // even when jvj() throws.
            header.d(this);
            try
            {
                header.jvj();
            }
            finally
            {
                header.d((IDataVisitor) null);
            }

            // Reads a value from oZiFd() after ApplyHeader has run, so anything the header items
            // stored there is visible. That value is given to options before the chunk reader is
            // built from them.
            this.options.d(
                this.model.oZiFd().d());
            ChunkedStreamReader reader = new ChunkedStreamReader(this.options);
            reader.d(this);
            try
            {
                // The out result of ghiFd is discarded; the chunk items reach the model only
                // through Visit and ApplyChunks.
                reader.ghiFd(0, out _);
            }
            finally
            {
                reader.d((IDataVisitor) null);
            }
        }

        // The preferred metadata part wins over the plain one. With neither part found, the
        // metadata pass is skipped.
        BlobSourceBase metadataSource = this.preferredMetadataPart != null
            ? this.preferredMetadataPart.GetSource()
            : metadataPart != null ? metadataPart.GetSource() : null;
        if (metadataSource != null)
        {
            using System.IO.Stream stream = metadataSource.TWiFd();
            stream.Position = 0;
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, (int) stream.Length);
            // Replaces the content bytes held in options with the metadata bytes before
            // MetadataSection is constructed from them.
            this.options.d(data);
            MetadataSection section = new MetadataSection(this.options);
            section.d(this);
            try
            {
                section.nwk();
            }
            finally
            {
                section.d((IDataVisitor) null);
            }
        }

        // Runs for both model types after every pass. ZeiFd() is cast to CharacterMap here, so the
        // object behind it must be a CharacterMap whenever ZeiFc() matches.
        if (this.model.ZeiFc() == ResourceCache.Lookup(596736002))
        {
            ((CharacterMap) ((FontBase) this.model).ZeiFd()).SetCache(NullValueHandler.d());
        }
    }

    /// <summary>
    /// Routes by the runtime type of the argument; arguments of any other type are ignored without
    /// error. Header and chunk data both end in ApplyItem, so an item name has the same effect from
    /// either source.
    /// </summary>
    public void Visit(object source)
    {
        if (source is MetadataSection)
        {
            this.ApplyMetadata(source);
        }
        else if (source is ChunkedStreamReader)
        {
            this.ApplyChunks(source);
        }
        else if (source is HeaderSection)
        {
            this.ApplyHeader(source);
        }
    }

    /// <summary>
    /// Matches each item name first by length, then by one character, and only then by full
    /// comparison with a ResourceCache text. The character switch only narrows the candidates, so
    /// adding a name needs its length case, its character case and its string test. Values go into
    /// the model's ZeiFd(), cast as PropertySink or CharacterMap.
    /// </summary>
    private void ApplyMetadata(object source)
    {
        foreach (Item item in ((MetadataSection) source).nwj().d())
        {
            string name = item.d();
            // Unnamed items are skipped.
            if (name != null)
            {
                // Lengths that are not listed, and listed lengths whose selector character or full
                // string do not match, fall through without effect.
                switch (name.Length)
                {
                    case 14:
                        // Index 5 is always in range here because every name in this case has
                        // length 14.
                        switch (name[5])
                        {
                            case 'K':
                                if (name == ResourceCache.Lookup(596710093))
                                {
                                    // Each text entry in the list is matched against
                                    // weightPattern. Non-text entries and text that does not match
                                    // are skipped silently.
                                    foreach (Item entry in ((RecordList) item.ioz()).d())
                                    {
                                        if (entry.ipa() == RecordType.Text)
                                        {
                                            string text = (string) entry.ioz();
                                            Match match = weightPattern.Match(text);
                                            if (match.Success)
                                            {
                                                // A group that took no part in the match gives an
                                                // empty string, and that string is still passed to
                                                // CharEntry and NumberParser.ith.
                                                string fromCode = match.Groups[ResourceCache.Lookup(596712395)].Value;
                                                string toCode = match.Groups[ResourceCache.Lookup(596712240)].Value;
                                                string weight = match.Groups[ResourceCache.Lookup(596694765)].Value;
                                                try
                                                {
                                                    ((PropertySink) ((FontBase) this.model).ZeiFd())
                                                        .StoreWeight(new CharEntry(fromCode), new CharEntry(toCode),
                                                            NumberParser.ith(weight));
                                                }
                                                catch (FormatException)
                                                {
                                                    // A weight that NumberParser.ith rejects with a
                                                    // FormatException is logged with both codes, and the
                                                    // loop moves on to the next entry.
                                                    Diagnostics2.d(string.Format(ResourceCache.Lookup(596712249), fromCode, toCode));
                                                }
                                            }
                                        }
                                    }
                                }

                                break;
                            case 'i':
                                if (name == ResourceCache.Lookup(596711462))
                                {
                                    // Only a PartialModel takes this setting; for a full model the
                                    // item is ignored.
                                    if (this.model is PartialModel)
                                    {
                                        string value = (string) item.ioz();
                                        // One value restores the store's defaults. The other
                                        // clears the store and refills it from the ColorPalette2
                                        // table chosen by the model's ZeiFc(). Any other value
                                        // leaves the store unchanged.
                                        if (value == ResourceCache.Lookup(596711491))
                                        {
                                            ((CharacterMap) ((FontBase) this.model).ZeiFd()).GetStore().LoadDefaults();
                                        }
                                        else if (value == ResourceCache.Lookup(596712359))
                                        {
                                            ((CharacterMap) ((FontBase) this.model).ZeiFd()).GetStore().Clear();
                                            TagNameTable defaults = ColorPalette2
                                                .d().kco()
                                                .d(this.model.ZeiFc());
                                            // When no table exists for ZeiFc(), the store stays
                                            // empty after Clear.
                                            if (defaults != null)
                                            {
                                                // Copies each key and its value from the palette
                                                // table into the cleared store.
                                                foreach (int key in defaults.Keys)
                                                {
                                                    ((CharacterMap) ((FontBase) this.model).ZeiFd()).GetStore().SetEntry(key, defaults[key]);
                                                }
                                            }
                                        }
                                    }
                                }

                                break;
                        }

                        break;
                    case 8:
                        // Index 4 is always in range because every name in this case has length 8.
                        switch (name[4])
                        {
                            case 'B':
                                // The same ResourceCache key is matched in ApplyItem's length-8
                                // 'B' case. There it goes through ParseNumbers into oZiFd().miw();
                                // here it becomes a ColorMap2 on ZeiFd().
                                if (name == ResourceCache.Lookup(596723174))
                                {
                                    string text = (string) item.ioz();
                                    // Splits on single spaces and tabs, so repeated separators
                                    // create empty parts. "0 0 10 10" gives 4 parts and is used,
                                    // while "0  0 10 10" gives 5 parts and is ignored. A number
                                    // NumberParser.ith rejects is dropped without a diagnostic.
                                    string[] parts = text.Split(' ', '\t');
                                    if (parts.Length == 4)
                                    {
                                        try
                                        {
                                            ((PropertySink) ((FontBase) this.model).ZeiFd()).SetPalette(new ColorMap2(NumberParser.ith(parts[0]),
                                                NumberParser.ith(parts[1]),
                                                NumberParser.ith(parts[2]), NumberParser.ith(parts[3])));
                                        }
                                        catch (FormatException)
                                        {
                                        }
                                    }
                                }

                                break;
                            case 'N':
                                if (name == ResourceCache.Lookup(596723177))
                                {
                                    ((PropertySink) ((FontBase) this.model).ZeiFd()).d((string) item.ioz());
                                }

                                break;
                            case 'n':
                                // ParseDouble returns double.MinValue for text it cannot parse,
                                // and that value is assigned as it is, not skipped.
                                if (name == ResourceCache.Lookup(596711443))
                                {
                                    ((PropertySink) ((FontBase) this.model).ZeiFd()).M = ParseDouble(item);
                                }

                                break;
                        }

                        break;
                    case 9:
                        // The first character alone separates the two names of length 9.
                        switch (name[0])
                        {
                            case 'C':
                                if (name == ResourceCache.Lookup(596711426))
                                {
                                    ((PropertySink) ((FontBase) this.model).ZeiFd()).t(ParseDouble(item));
                                }

                                break;
                            case 'D':
                                if (name == ResourceCache.Lookup(596711538))
                                {
                                    ((PropertySink) ((FontBase) this.model).ZeiFd()).T = ParseDouble(item);
                                }

                                break;
                        }

                        break;
                    case 5:
                        // Index 3 separates the two five-character names.
                        switch (name[3])
                        {
                            case 'H':
                                if (name == ResourceCache.Lookup(596723687))
                                {
                                    ((PropertySink) ((FontBase) this.model).ZeiFd()).B(ParseDouble(item));
                                }

                                break;
                            case 'V':
                                if (name == ResourceCache.Lookup(596723691))
                                {
                                    ((PropertySink) ((FontBase) this.model).ZeiFd()).b(ParseDouble(item));
                                }

                                break;
                        }

                        break;
                    case 10:
                        // ApplyItem handles the same key in its length-10 'a' case, writing into
                        // oZiFd().mir() rather than into ZeiFd().
                        if (name == ResourceCache.Lookup(596722972))
                        {
                            ((PropertySink) ((FontBase) this.model).ZeiFd()).v((string) item.ioz());
                        }

                        break;
                    case 6:
                        // ApplyItem also matches this key, in its length-6 'W' case.
                        if (name == ResourceCache.Lookup(596723074))
                        {
                            ((PropertySink) ((FontBase) this.model).ZeiFd()).c((string) item.ioz());
                        }

                        break;
                    case 11:
                        // ApplyItem matches this key with GetDouble, which reads only Double
                        // records. Here ParseDouble also accepts text, so "12" stored as text
                        // gives 12 here but double.MinValue there.
                        if (name == ResourceCache.Lookup(596723020))
                        {
                            ((PropertySink) ((FontBase) this.model).ZeiFd()).d(ParseDouble(item));
                        }

                        break;
                    case 17:
                        // Lengths 17 and 18 match the same keys as ApplyItem's length-17 and
                        // length-18 cases, but they write to ZeiFd() instead of oZiFd().mir().
                        if (name == ResourceCache.Lookup(596722901))
                        {
                            ((PropertySink) ((FontBase) this.model).ZeiFd()).v(ParseDouble(item));
                        }

                        break;
                    case 18:
                        if (name == ResourceCache.Lookup(596722893))
                        {
                            ((PropertySink) ((FontBase) this.model).ZeiFd()).c(ParseDouble(item));
                        }

                        break;
                    case 7:
                        if (name == ResourceCache.Lookup(596711522))
                        {
                            ((PropertySink) ((FontBase) this.model).ZeiFd()).n(ParseDouble(item));
                        }

                        break;
                    case 12:
                        // GetBool returns false for non-text items and for text that bool.Parse
                        // rejects, so a malformed value results in SetEnabled(false).
                        if (name == ResourceCache.Lookup(596711508))
                        {
                            ((ColorTransformBase) (PropertySink) ((FontBase) this.model).ZeiFd()).SetEnabled(GetBool(item));
                        }

                        break;
                    case 16:
                        // Each text entry is scanned with Matches. For each group name, the last
                        // match in which that group succeeded supplies the value.
                        if (name == ResourceCache.Lookup(596710136))
                        {
                            foreach (Item entry in ((RecordList) item.ioz()).d())
                            {
                                if (entry.ipa() == RecordType.Text)
                                {
                                    string text = (string) entry.ioz();

                                    MatchCollection matches = colorPattern.Matches(text);
                                    // These values are reset for every text entry, so nothing
                                    // carries over from a previous entry. A group that no match
                                    // supplies stays string.Empty.
                                    string index = string.Empty;
                                    string code = string.Empty;
                                    string coords = string.Empty;
                                    ColorMap2 gradient = null;

                                    foreach (Match match in matches)
                                    {
                                        if (match.Groups[ResourceCache.Lookup(596712328)].Success)
                                        {
                                            index = match.Groups[ResourceCache.Lookup(596712328)].Value;
                                        }

                                        if (match.Groups[ResourceCache.Lookup(596689460)].Success)
                                        {
                                            code = match.Groups[ResourceCache.Lookup(596689460)].Value;
                                        }

                                        if (match.Groups[ResourceCache.Lookup(596689556)].Success)
                                        {
                                            // Trimming keeps leading and trailing spaces from
                                            // adding empty parts at the ends; repeated separators
                                            // inside still add them.
                                            coords = match.Groups[ResourceCache.Lookup(596689556)].Value.Trim();
                                        }
                                    }

                                    // gradient stays null unless coords has exactly four parts
                                    // that NumberParser.ith accepts. StoreColor is still called
                                    // when gradient is null.
                                    if (!String.IsNullOrEmpty(coords))
                                    {
                                        string[] parts = coords.Split(' ', '\t');
                                        if (parts.Length == 4)
                                        {
                                            try
                                            {
                                                gradient = new ColorMap2(NumberParser.ith(parts[0]),
                                                    NumberParser.ith(parts[1]),
                                                    NumberParser.ith(parts[2]), NumberParser.ith(parts[3]));
                                            }
                                            catch (FormatException)
                                            {
                                            }
                                        }
                                    }

                                    // An index that int.Parse rejects, including the empty string
                                    // left when no match supplied one, is logged with the code,
                                    // and that entry is not stored.
                                    try
                                    {
                                        ((PropertySink) ((FontBase) this.model).ZeiFd()).StoreColor(new CharEntry(code),
                                            int.Parse(index), gradient);
                                    }
                                    catch (FormatException)
                                    {
                                        Diagnostics2.d(string.Format(ResourceCache.Lookup(596712433), code));
                                    }
                                }
                            }
                        }

                        break;
                }
            }
        }
    }

    /// <summary>
    /// Applies the reader's items to this.model in the order GetState() yields them.
    /// </summary>
    private void ApplyChunks(object source)
    {
        foreach (Item item in ((ChunkedStreamReader) source).GetState())
        {
            this.ApplyItem(this.model, item);
        }
    }

    /// <summary>
    /// The header's items are applied first, and only then is header.d() handed to oZiFd().
    /// ReadParts reads from oZiFd() straight after this pass.
    /// </summary>
    private void ApplyHeader(object source)
    {
        HeaderSection header = (HeaderSection) source;
        foreach (Item item in header.jvi())
        {
            this.ApplyItem(this.model, item);
        }

        this.model.oZiFd().d(header.d());
    }

    /// <summary>
    /// Replaces both the StringEntry array and its Hashtable under oZiFd().mja() with new ones
    /// sized from the list, so any earlier table is discarded. Item i becomes array slot i, and the
    /// Hashtable maps entry.d() back to i. The Hashtable indexer overwrites on a duplicate key, so
    /// keys [a, b, a] map a to 2. Non-binary items get an entry without bytes.
    /// </summary>
    private static void FillStringTable(Cache2 target, RecordList list)
    {
        target.oZiFd().mja().d = new StringEntry[list.d().Count];
        target.oZiFd().mja().v = new System.Collections.Hashtable();
        for (int index = 0; index < list.d().Count; index++)
        {
            Item item = list.d()[index];
            StringEntry entry = new StringEntry();
            entry.d(item.d());
            if (item.ipa() == RecordType.Binary)
            {
                entry.d((byte[]) item.ioz());
            }

            target.oZiFd().mja().d[index] = entry;
            target.oZiFd().mja().v[entry.d()] = index;
        }
    }

    /// <summary>
    /// Builds a new ArrayTable whose array length equals the number of entries, but places each
    /// entry at the slot given by its own ivq(), not at its loop position. Example: three entries
    /// with ivq() 0, 2 and 5 give an array of length 3 with slots 0 and 2 filled, slot 1 left null,
    /// and the third entry dropped.
    /// </summary>
    private static void FillArrayTable(Cache2 target, IndexTable table)
    {
        target.oZiFd().miz().d(new ArrayTable());
        target.oZiFd().miz().d().d = new ArrayEntry[table.d().Count];
        for (int index = 0; index < table.d().Count; index++)
        {
            IndexEntry item = table.d()[index];
            ArrayEntry entry = new ArrayEntry();
            // Payloads that are null or not a byte array leave the entry without bytes, but the
            // entry is still placed.
            if (item.d() != null)
            {
                if (item.d() is byte[])
                {
                    entry.d((byte[]) item.d());
                }
            }

            // The range check skips negative or too-large ivq() values silently. When two entries
            // share an ivq(), the later one stays in that slot.
            if (item.ivq() >= 0 && item.ivq() < target.oZiFd().miz().d().d.Length)
            {
                target.oZiFd().miz().d().d[item.ivq()] = entry;
            }
        }
    }

    /// <summary>
    /// List items either build the string table, for one specific name, or are walked recursively,
    /// so nested lists of any depth all apply to the same target. Other items are dispatched by
    /// name length, then by one character, then by exact string match, and each match writes one
    /// converted value somewhere under oZiFd(). Names that match no case are ignored.
    /// </summary>
    private void ApplyItem(Cache2 target, Item item)
    {
        if (item.ipa() == RecordType.List)
        {
            // The list's own name is checked before the name switch, so a list item never reaches
            // the scalar cases below.
            if (item.d() == ResourceCache.Lookup(596723038))
            {
                ModelLoader.FillStringTable(this.model, (RecordList) item.ioz());
            }
            else
            {
                ApplyItems(target, (RecordList) item.ioz());
            }

            return;
        }

        string name = item.d();
        if (name != null)
        {
            // The character index used differs by length group (0, 1, 3, 4 or 5) and separates the
            // names within a group. Where two names share that character, an else-if resolves them
            // by full comparison.
            switch (name.Length)
            {
                case 7:
                    switch (name[0])
                    {
                        case 'M':
                            if (name == ResourceCache.Lookup(596712303))
                            {
                                target.oZiFd().mix().d(
                                    GetString(item));
                            }

                            break;
                        case 'v':
                            if (name == ResourceCache.Lookup(596689163))
                            {
                                target.oZiFd().mir().d(GetString(item));
                            }

                            break;
                    }

                    break;
                case 6:
                    switch (name[0])
                    {
                        case 'N':
                            if (name == ResourceCache.Lookup(596723089))
                            {
                                target.oZiFd().mir().v(GetString(item));
                            }

                            break;
                        case 'W':
                            if (name == ResourceCache.Lookup(596723074))
                            {
                                target.oZiFd().mir().n(GetString(item));
                            }

                            break;
                    }

                    break;
                case 8:
                    switch (name[4])
                    {
                        case 'B':
                            if (name == ResourceCache.Lookup(596723174))
                            {
                                // All the numbers are kept here, so miw() receives however many
                                // values the vector holds, or an empty array when parsing fails.
                                target.oZiFd().miw().d(ModelLoader.ParseNumbers(item));
                            }

                            break;
                        case 'F':
                            if (name == ResourceCache.Lookup(596723567))
                            {
                                // As with every GetInt use, a non-numeric item passes int.MinValue
                                // rather than being skipped.
                                target.oZiFd().miz().c(GetInt(item));
                            }

                            break;
                        case 'N':
                            if (name == ResourceCache.Lookup(596723191))
                            {
                                target.oZiFd().mir().c(GetString(item));
                            }
                            else if (name == ResourceCache.Lookup(596723177))
                            {
                                target.oZiFd().d(GetString(item));
                            }

                            break;
                        case 'T':
                            if (name == ResourceCache.Lookup(596712273))
                            {
                                target.oZiFd().v(
                                    GetInt(item));
                            }

                            break;
                        case 'd':
                            if (name == ResourceCache.Lookup(596723147))
                            {
                                // A text value must equal one specific text. Any other value
                                // throws NotSupportedException, which Load wraps, and the whole
                                // load stops.
                                if (item.ipa() == RecordType.Text)
                                {
                                    string value = GetString(item);
                                    if (value != ResourceCache.Lookup(596712191))
                                    {
                                        throw new NotSupportedException(
                                            string.Format(ResourceCache.Lookup(596712150), value));
                                    }

                                    ((CharacterMap) ((FontBase) target).ZeiFd()).GetStore().LoadDefaults();
                                }
                                else if (item.ipa() == RecordType.Table)
                                {
                                    // Entries are processed in order, so a namedColors entry can
                                    // overwrite a code set by an earlier basicColors range, and
                                    // the reverse.
                                    foreach (IndexEntry entry in ((IndexTable) item.ioz()).d())
                                    {
                                        // basicColors entries hold a numeric range as ASCII text,
                                        // and namedColors entries map their ivq() to their ASCII
                                        // text. Entries of other kinds are ignored.
                                        if (entry.ivr() == ValueKind.basicColors)
                                        {
                                            // All three named groups must succeed. A partial
                                            // match, or no match at all, adds nothing.
                                            Regex rangePattern = new Regex(ResourceCache.Lookup(596711974));
                                            // The payload is cast to byte[] without a check. ASCII
                                            // decoding replaces any byte above 127 with '?'.
                                            string text = System.Text.Encoding.ASCII
                                                .GetString((byte[]) entry.d());
                                            Match match = rangePattern.Match(text);
                                            if (match.Groups[ResourceCache.Lookup(596711947)].Success &&
                                                match.Groups[ResourceCache.Lookup(596712062)].Success &&
                                                match.Groups[ResourceCache.Lookup(596712037)].Success)
                                            {
                                                // These int.Parse calls are not inside a try, so a
                                                // group value that fails to parse ends the load
                                                // through Load's wrapper.
                                                int
                                                    first = int.Parse(match.Groups[ResourceCache.Lookup(596711947)].Value);
                                                int step = int.Parse(match.Groups[ResourceCache.Lookup(596712062)].Value);
                                                int last = int.Parse(match.Groups[ResourceCache.Lookup(596712037)].Value);

                                                // A step of zero or less would never reach last, so
                                                // such ranges are skipped. The counter is a long, so
                                                // adding step after a code near int.MaxValue cannot
                                                // wrap around. Example: first 32, step 2, last 37
                                                // sets codes 32, 34 and 36, each to the same
                                                // ResourceCache text.
                                                if (step > 0)
                                                {
                                                    for (long code = first; code <= last; code += step)
                                                    {
                                                        ((CharacterMap) ((FontBase) target).ZeiFd()).GetStore()
                                                            .SetEntry((int) code,
                                                                ResourceCache.Lookup(596702402));
                                                    }
                                                }
                                            }
                                        }
                                        else if (entry.ivr() == ValueKind.namedColors)
                                        {
                                            ((CharacterMap) ((FontBase) target).ZeiFd()).GetStore().SetEntry(
                                                entry.ivq(),
                                                System.Text.Encoding.ASCII.GetString((byte[]) entry.d()));
                                        }
                                    }
                                }
                            }

                            break;
                        case 'u':
                            if (name == ResourceCache.Lookup(596723160))
                            {
                                target.oZiFd().c(GetInt(item));
                            }

                            break;
                        case 'w':
                            if (name == ResourceCache.Lookup(596712256))
                            {
                                target.oZiFd().miz().n(GetInt(item));
                            }

                            break;
                    }

                    break;
                case 10:
                    switch (name[1])
                    {
                        case 'a':
                            if (name == ResourceCache.Lookup(596722972))
                            {
                                target.oZiFd().mir().t(GetString(item));
                            }

                            break;
                        case 'i':
                            if (name == ResourceCache.Lookup(596712096))
                            {
                                target.oZiFd().miz().m(GetString(item));
                            }

                            break;
                        case 'l':
                            if (name == ResourceCache.Lookup(596723632))
                            {
                                target.oZiFd().miz().d(ModelLoader.ParseNumbers(item));
                            }

                            break;
                        case 'o':
                            if (name == ResourceCache.Lookup(596722957))
                            {
                                target.oZiFd().miv().d(ModelLoader.ParseNumbers(item));
                            }

                            break;
                        case 't':
                            if (name == ResourceCache.Lookup(596712115))
                            {
                                // Uses ToString() on the payload, so any record type is accepted
                                // here, unlike the GetString cases, which turn non-text into an
                                // empty string.
                                target.oZiFd().miz().c(item.ioz().ToString());
                            }
                            else if (name == ResourceCache.Lookup(596723617))
                            {
                                target.oZiFd().miz().v(ModelLoader.ParseNumbers(item));
                            }

                            break;
                    }

                    break;
                case 11:
                    switch (name[0])
                    {
                        case 'F':
                            if (name == ResourceCache.Lookup(596723614))
                            {
                                target.oZiFd().miz().c(ModelLoader.ParseNumbers(item));
                            }

                            break;
                        case 'I':
                            if (name == ResourceCache.Lookup(596723020))
                            {
                                target.oZiFd().mir().d(GetDouble(item));
                            }

                            break;
                        case 'S':
                            if (name == ResourceCache.Lookup(596722874))
                            {
                                // The integer is widened to double for this overload, so a missing
                                // value arrives as (double)int.MinValue.
                                target.oZiFd().d((double) GetInt(item));
                            }

                            break;
                    }

                    break;
                case 9:
                    switch (name[5])
                    {
                        case 'B':
                            if (name == ResourceCache.Lookup(596723583))
                            {
                                target.oZiFd().miz().d(GetBool(item));
                            }

                            break;
                        case 'T':
                            if (name == ResourceCache.Lookup(596722934))
                            {
                                target.oZiFd().d(GetInt(item));
                            }

                            break;
                        case 'c':
                            if (name == ResourceCache.Lookup(596723519))
                            {
                                target.oZiFd().miz().d(GetDouble(item));
                            }

                            break;
                        case 'e':
                            if (name == ResourceCache.Lookup(596712081))
                            {
                                target.oZiFd().miz().d(
                                    GetBool(item));
                            }

                            break;
                        case 'h':
                            if (name == ResourceCache.Lookup(596723503))
                            {
                                target.oZiFd().miz().v(GetInt(item));
                            }

                            break;
                        case 'n':
                            if (name == ResourceCache.Lookup(596723487))
                            {
                                target.oZiFd().miz().B(GetString(item));
                            }
                            else if (name == ResourceCache.Lookup(596723471))
                            {
                                target.oZiFd().miz().b(GetString(item));
                            }

                            break;
                    }

                    break;
                case 2:
                    switch (name[0])
                    {
                        case 'N':
                            if (name == ResourceCache.Lookup(596712065))
                            {
                                target.oZiFd().miz().v(GetString(item));
                            }
                            else if (name == ResourceCache.Lookup(596712182))
                            {
                                target.oZiFd().miz().c(GetString(item));
                            }

                            break;
                        case 'R':
                            if (name == ResourceCache.Lookup(596733305))
                            {
                                target.oZiFd().miz().d(GetString(item));
                            }

                            break;
                    }

                    break;
                case 5:
                    switch (name[3])
                    {
                        case 'H':
                            if (name == ResourceCache.Lookup(596723687))
                            {
                                target.oZiFd().miz().t(GetString(item));
                            }

                            break;
                        case 'I':
                            if (name == ResourceCache.Lookup(596711316))
                            {
                                target.oZiFd().miz().B(
                                    GetInt(item));
                                // After the integer is stored, miz().nzd() is passed to the shared
                                // options, so readers constructed from options later see it. A
                                // header item therefore reaches the ChunkedStreamReader.
                                this.options.d(target.oZiFd().miz().nzd());
                            }

                            break;
                        case 'V':
                            if (name == ResourceCache.Lookup(596723691))
                            {
                                target.oZiFd().miz().n(GetString(item));
                            }

                            break;
                        case 'r':
                            if (name == ResourceCache.Lookup(596723679))
                            {
                                // Replaces the array table under oZiFd().miz() through
                                // FillArrayTable; the item must be a Table record.
                                ModelLoader.FillArrayTable(this.model, GetIndexTable(item));
                            }

                            break;
                    }

                    break;
                case 12:
                    if (name == ResourceCache.Lookup(596702639))
                    {
                        target.oZiFd().mir().d(
                            GetBool(item));
                    }

                    break;
                case 17:
                    if (name == ResourceCache.Lookup(596722901))
                    {
                        target.oZiFd().mir().v(GetDouble(item));
                    }

                    break;
                case 18:
                    if (name == ResourceCache.Lookup(596722893))
                    {
                        target.oZiFd().mir().c(GetDouble(item));
                    }

                    break;
                case 16:
                    if (name == ResourceCache.Lookup(596723596))
                    {
                        target.oZiFd().miz().t(ModelLoader.ParseNumbers(item));
                    }

                    break;
                case 13:
                    if (name == ResourceCache.Lookup(596723651))
                    {
                        target.oZiFd().miz().t(GetInt(item));
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Reads only Vector records. The text is trimmed and split on single spaces and tabs, and
    /// empty tokens are left out. Example: " 1 2", two tabs, "3 " trims and splits into "1", "2",
    /// "", "3" and returns {1, 2, 3}. Non-vector items and empty text give an empty array. A token
    /// NumberParser.ith rejects is logged with the full text, and the result is then an empty
    /// array, discarding numbers already parsed.
    /// </summary>
    private static double[] ParseNumbers(Item item)
    {
        try
        {
            if (item.ipa() == RecordType.Vector)
            {
                string text = (string) item.ioz();
                if (text.Length > 0)
                {
                    string[] parts = text.Trim().Split(' ', '\t');
                    // First pass: count the non-empty tokens, so the result array has no unused
                    // slots.
                    int count = 0;
                    foreach (string part in parts)
                    {
                        if (!String.IsNullOrEmpty(part))
                        {
                            ++count;
                        }
                    }

                    double[] values = new double[count];
                    {
                        count = 0;

                        foreach (string part in parts)
                        {
                            if (!String.IsNullOrEmpty(part))
                            {
                                values[count++] = NumberParser.ith(part);
                            }
                        }

                        return values;
                    }
                }
            }
        }
        catch (FormatException)
        {
            Diagnostics2.d(string.Format(ResourceCache.Lookup(596712042), (string) item.ioz()));
        }

        return new double[0];
    }

    /// <summary>
    /// Non-text items read as the empty string, so setters receive "" rather than null or a
    /// formatted number.
    /// </summary>
    private static string GetString(Item item)
    {
        if (item.ipa() == RecordType.Text)
        {
            return (string) item.ioz();
        }

        return String.Empty;
    }

    /// <summary>
    /// Accepts Double or Integer records whose payload really is a double or an int. Doubles are
    /// truncated toward zero, so 7.9 gives 7 and -7.9 gives -7. Everything else returns
    /// int.MinValue, which callers pass on unchanged.
    /// </summary>
    private static int GetInt(Item item)
    {
        if (item.ipa() == RecordType.Double || item.ipa() == RecordType.Integer)
        {
            if (item.ioz() is double)
            {
                return (int) (double) item.ioz();
            }
            else if (item.ioz() is int)
            {
                return (int) item.ioz();
            }
        }

        return int.MinValue;
    }

    /// <summary>
    /// Unlike ParseDouble, text payloads are not parsed: only a Double record with a double payload
    /// yields its value, and anything else gives double.MinValue.
    /// </summary>
    private static double GetDouble(Item item)
    {
        if (item.ipa() == RecordType.Double && item.ioz() is double)
        {
            return (double) item.ioz();
        }

        return double.MinValue;
    }

    /// <summary>
    /// Text goes through NumberParser.d and is then parsed with the invariant culture and
    /// NumberStyles.Float. That allows surrounding whitespace, a sign, a decimal point and an
    /// exponent, but no thousands separators, so "2.5e1" reaching TryParse gives 25. Unparseable
    /// text and other record types return double.MinValue.
    /// </summary>
    private static double ParseDouble(Item item)
    {
        if (item.ipa() == RecordType.Double && item.ioz() is double)
        {
            return (double) item.ioz();
        }
        else if (item.ipa() == RecordType.Text && item.ioz() is string)
        {
            double value;
            if (!double.TryParse(NumberParser.d((string) item.ioz()),
                System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out value))
            {
                value = double.MinValue;
            }
            return value;
        }

        return double.MinValue;
    }

    /// <summary>
    /// bool.Parse accepts True or False in any letter case, with surrounding whitespace. Anything
    /// else, and any non-text item, returns false, so false also stands for a missing or bad value.
    /// </summary>
    private static bool GetBool(Item item)
    {
        if (item.ipa() == RecordType.Text && item.ioz() is string)
        {
            try
            {
                return bool.Parse((string) item.ioz());
            }
            catch (FormatException)
            {
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the payload only for Table records; every other record type gives null.
    /// </summary>
    private static IndexTable GetIndexTable(Item item)
    {
        if (item.ipa() == RecordType.Table)
        {
            return (IndexTable) item.ioz();
        }

        return null;
    }

    /// <summary>
    /// Applies the items in list order, and each nested list recurses through ApplyItem back into
    /// this method.
    /// </summary>
    private void ApplyItems(Cache2 target, RecordList list)
    {
        foreach (Item item in list.d())
        {
            this.ApplyItem(target, item);
        }
    }
}
