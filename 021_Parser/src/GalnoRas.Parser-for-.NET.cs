/// <summary>
/// Registers font folders with several document libraries and turns list nesting, numbers, text
/// streams, mailbox messages and slide decks into the shapes the parser consumes. The font methods
/// push one folder list into each library's settings, and LoadAllFonts and RegisterFonts run
/// different subsets in different orders. TreeTextWriter and PresentationTextEnumerator track open
/// lists on a stack and close them as depth drops. PresentationTextEnumerator and the POP3 reader
/// build their output up front: one as a queue of start, value and end groups, the other as a list
/// of items. Tags, labels and messages come from ResourceStrings lookups by number.
/// </summary>
internal static class FontLoader
{
    /// <summary>
    /// Runs four setups in a fixed order, starting with the Note subsystem; Word and Cells are not
    /// touched here. A null list fails at the first step, because the foreach in
    /// LoadFontsFromFolders dereferences it.
    /// </summary>
    public static void LoadAllFonts(System.Collections.Generic.List<string> folders)
    {
        LoadFontsFromFolders(folders);
        ConfigureImagingFonts(folders);
        ConfigureSlidesFonts(folders);
        ConfigurePdfFonts(folders);
    }
    /// <summary>
    /// Each folder is added to the shared default Note subsystem; nothing is cleared first, so
    /// repeated calls keep adding folders.
    /// </summary>
    public static void LoadFontsFromFolders(System.Collections.Generic.List<string> folders)
    {
        foreach (string folder in folders)
        {
            Aspose.Note.Fonts.DocumentFontsSubsystem.Default.LoadFontsFromFolder(folder);
        }
    }
    /// <summary>
    /// Scans recursively under a folder built from the parent of the system directory and a
    /// resource name, for files matching a resource pattern. Each file is loaded into its own
    /// PrivateFontCollection, and its first family name is compared without regard to case. Returns
    /// the first matching path in enumeration order, or null when nothing matches.
    /// </summary>
    public static string FindFontFile(string familyName)
    {
        foreach (string file in System.IO.Directory.GetFiles(System.IO.Path.Combine(System.IO.Directory.GetParent(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System)).FullName, ResourceStrings.GetString(844102134)), ResourceStrings.GetString(844102138), System.IO.SearchOption.AllDirectories))
        {
            // The using block disposes the collection on every path out of an iteration, including
            // continue and return.
            using (System.Drawing.Text.PrivateFontCollection collection = new System.Drawing.Text.PrivateFontCollection())
            {
                try
                {
                    // Files that vanish or that GDI+ cannot read are skipped instead of ending the
                    // search.
                    collection.AddFontFile(file);
                }
                catch (System.IO.FileNotFoundException)
                {
                    continue;
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                    continue;
                }
                // Only the first family of a file is compared, and a file yielding no families
                // never matches.
                if (collection.Families.Length != 0 && collection.Families[0].Name.Equals(familyName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return file;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Unlike LoadAllFonts, a null or empty list returns at once and leaves every library as it
    /// was. When folders are given, five libraries are configured, starting with PDF.
    /// </summary>
    public static void RegisterFonts(System.Collections.Generic.List<string> folders)
    {
        if (folders == null || folders.Count <= 0)
        {
            return;
        }
        ConfigurePdfFonts(folders);
        ConfigureWordFonts(folders);
        ConfigureCellsFonts(folders);
        ConfigureSlidesFonts(folders);
        ConfigureImagingFonts(folders);
    }
    /// <summary>
    /// Clears the repository's sources, so earlier settings are replaced and not merged. System
    /// fonts always come first, and each folder follows in list order. A null or empty list leaves
    /// system fonts only.
    /// </summary>
    public static void ConfigurePdfFonts(System.Collections.Generic.List<string> folders)
    {
        DraneZo.Text.FontSourceCollection sources = DraneZo.Text.FontRepository.Sources;
        sources.Clear();
        sources.Add(new DraneZo.Text.SystemFontSource());
        if (folders != null)
        {
            if (folders.Count > 0)
            {
                foreach (string folder in folders)
                {
                    sources.Add(new DraneZo.Text.FolderFontSource(folder));
                }
            }
        }
        // Loading runs after the source list is complete, so the repository picks up exactly the
        // sources added above.
        DraneZo.Text.FontRepository.LoadFonts();
    }
    /// <summary>
    /// Builds a fresh source array with system fonts first and replaces the default settings'
    /// sources in one call. A null or empty list leaves system fonts only.
    /// </summary>
    public static void ConfigureWordFonts(System.Collections.Generic.List<string> folders)
    {
        ZenbeMex.Fonts.FontSettings settings = ZenbeMex.Fonts.FontSettings.DefaultInstance;
        System.Collections.Generic.List<ZenbeMex.Fonts.FontSourceBase> sources = new System.Collections.Generic.List<ZenbeMex.Fonts.FontSourceBase>()
        {
            new ZenbeMex.Fonts.SystemFontSource()
        };
        if (folders != null && folders.Count > 0)
        {
            foreach (string folder in folders)
            {
                // The true flag makes ZenbeMex scan subfolders of each folder.
                sources.Add(new ZenbeMex.Fonts.FolderFontSource(folder, true));
            }
        }
        settings.SetFontsSources(sources.ToArray());
    }
    /// <summary>
    /// Calls ToArray on the list, so the list must not be null; RegisterFonts checks this before
    /// getting here.
    /// </summary>
    public static void ConfigureCellsFonts(System.Collections.Generic.List<string> folders)
    {
        Aspose.Cells.FontConfigs.SetFontFolders(folders.ToArray(), true);
    }
    /// <summary>
    /// Like the Cells setup, this needs a non-null list, because ToArray is called on it.
    /// </summary>
    public static void ConfigureSlidesFonts(System.Collections.Generic.List<string> folders)
    {
        Aspose.Slides.FontsLoader.LoadExternalFonts(folders.ToArray());
    }
    /// <summary>
    /// Passes every folder at once with the flag set to true; needs a non-null list.
    /// </summary>
    public static void ConfigureImagingFonts(System.Collections.Generic.List<string> folders)
    {
        SelneNo.FontSettings.SetFontsFolders(folders.ToArray(), true);
    }
}
/// <summary>
/// Writes list markup so that consecutive items end up nested at the right depth. The stack holds
/// the tags of the lists currently open. ExtractCore adjusts that nesting before writing each item,
/// and GetName closes whatever is still open.
/// </summary>
internal sealed class TreeTextWriter : ExtractorBase
{
    /// <summary>
    /// The top of the stack is the innermost open list. Its count is the current nesting depth.
    /// </summary>
    private readonly System.Collections.Generic.Stack<string> openLists;
    public TreeTextWriter()
    {
        openLists = new System.Collections.Generic.Stack<string>();
    }
    /// <summary>
    /// Returns the closing markup for every list still open and empties the stack. Returns an empty
    /// string when no list is open.
    /// </summary>
    public override string GetName()
    {
        if (openLists.Count == 0)
        {
            return string.Empty;
        }
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        CloseLists(builder, 0);
        return builder.ToString();
    }
    /// <summary>
    /// Adjusts the list nesting to the item's key first, so the item text is written inside the
    /// correct list, then wraps the name in a fixed prefix and suffix.
    /// </summary>
    protected override string ExtractCore(NamedOptions options, ParserSettings2 settings)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        OpenList(builder, options.GetOptions());
        builder.Append(ResourceStrings.GetString(844073422));
        builder.Append(options.GetName());
        builder.Append(ResourceStrings.GetString(844073459));
        return builder.ToString();
    }
    /// <summary>
    /// The unordered kind gets one tag, and every other kind gets the second tag.
    /// </summary>
    private static string GetListTag(FormatKey key)
    {
        if (key.Kind() == ListKind.Unordered)
        {
            return ResourceStrings.GetString(844077466);
        }
        return ResourceStrings.GetString(844077459);
    }
    private void OpenList(System.Text.StringBuilder builder, FormatKey key)
    {
        string tag = GetListTag(key);
        // Closes every list deeper than the target level.
        if (openLists.Count > key.Width())
        {
            CloseLists(builder, key.Width() + 1);
        }
        // The depth is right but the kind differs, so the list at this level is closed so it can
        // be reopened with the new tag.
        if (openLists.Count - 1 == key.Width() && openLists.Peek() != tag)
        {
            CloseLists(builder, key.Width());
        }
        if (openLists.Count <= key.Width())
        {
            // When the key jumps several levels deeper, each missing level is filled with an
            // unordered list so that the depth stays equal to the stack count.
            while (openLists.Count < key.Width())
            {
                openLists.Push(ResourceStrings.GetString(844077466));
                builder.Append(ResourceStrings.GetString(844073447));
            }
            openLists.Push(tag);
            builder.AppendFormat(ResourceStrings.GetString(844072869), tag);
        }
    }
    /// <summary>
    /// Pops until only depth lists remain, writing a closing tag for each non-empty entry. A depth
    /// of 0 closes all of them.
    /// </summary>
    private void CloseLists(System.Text.StringBuilder builder, int depth)
    {
        while (openLists.Count > depth)
        {
            string tag = openLists.Pop();
            if (!string.IsNullOrEmpty(tag))
            {
                builder.AppendFormat(ResourceStrings.GetString(844072886), tag);
            }
        }
    }
}
/// <summary>
/// Holds a single uint and converts values of other numeric types and operand kinds into it.
/// </summary>
internal sealed class UnsignedIntValue : OperandBase
{
    private uint value;
    public uint GetValue4()
    {
        return value;
    }
    public void SetValue(uint newValue)
    {
        value = newValue;
    }
    public override object GetValue()
    {
        return GetValue4();
    }
    /// <summary>
    /// Values of the listed types are narrowed with casts, which truncate fractions: 2.7 becomes 2.
    /// Any other value goes through Convert.ToUInt32, which rounds (2.7m becomes 3) and throws on
    /// values out of range or not convertible.
    /// </summary>
    public override void SetValue(object newValue)
    {
        if (newValue is short)
        {
            // In the default unchecked context, negative values wrap around: (short)-1 becomes
            // 4294967295.
            SetValue((uint)(short)newValue);
            return;
        }
        if (newValue is int)
        {
            SetValue((uint)(int)newValue);
            return;
        }
        if (newValue is long)
        {
            SetValue((uint)(long)newValue);
            return;
        }
        if (newValue is ulong)
        {
            SetValue((uint)(ulong)newValue);
            return;
        }
        if (newValue is float)
        {
            SetValue((uint)(float)newValue);
            return;
        }
        if (newValue is double)
        {
            SetValue((uint)(double)newValue);
            return;
        }
        SetValue(System.Convert.ToUInt32(newValue));
    }
    /// <summary>
    /// Returns a new instance carrying the same value and attributes; this instance is left
    /// untouched.
    /// </summary>
    public override OperandBase Clone()
    {
        UnsignedIntValue clone = new UnsignedIntValue();
        clone.SetValue(value);
        clone.SetAttributes(GetAttributes());
        return clone;
    }
    /// <summary>
    /// Attributes are copied before the kind is examined, so an unknown kind throws
    /// ArgumentOutOfRangeException after the attributes have already changed. Each case casts other
    /// to the concrete class for that kind, and a mismatch throws InvalidCastException. Returns
    /// this, so calls can be chained.
    /// </summary>
    public override OperandBase Assign(OperandBase other)
    {
        SetAttributes(other.GetAttributes());
        switch (other.GetKind())
        {
            case OperandKind.Boolean:
                // A true flag becomes 1 and a false flag becomes 0, by way of Convert.ToByte.
                SetValue((uint)System.Convert.ToByte(((BoolValue)other).GetFlag()));
                break;
            case OperandKind.Byte:
                SetValue((uint)((ByteValue)other).ByteValue2());
                break;
            case OperandKind.Int16:
                SetValue((uint)((Int16Value)other).GetValue6());
                break;
            case OperandKind.Int32:
                SetValue((uint)((CountedItem)other).GetCount());
                break;
            case OperandKind.SByte:
                SetValue((uint)((SByteValue)other).GetSByte());
                break;
            case OperandKind.UInt16:
                SetValue((uint)((UInt16Value)other).Value2());
                break;
            case OperandKind.UInt32:
                SetValue(((UnsignedIntValue)other).GetValue4());
                break;
            case OperandKind.Int64:
                SetValue((uint)((Int64Value)other).Value());
                break;
            case OperandKind.UInt64:
                SetValue((uint)((UnsignedLongValue)other).GetValue5());
                break;
            case OperandKind.Enum:
                SetValue(System.Convert.ToUInt32(((EnumHolder)other).GetEnumValue()));
                break;
            case OperandKind.Object:
                SetValue(System.Convert.ToUInt32(((ValueCell)other).GetValue3()));
                break;
            case OperandKind.Pointer:
                // The pointer passes through int before uint, so its value is narrowed to 32 bits
                // first.
                SetValue((uint)(int)((IntPtrOperand)other).GetPointer());
                break;
            case OperandKind.UnsignedPointer:
                SetValue((uint)((Cell2)other).GetUnsignedPointer());
                break;
            case OperandKind.Single:
                SetValue((uint)((FloatValue)other).GetFloatValue());
                break;
            case OperandKind.Double:
                SetValue((uint)((FloatCell)other).GetNumber());
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
}
/// <summary>
/// Passes lines through from an inner reader until a line or character cap is hit. The line that
/// crosses the character cap is cut short. A single line from ResourcePaths.GetLogPath is then
/// emitted, and reading ends.
/// </summary>
internal sealed class LimitedLineReader : LineTextReader
{
    private readonly int maxLines;
    private readonly int maxChars;
    private System.IO.TextReader reader;
    /// <summary>
    /// Ensures the trailing line is emitted only once; the call after it reports the end.
    /// </summary>
    private bool limitReached;
    private int lineCount;
    private int charCount;
    protected LimitedLineReader(System.IO.TextReader reader, int maxLines, int maxChars)
    {
        this.reader = reader;
        this.maxLines = maxLines;
        this.maxChars = maxChars;
        lineCount = 0;
        charCount = 0;
        limitReached = false;
    }
    /// <summary>
    /// Returns the reader unchanged when it is null or when a license is present; otherwise it
    /// wraps the reader with caps from CapacityLimits. The single | evaluates both operands.
    /// </summary>
    public static System.IO.TextReader Wrap(System.IO.TextReader reader)
    {
        bool licensed = CapacityLimits.IsLicensed();
        if (!(reader == null | licensed))
        {
            return new LimitedLineReader(reader, CapacityLimits.GetTileSize(), CapacityLimits.GetBufferSize());
        }
        return reader;
    }
    /// <summary>
    /// Example: maxChars 10 and charCount 8, reading "abcdef". Since 8+6 &gt; 10, two characters
    /// remain, so "ab" is emitted and charCount becomes 10. On the next line nothing remains, so
    /// stop is set and the trailing line is emitted instead. The end of the inner input also sets
    /// stop, so the trailing line follows there as well. The trailing line also counts toward both
    /// totals.
    /// </summary>
    protected override bool LoadNext()
    {
        string line = reader.ReadLine();
        bool stop = line == null || !(lineCount < maxLines);
        if (!stop && charCount + line.Length > maxChars)
        {
            int remaining = maxChars - charCount;
            line = remaining <= 0 ? null : line.Substring(0, remaining);
            stop = line == null;
        }
        // A stop after the trailing line has been sent ends the sequence.
        if (stop && limitReached)
        {
            return false;
        }
        if (stop)
        {
            line = ResourcePaths.GetLogPath();
            limitReached = true;
        }
        Initialize(line);
        lineCount++;
        charCount += line.Length;
        return true;
    }
    protected override void Dispose(bool disposing)
    {
        // The inner reader is disposed once and the field cleared, so a second Dispose skips it.
        if (reader != null)
        {
            reader.Dispose();
            reader = null;
        }
        base.Dispose(disposing);
    }
}
/// <summary>
/// Lists a POP3 mailbox as container items and opens single messages on demand. LoadItems creates
/// the client and keeps it, because OpenItem uses the same connection. LoadItems must therefore run
/// first, and ReleaseResources disposes the client.
/// </summary>
internal sealed class EmailPopContainerReader : EmailConnectionContainer<GalnoRas.Parser.Options.EmailPopConnection>
{
    private Aspose.Email.Clients.Pop3.Pop3Client client;
    /// <summary>
    /// Parses the item name back into the message number written by LoadItems, using the same
    /// culture. The message is saved into memory through a pass-through wrapper, and the position
    /// is reset to 0 so the caller reads from the start. The caller owns the returned stream.
    /// </summary>
    public override System.IO.Stream OpenItem(GalnoRas.Parser.Data.ContainerItem item)
    {
        System.IO.Stream stream = new System.IO.MemoryStream();
        client.FetchMessage(int.Parse(item.Name, System.Globalization.CultureInfo.CurrentCulture)).Save(StreamHelpers.PassThroughStream(stream));
        stream.Position = 0L;
        return stream;
    }
    protected override void ReleaseResources(bool disposing)
    {
        if (disposing && client != null)
        {
            client.Dispose();
            client = null;
        }
    }
    /// <summary>
    /// Connects with the connection's host, user, password and port, letting the library choose the
    /// security mode. Builds one item per message, named by its sequence number, with recipients,
    /// sender, subject and date as metadata. Any library exception becomes a parser exception with
    /// a fixed message.
    /// </summary>
    protected override System.Collections.Generic.IList<GalnoRas.Parser.Data.ContainerItem> LoadItems()
    {
        try
        {
            client = new Aspose.Email.Clients.Pop3.Pop3Client();
            client.Host = GetConnection().Host;
            client.Username = GetConnection().UserName;
            client.Password = GetConnection().Password;
            client.Port = GetConnection().Port;
            client.SecurityOptions = Aspose.Email.Clients.SecurityOptions.Auto;
            System.Collections.Generic.List<GalnoRas.Parser.Data.ContainerItem> items = new System.Collections.Generic.List<GalnoRas.Parser.Data.ContainerItem>();
            // POP3 message numbers start at 1, so the loop runs from 1 up to the count inclusive.
            // The count is fetched again on every check of the condition.
            for (int index = 1; index <= client.GetMessageCount(); index++)
            {
                Aspose.Email.Clients.Pop3.Pop3MessageInfo info = client.GetMessageInfo(index);
                System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem> metadata = new System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem>();
                metadata.Add(new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.GetString(844076511), MailLoader.JoinAddresses(info.To)));
                metadata.Add(new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.GetString(844076322), MailLoader.NormalizeAddress(info.From)));
                metadata.Add(new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.GetString(844075550), info.Subject));
                metadata.Add(new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.GetString(844097817), info.Date.ToString(System.Globalization.CultureInfo.CurrentCulture)));
                string name = info.SequenceNumber.ToString(System.Globalization.CultureInfo.CurrentCulture);
                items.Add(new GalnoRas.Parser.Data.ContainerItem(this, name, info.Size, metadata));
            }
            return items;
        }
        catch (Aspose.Email.AsposeException)
        {
            throw new GalnoRas.Parser.Exceptions.GalnoRasParserException(ResourceStrings.GetString(844077892));
        }
    }
}
/// <summary>
/// Forwards calls to a dispatcher obtained from LicenseEngineProvider, passing the provider's
/// assembly stream and a fixed key string that selects the target.
/// </summary>
internal sealed class RemoteInvoker
{
    internal void InvokeDispatch(string name, string value)
    {
        // The arguments go in the order this, name, value.
        object[] args = new object[3];
        args[0] = this;
        args[1] = name;
        args[2] = value;
        Dispatcher2 dispatcher = LicenseEngineProvider.GetDispatcher();
        System.IO.Stream stream = LicenseEngineProvider.GetAssemblyStream();
        dispatcher.Invoke(stream, "N&EOM1GU[_", args);
    }
    internal static decimal ReadConfigDecimal()
    {
        // The result is unboxed directly to decimal, so any other result type throws
        // InvalidCastException.
        return (decimal)LicenseEngineProvider.GetDispatcher().InvokeFunction(LicenseEngineProvider.GetAssemblyStream(), "YW\"Er1GU[m", (object[])null);
    }
    internal static decimal ReadConfigRate()
    {
        return (decimal)LicenseEngineProvider.GetDispatcher().InvokeFunction(LicenseEngineProvider.GetAssemblyStream(), "LGq(I1GU[m", (object[])null);
    }
}
/// <summary>
/// Supplies the Markdown-oriented reader, handler and writer. Each call returns a new instance, and
/// nothing is cached.
/// </summary>
internal sealed class DefaultFactories : ReadOnlyHandler
{
    public override ExtractorBase CreateReader()
    {
        return new TreeDumpWriter();
    }
    public override ChildBase CreateHandler()
    {
        return new MarkdownTableFormatter();
    }
    public override TextFormatterBase CreateWriter()
    {
        return new MarkdownTextRenderer();
    }
}
internal static class ArrayComparer
{
    /// <summary>
    /// Two nulls, or the same array, match by reference at the first check. A single null never
    /// matches. Otherwise lengths and then elements are compared in order: {1,2} against {1,3}
    /// fails at index 1.
    /// </summary>
    public static bool ArraysEqual(int[] first, int[] second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int index = 0; index < first.Length; index++)
        {
            if (first[index] != second[index])
            {
                return false;
            }
        }
        return true;
    }
}
/// <summary>
/// Turns a presentation into a stream of start, value and end groups. ReadNext drains a queue and,
/// when the queue is empty, processes the next slide into it. The document group opens on the first
/// slide and closes on the last. Sections, slides, shapes, tables, lists, paragraphs, links and
/// text runs nest inside it in that order.
/// </summary>
internal sealed class PresentationTextEnumerator : ArchiveEntryBase, System.IDisposable
{
    /// <summary>
    /// Covers slide indexes 0 through Count-1 inclusive.
    /// </summary>
    private readonly IntRangeEnumerator slideRange;
    private readonly System.Collections.Generic.Queue<MetadataGroup> pending;
    /// <summary>
    /// Sections are dequeued as slides reach their starting slide. The field is null when the
    /// presentation has no sections.
    /// </summary>
    private System.Collections.Generic.Queue<Aspose.Slides.ISection> sections;
    private Aspose.Slides.Presentation presentation;
    public PresentationTextEnumerator(Aspose.Slides.Presentation presentation)
    {
        if (presentation == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.GetString(844071552));
        }
        this.presentation = presentation;
        slideRange = new IntRangeEnumerator(0, presentation.Slides.Count - 1);
        pending = new System.Collections.Generic.Queue<MetadataGroup>();
        LoadSections();
    }
    public int GetLevel()
    {
        return 1;
    }
    /// <summary>
    /// ReleasePresentation only clears the field; the presentation itself is not disposed here.
    /// </summary>
    public void Dispose()
    {
        ReleasePresentation(true);
        System.GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Processing a slide always queues at least the slide's start and end groups, so the recursive
    /// call returns from the queue after a single step. Returns null once the slides and the queue
    /// are both exhausted.
    /// </summary>
    public MetadataGroup ReadNext()
    {
        if (pending.Count > 0)
        {
            return pending.Dequeue();
        }
        if (!slideRange.MoveNext())
        {
            return null;
        }
        ProcessCurrentSlide();
        return ReadNext();
    }
    /// <summary>
    /// Reloading the sections restarts section matching together with the slide range.
    /// </summary>
    public void Reset()
    {
        pending.Clear();
        slideRange.Reset();
        LoadSections();
    }
    /// <summary>
    /// Numbered bullets get one list tag, and symbol and picture bullets get the other. Every other
    /// bullet type yields null, meaning the paragraph is not a list item.
    /// </summary>
    private static string GetListTag(Aspose.Slides.IBulletFormat bullet)
    {
        switch (bullet.Type)
        {
            default:
                break;
            case Aspose.Slides.BulletType.Numbered:
                return ResourceStrings.GetString(844077459);
            case Aspose.Slides.BulletType.Symbol:
            case Aspose.Slides.BulletType.Picture:
                return ResourceStrings.GetString(844077466);
        }
        return null;
    }
    private static bool HasBullet(Aspose.Slides.IBulletFormat bullet)
    {
        return !string.IsNullOrEmpty(GetListTag(bullet));
    }
    /// <summary>
    /// Example: depths [0 bulleted, empty, 1 bulleted] at index 0. The empty paragraph is skipped
    /// and 0 &lt; 1 with a bullet, so the result is true. Returns false when no non-empty paragraph
    /// follows.
    /// </summary>
    private static bool NextIsDeeper(Aspose.Slides.IParagraphCollection paragraphs, int index)
    {
        // Empty paragraphs are skipped, as ProcessTextFrame skips them.
        int next = index + 1;
        while (paragraphs.Count > next && string.IsNullOrEmpty(paragraphs[next].Text))
        {
            next++;
        }
        if (paragraphs.Count > next)
        {
            return paragraphs[index].ParagraphFormat.Depth < paragraphs[next].ParagraphFormat.Depth && HasBullet(paragraphs[next].ParagraphFormat.Bullet);
        }
        return false;
    }
    private void ReleasePresentation(bool disposing)
    {
        if (disposing && presentation != null)
        {
            presentation = null;
        }
    }
    private void LoadSections()
    {
        // An empty section collection is treated like a missing one, so the field stays null.
        sections = presentation.Sections == null || presentation.Sections.Count == 0 ? null : new System.Collections.Generic.Queue<Aspose.Slides.ISection>();
        if (sections != null)
        {
            foreach (Aspose.Slides.ISection section in presentation.Sections)
            {
                sections.Enqueue(section);
            }
        }
    }
    /// <summary>
    /// The order is: the document start on the first slide, then any section change, then the slide
    /// group around its shapes, then the closing groups when this is the last slide.
    /// </summary>
    private void ProcessCurrentSlide()
    {
        System.Nullable<int> current = slideRange.Current;
        if (!current.HasValue)
        {
            throw new System.InvalidOperationException();
        }
        current = slideRange.Current;
        bool isFirst = current.Value == slideRange.GetStart();
        if (isFirst)
        {
            pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844076642)));
        }
        Aspose.Slides.ISlideCollection slides = presentation.Slides;
        current = slideRange.Current;
        Aspose.Slides.ISlide slide = slides[current.Value];
        HandleSectionStart(isFirst, slide);
        pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844075171)));
        ProcessShapes(slide.Shapes);
        pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844075171)));
        CloseLastSlide();
    }
    /// <summary>
    /// When the next queued section starts at this slide's number, the previous section group is
    /// closed (except on the first slide) and a new one opens carrying the section name. Sections
    /// and slides use the same group tag. Sections are matched only in queue order.
    /// </summary>
    private void HandleSectionStart(bool isFirst, Aspose.Slides.ISlide slide)
    {
        if (sections != null && sections.Count > 0 && sections.Peek().StartedFromSlide.SlideNumber == slide.SlideNumber)
        {
            if (!isFirst)
            {
                pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844075171)));
            }
            System.Collections.Generic.IList<GalnoRas.Parser.Data.MetadataItem> metadata = null;
            metadata = MetadataHelpers.AddMetadata(metadata, ResourceStrings.GetString(844101889), sections.Dequeue().Name);
            pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844075171), (string)null, metadata));
        }
    }
    private void CloseLastSlide()
    {
        // On the last slide, the open section is closed when the deck has sections, then the
        // document group.
        if (slideRange.Current.Value == slideRange.GetEnd())
        {
            if (sections != null)
            {
                pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844075171)));
            }
            pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844076642)));
        }
    }
    /// <summary>
    /// A shape is kept only if it is a table, a group, or an auto shape with text. Groups, and auto
    /// shapes of a defined type, are wrapped in a shape group that also receives the click link.
    /// Tables, and auto shapes of undefined type, get no wrapper. Groups recurse into their
    /// children.
    /// </summary>
    private void ProcessShapes(Aspose.Slides.IShapeCollection shapes)
    {
        foreach (Aspose.Slides.IShape shape in shapes)
        {
            Aspose.Slides.IAutoShape autoShape = shape as Aspose.Slides.IAutoShape;
            Aspose.Slides.ITable table = shape as Aspose.Slides.ITable;
            Aspose.Slides.IGroupShape group = shape as Aspose.Slides.IGroupShape;
            bool noGroup = group == null;
            bool noTable = table == null;
            bool noText = autoShape == null || string.IsNullOrEmpty(autoShape.TextFrame.Text);
            if (!(noText & noTable & noGroup))
            {
                bool wrapped = group != null || autoShape != null && autoShape.ShapeType != Aspose.Slides.ShapeType.NotDefined;
                if (wrapped)
                {
                    pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844071605)));
                    ProcessShapeHyperlink(shape);
                }
                ProcessAutoShape(autoShape);
                ProcessTable(table);
                ProcessGroupShape(group);
                CloseShape(wrapped);
            }
        }
    }
    /// <summary>
    /// Only the external hyperlink action type produces a link value; other click actions are
    /// ignored.
    /// </summary>
    private void ProcessShapeHyperlink(Aspose.Slides.IShape shape)
    {
        Aspose.Slides.IHyperlink hyperlink = shape.HyperlinkClick;
        if (hyperlink != null)
        {
            if (hyperlink.ActionType == Aspose.Slides.HyperlinkActionType.Hyperlink)
            {
                pending.Enqueue(new MetadataGroup(ElementKind.Value, ResourceStrings.GetString(844077124), new GalnoRas.Parser.Data.MetadataItem[]
                {
                    new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.GetString(844077172), shape.HyperlinkClick.ExternalUrl)
                }));
            }
        }
    }
    private void ProcessAutoShape(Aspose.Slides.IAutoShape autoShape)
    {
        if (autoShape != null)
        {
            ProcessTextFrame(autoShape.TextFrame);
        }
    }
    private void CloseShape(bool wrapped)
    {
        if (wrapped)
        {
            pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844071605)));
        }
    }
    private void ProcessGroupShape(Aspose.Slides.IGroupShape group)
    {
        if (group != null)
        {
            ProcessShapes(group.Shapes);
        }
    }
    /// <summary>
    /// Emits table, row and cell groups. Each cell carries its first row, first column, row span
    /// and column span as metadata, followed by its text.
    /// </summary>
    private void ProcessTable(Aspose.Slides.ITable table)
    {
        if (table == null)
        {
            return;
        }
        pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844076943)));
        foreach (Aspose.Slides.IRow row in table.Rows)
        {
            pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844075248)));
            foreach (Aspose.Slides.ICell cell in (System.Collections.Generic.IEnumerable<Aspose.Slides.ICell>)row)
            {
                System.Collections.Generic.IList<GalnoRas.Parser.Data.MetadataItem> metadata = null;
                metadata = MetadataHelpers.AddMetadata(metadata, ResourceStrings.GetString(844098438), cell.FirstRowIndex);
                metadata = MetadataHelpers.AddMetadata(metadata, ResourceStrings.GetString(844098487), cell.FirstColumnIndex);
                metadata = MetadataHelpers.AddMetadata(metadata, ResourceStrings.GetString(844098465), cell.RowSpan);
                metadata = MetadataHelpers.AddMetadata(metadata, ResourceStrings.GetString(844098135), cell.ColSpan);
                pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844075259), (string)null, metadata));
                ProcessTextFrame(cell.TextFrame);
                pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844075259)));
            }
            pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844075248)));
        }
        pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844076943)));
    }
    /// <summary>
    /// A frame with no text emits nothing. The list stack is local to the frame, empty paragraphs
    /// are skipped, and every list still open at the end is closed with depth -1.
    /// </summary>
    private void ProcessTextFrame(Aspose.Slides.ITextFrame frame)
    {
        if (string.IsNullOrEmpty(frame.Text))
        {
            return;
        }
        System.Collections.Generic.Stack<string> lists = new System.Collections.Generic.Stack<string>();
        for (int index = 0; index < frame.Paragraphs.Count; index++)
        {
            if (!string.IsNullOrEmpty(frame.Paragraphs[index].Text))
            {
                ProcessParagraph(frame, lists, index);
            }
        }
        CloseLists(lists, -1);
    }
    /// <summary>
    /// Example: bulleted depths 0, 1, 0. The first item opens a list and stays open because the
    /// next item is deeper. The second item opens a nested list and closes normally. At the third
    /// item, CloseLists(0) ends the nested list and the first item; the third then reuses the outer
    /// list. Non-bulleted paragraphs close every open list and use the plain paragraph tag.
    /// </summary>
    private void ProcessParagraph(Aspose.Slides.ITextFrame frame, System.Collections.Generic.Stack<string> lists, int index)
    {
        Aspose.Slides.IParagraph paragraph = frame.Paragraphs[index];
        string listTag = GetListTag(paragraph.ParagraphFormat.Bullet);
        string itemTag = string.IsNullOrEmpty(listTag) ? ResourceStrings.GetString(844075222) : ResourceStrings.GetString(844077453);
        bool isListItem = HasBullet(paragraph.ParagraphFormat.Bullet);
        if (lists.Count > 0)
        {
            if (!isListItem || paragraph.ParagraphFormat.Depth <= lists.Count)
            {
                CloseLists(lists, isListItem ? paragraph.ParagraphFormat.Depth : -1);
            }
        }
        if (isListItem)
        {
            // A new list opens only when the depth reaches or exceeds the number of open lists; a
            // shallower item joins the existing list.
            if (lists.Count == 0 || paragraph.ParagraphFormat.Depth >= lists.Count)
            {
                lists.Push(listTag);
                pending.Enqueue(new MetadataGroup(ElementKind.Start, listTag));
            }
        }
        pending.Enqueue(new MetadataGroup(ElementKind.Start, itemTag));
        ProcessPortions(paragraph);
        // A list item whose next non-empty paragraph is a deeper list item stays open. The nested
        // list's closing in CloseLists then emits the item's end.
        if (!isListItem || !NextIsDeeper(frame.Paragraphs, index))
        {
            pending.Enqueue(new MetadataGroup(ElementKind.End, itemTag));
        }
    }
    /// <summary>
    /// Link state carries across the runs of one paragraph and is closed at its end, so link groups
    /// never span paragraphs.
    /// </summary>
    private void ProcessPortions(Aspose.Slides.IParagraph paragraph)
    {
        string hyperlink = null;
        foreach (Aspose.Slides.IPortion portion in paragraph.Portions)
        {
            hyperlink = ProcessPortionHyperlink(portion, hyperlink);
            ProcessPortion(portion);
        }
        if (hyperlink != null)
        {
            pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844077124)));
        }
    }
    /// <summary>
    /// Bold and italic are true only when set explicitly to True; undefined values count as false.
    /// The text is split at vertical tabs. Each non-empty piece becomes a value with that
    /// formatting, and a separate value is emitted between pieces. Example: "ab\vcd" gives "ab",
    /// the separator, then "cd". A leading "\v" still emits the separator.
    /// </summary>
    private void ProcessPortion(Aspose.Slides.IPortion portion)
    {
        int index;
        System.Collections.Generic.IList<GalnoRas.Parser.Data.MetadataItem> metadata;
        string[] parts;
        bool bold = portion.PortionFormat.FontBold == Aspose.Slides.NullableBool.True;
        bool italic = portion.PortionFormat.FontItalic == Aspose.Slides.NullableBool.True;
        metadata = null;
        metadata = MetadataHelpers.AddMetadata(metadata, ResourceStrings.GetString(844098500), italic);
        metadata = MetadataHelpers.AddMetadata(metadata, ResourceStrings.GetString(844098513), bold);
        parts = portion.Text.Split(new char[] {'\u000B'});
        for (index = 0; index < parts.Length; index++)
        {
            if (!string.IsNullOrEmpty(parts[index]))
            {
                pending.Enqueue(new MetadataGroup(ElementKind.Value, ResourceStrings.GetString(844076558), parts[index], metadata));
            }
            if (index + 1 < parts.Length)
            {
                pending.Enqueue(new MetadataGroup(ElementKind.Value, ResourceStrings.GetString(844076551)));
            }
        }
    }
    /// <summary>
    /// Pops lists until depth+1 remain. After each pop, if an outer list is still open, the outer
    /// list item left open by NextIsDeeper is closed as well. A depth of -1 closes everything, and
    /// the outermost list gets no extra item end.
    /// </summary>
    private void CloseLists(System.Collections.Generic.Stack<string> lists, int depth)
    {
        while (lists.Count > depth + 1)
        {
            pending.Enqueue(new MetadataGroup(ElementKind.End, lists.Pop()));
            if (lists.Count > 0)
            {
                pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844077453)));
            }
        }
    }
    /// <summary>
    /// Consecutive portions with the same URL share one open link group. The group is closed when a
    /// portion has no external link or a different URL. The URL returned here carries over to
    /// the next portion.
    /// </summary>
    private string ProcessPortionHyperlink(Aspose.Slides.IPortion portion, string openUrl)
    {
        Aspose.Slides.IHyperlink hyperlink = portion.PortionFormat.HyperlinkClick;
        string url = openUrl;
        if (hyperlink == null || hyperlink.ActionType != Aspose.Slides.HyperlinkActionType.Hyperlink)
        {
            if (url != null)
            {
                pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844077124)));
                url = null;
            }
        }
        if (hyperlink != null && hyperlink.ActionType == Aspose.Slides.HyperlinkActionType.Hyperlink)
        {
            if (url != null && url != hyperlink.ExternalUrl)
            {
                pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844077124)));
                url = null;
            }
            if (url == null)
            {
                pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844077124), new GalnoRas.Parser.Data.MetadataItem[]
                {
                    new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.GetString(844077172), hyperlink.ExternalUrl)
                }));
            }
            // Kept so that the next run can compare its URL against it and either stay in this
            // link group or close it.
            url = portion.PortionFormat.HyperlinkClick.ExternalUrl;
        }
        return url;
    }
}
/// <summary>
/// Builds an int array from the bytes of a wrapped EncodingBuffer and compares those bytes with the
/// buffer's alternate target. Mismatches and completion are signalled through RuntimeFlags.
/// </summary>
internal sealed class StreamChecksum
{
    private EncodingBuffer buffer;
    internal StreamChecksum(EncodingBuffer buffer)
    {
        this.buffer = buffer;
    }
    /// <summary>
    /// The array length equals the buffer length. Slot 0 is first seeded with first+second, which
    /// wraps on uint overflow. When the buffer can be read, the first half plus one bytes are
    /// copied, so slot 0 is overwritten. Example: for length 4, bytes 0 to 2 are copied and slot 3
    /// stays 0.
    /// </summary>
    internal int[] BuildChecksum(uint first, uint second)
    {
        int[] result = new int[(int)buffer.GetBuffer().Length];
        result[0] = (int)(first + second);
        if (buffer.GetBuffer().Length > 0L)
        {
            if (buffer.GetBuffer().CanRead)
            {
                int count = (int)buffer.GetBuffer().Length / 2 + 1;
                byte[] bytes = buffer.GetBuffer().ToArray();
                for (int index = 0; index < count; index++)
                {
                    // Each byte that differs from the alternate target's byte at the same index
                    // passes 150 to SetThreadValue; copying continues either way.
                    if (bytes[index] != (byte)buffer.GetAlternateTarget().GetBytes()[index])
                    {
                        RuntimeFlags.SetThreadValue(150);
                    }
                    result[index] = bytes[index];
                }
                // Reached only after a readable buffer has been scanned. When the buffer is empty
                // or unreadable, the enabled flag is not touched.
                RuntimeFlags.SetEnabled(false);
            }
        }
        return result;
    }
    internal EncodingBuffer GetStream()
    {
        return buffer;
    }
    /// <summary>
    /// Replaces the buffer that later BuildChecksum calls read from.
    /// </summary>
    internal void SetStream(EncodingBuffer newBuffer)
    {
        buffer = newBuffer;
    }
}
