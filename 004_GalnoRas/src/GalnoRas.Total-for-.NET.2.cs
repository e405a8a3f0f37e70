// PopMailbox
internal sealed class PopMailbox : ContainerParserBase<GalnoRas.Parser.Options.EmailPopConnection> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Aspose.Email.Clients.Pop3.Pop3Client client;

    /// <summary>
    /// The item name holds the POP3 sequence number that LoadContainerItems stored, so it is parsed
    /// back to an int with the same culture it was formatted with. The message is saved through a
    /// pass-through copy into a memory buffer, and the buffer is rewound to 0 so the caller reads
    /// from the beginning.
    /// </summary>
    public override System.IO.Stream OpenItemStream(GalnoRas.Parser.Data.ContainerItem item) {
        System.IO.Stream output = new System.IO.MemoryStream();
        client.FetchMessage(int.Parse(item.Name, System.Globalization.CultureInfo.CurrentCulture)).Save(PassThroughStreams.ReturnStreamCopy(output));
        output.Position = 0;
        return output;
    }

    /// <summary>
    /// The client is disposed only on the dispose path; during finalization other managed objects
    /// must not be touched. Setting the field to null makes a second dispose call do nothing.
    /// </summary>
    protected override void ReleaseResources(bool true_to_dispose__false_to_finalize) {
        if (true_to_dispose__false_to_finalize && client != null) {
            client.Dispose();
            client = null;
        }
    }

    /// <summary>
    /// Connects with the stored connection settings and builds one container item per message. Each
    /// item carries recipient, sender, subject and date metadata and the message size, and no
    /// message body is downloaded here. Any AsposeException raised while connecting or listing is
    /// rethrown as a parser exception with a fixed message.
    /// </summary>
    protected override System.Collections.Generic.IList<GalnoRas.Parser.Data.ContainerItem> LoadContainerItems() {
        try {
            this.client = new Aspose.Email.Clients.Pop3.Pop3Client();
            client.Host = this.GetConnection().Host;
            client.Username = this.GetConnection().UserName;
            client.Password = this.GetConnection().Password;
            client.Port = this.GetConnection().Port;
            client.SecurityOptions = Aspose.Email.Clients.SecurityOptions.Auto;
            var items = new System.Collections.Generic.List<GalnoRas.Parser.Data.ContainerItem>();
            // POP3 sequence numbers start at 1, so the loop runs from 1 to the count reported by
            // the server, inclusive.
            for (int i = 1; i <= client.GetMessageCount(); i++) {
                Aspose.Email.Clients.Pop3.Pop3MessageInfo info = client.GetMessageInfo(i);
                var m = new System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem>();
                m.Add(new GalnoRas.Parser.Data.MetadataItem("email-to", MailFileLoader.JoinAddresses(info.To)));
                m.Add(new GalnoRas.Parser.Data.MetadataItem("email-sender", MailFileLoader.NormalizeAddress(info.From)));
                m.Add(new GalnoRas.Parser.Data.MetadataItem("subject", info.Subject));
                m.Add(new GalnoRas.Parser.Data.MetadataItem("date", info.Date.ToString(System.Globalization.CultureInfo.CurrentCulture)));
                // The sequence number becomes the item name, and OpenItemStream later parses that
                // name to fetch this message.
                items.Add(new GalnoRas.Parser.Data.ContainerItem(this, info.SequenceNumber.ToString(System.Globalization.CultureInfo.CurrentCulture), info.Size, m));
            }

            return items;
        } catch (Aspose.Email.AsposeException) {
            throw new GalnoRas.Parser.Exceptions.GalnoRasParserException("Can't connect to the server");
        }
    }
}
// GeneralNames
internal sealed class GeneralNames : AsnEncodable {
    /// <summary>
    /// Never exposed directly. GetNames returns a copy, so callers cannot change the stored
    /// entries.
    /// </summary>
    private readonly GeneralName[] names;

    public GeneralNames(GeneralName name) {
        GeneralName[] single = { name };
        names = single;
    }

    /// <summary>
    /// Converts each element of the sequence with GeneralName.GetInstance and keeps the original
    /// order.
    /// </summary>
    private GeneralNames(EncodableSequence sequence) {
        names = new GeneralName[sequence.GetCount()];
        for (int i = 0; i != sequence.GetCount(); i++) {
            names[i] = GeneralName.GetInstance(sequence[i]);
        }
    }

    /// <summary>
    /// A null input returns null, and an existing instance is returned as is. A sequence is wrapped
    /// in a new instance, and any other type throws ArgumentException naming that type.
    /// </summary>
    public static GeneralNames GetInstance(object obj) {
        if (obj == null || obj is GeneralNames)
            return (GeneralNames)obj;

        if (obj is EncodableSequence)
            return new GeneralNames((EncodableSequence)obj);

        throw new System.ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    /// <summary>
    /// Reads the sequence out of the tagged object, honouring the explicit flag, and then goes
    /// through the object factory above.
    /// </summary>
    public static GeneralNames GetInstance(Asn1TaggedObject obj, bool explicitly) {
        return GeneralNames.GetInstance(EncodableSequence.FromParser(obj, explicitly));
    }

    public GeneralName[] GetNames() {
        return (GeneralName[])names.Clone();
    }

    public override PdfObject GetContent() {
        return new DerSequence(names);
    }

    /// <summary>
    /// Produces a header line followed by one line per name, each indented by four spaces and ended
    /// by the environment newline.
    /// </summary>
    public override string ToString() {
        System.Text.StringBuilder buf = new System.Text.StringBuilder();
        string sep = EnvironmentHelpers.NewLine;
        buf.Append("GeneralNames:");
        buf.Append(sep);
        foreach (GeneralName x in names) {
            buf.Append("    ");
            buf.Append(x);
            buf.Append(sep);
        }
        return buf.ToString();
    }
}
// DocumentProtection
internal sealed class DocumentProtection {
    /// <summary>
    /// Every public operation on this class delegates to this context, including Execute, the
    /// option flags and the arguments.
    /// </summary>
    private readonly MergeContext2 context;
    private readonly TypeCollection2 handler;

    /// <summary>
    /// The handler is built around the same context instance, so GetHandler exposes an object tied
    /// to this instance's state.
    /// </summary>
    public DocumentProtection() {
        this.context = new MergeContext2();
        this.handler = new TypeCollection2(context);
    }

    private static readonly long[] flagMasks = { BitPacker.PackInts(1, 1), BitPacker.PackInts(2, 2), BitPacker.PackInts(4, 4) };

    public bool Encrypt(ZenbeMex.Document document, object value) {
        return this.Encrypt(document, value, null);
    }

    /// <summary>
    /// Wraps the single value and name into one-element arrays and goes through EncryptAll; the
    /// shorter overload passes a null name.
    /// </summary>
    public bool Encrypt(ZenbeMex.Document document, object value, string name) {
        return this.EncryptAll(document, new object[] { value }, new string[] { name });
    }

    /// <summary>
    /// Each call creates a fresh tree editor and shares it between the adapter and the document
    /// editor, so both work on the same edit state for that call.
    /// </summary>
    public bool EncryptAll(ZenbeMex.Document document, object[] values, string[] names) {
        ArgumentGuard.NotNull(document, "document");
        DocumentTreeEditor editor = new DocumentTreeEditor();
        return this.context.Execute(names, values, new DocumentAdapter(document, editor), new DocumentEditor(document, editor));
    }

    internal bool Process(ZenbeMex.Document document, object value, bool flag) {
        ArgumentGuard.NotNull(document, "document");
        DocumentTreeEditor editor = new DocumentTreeEditor();
        return this.context.Execute(value, flag, new DocumentAdapter(document, editor), new DocumentEditor(document, editor));
    }

    public sealed override int GetHashCode() {
        return base.GetHashCode();
    }

    public sealed override bool Equals(object obj) {
        if (obj is object[])
            this.context.SetArguments((object[])obj);
        return base.Equals(obj);
    }

    /// <summary>
    /// The stored option is converted through the flagMasks table; SetFlags applies the matching
    /// conversion in the other direction.
    /// </summary>
    public ProtectionType2 GetFlags() {
        return (ProtectionType2)BitPacker.ReadLowBits((int)this.context.GetOption(), flagMasks);
    }

    public void SetFlags(ProtectionType2 flags) {
        this.context.SetOption((OptionValue)BitPacker.ReadHighBits((int)flags, flagMasks));
    }

    public TypeCollection2 GetHandler() {
        return this.handler;
    }

    /// <summary>
    /// Static and shared by all instances, because it only forwards to the static state on
    /// MergeContext2.
    /// </summary>
    public static bool GetGlobalState() {
        return MergeContext2.GetGlobalState();
    }

    public static void SetGlobalState(bool value) {
        MergeContext2.SetGlobalState(value);
    }
}
// StringCursor
internal sealed class StringCursor : IContentProvider3 {
    private readonly string source;
    private readonly int start;
    private int position;

    /// <summary>
    /// The start must index a real character, so a cursor never begins at the end. For example,
    /// "abc" accepts positions 0 to 2 and rejects 3.
    /// </summary>
    internal StringCursor(string source, int initialPosition) {
        if (string.IsNullOrEmpty(source))
            throw new System.ArgumentException("Source string cannot be NULL or empty", "source");

        if (initialPosition < 0)
            throw new System.ArgumentOutOfRangeException("initialPosition", initialPosition, "Initial position is 0-based and cannot be negative");

        if (initialPosition >= source.Length)
            throw new System.ArgumentOutOfRangeException("initialPosition", initialPosition, "Initial position cannot exceed the length of the input source string");

        this.source = source;
        this.position = (this.start = initialPosition);
    }

    /// <summary>
    /// Exposes the source from the start offset onward, not from the current position.
    /// </summary>
    public SubString Source {
        get { return SubString.CreateFrom(source, this.start); }
    }

    internal int GetStartPosition() {
        return start;
    }

    internal string GetSource() {
        return source;
    }

    public bool AtStart() {
        return position == start;
    }

    public bool AtEnd() {
        return position == source.Length;
    }

    public int PreviousIndex() {
        if (AtStart())
            return -1;

        return position - 1;
    }

    public int NextIndex() {
        if (AtEnd())
            return -1;

        return position;
    }

    /// <summary>
    /// Counts characters consumed since start, not characters left. With start 2 and position 5 it
    /// returns 3; at the end it returns Length - start.
    /// </summary>
    public int RemainingLength() {
        if (AtStart())
            return 0;

        if (AtEnd())
            return source.Length - start;

        return position - start;
    }

    internal char ReadChar() {
        if (AtEnd())
            return '\uFFFF';

        char result = source[position];
        position = position + 1;
        return result;
    }

    /// <summary>
    /// Moves forward by count, clamped to the string length. It returns true only if characters
    /// remain afterwards, and false when the cursor was already at, or has reached, the end.
    /// </summary>
    internal bool Skip(int count) {
        if (count < 0)
            throw new System.ArgumentOutOfRangeException("count");

        if (AtEnd())
            return false;

        position = System.Math.Min(position + count, source.Length);
        return !AtEnd();
    }

    internal char PeekChar() {
        if (AtEnd())
            return '\uFFFF';

        return source[position];
    }

    /// <summary>
    /// Offsets are relative to the last consumed character, so offset 0 is PeekPrevious and offset
    /// 1 equals PeekChar. With start 0 and position 3, offset -1 reads index 1, while offset -3
    /// returns '\0' because 3 + (-3) &lt; 1.
    /// </summary>
    internal char PeekAt(int offset) {
        if (offset == 0)
            return this.PeekPrevious();

        if (offset < 0) {
            if (AtStart() || RemainingLength() + offset < 1) {
                return '\0';
            }
            return source[PreviousIndex() + offset];
        }
        // Before anything is consumed, the base is start - 1, so offset 1 still reads the
        // character at start.
        int num = ((!AtStart()) ? PreviousIndex() : (start - 1));
        if (AtEnd() || num + offset >= source.Length) {
            return '\uFFFF';
        }
        return source[num + offset];
    }

    internal char PeekPrevious() {
        if (AtStart())
            return '\0';

        return source[position - 1];
    }

    /// <summary>
    /// Moves back by up to stepsNumber, stopping at start, and returns the distance actually moved.
    /// For example, with start 4 and position 10, Rewind(8) leaves position 4 and returns 6.
    /// </summary>
    internal int Rewind(int stepsNumber) {
        if (stepsNumber < 0)
            throw new System.ArgumentOutOfRangeException("stepsNumber");

        if (stepsNumber == 0 || AtStart()) {
            return 0;
        } else {
            int num = position;
            int num2 = position = num - stepsNumber;
            if (num2 < start) {
                num2 = position = start;
            }
            return num - num2;
        }
    }

    public string ReadToEnd() {
        if (AtEnd())
            return string.Empty;

        string result = source.Substring(position);
        position = source.Length;
        return result;
    }

    /// <summary>
    /// Searches ordinally from the current position. When the token is found, the cursor stops on
    /// it or just past it, depending on skipToken. When it is not found, the cursor moves to the
    /// end and false is returned.
    /// </summary>
    public bool ReadUntilToken(string token, bool skipToken) {
        if (string.IsNullOrEmpty(token))
            throw new System.ArgumentException("Specified token cannot be NULL or empty", "token");

        if (AtEnd())
            return false;

        var value = source.IndexOf(token, position, System.StringComparison.Ordinal);
        if (value == -1) {
            position = source.Length;
            return false;
        }
        if (skipToken) {
            position = value + token.Length;
        } else {
            position = value;
        }
        return true;
    }
}
// ListStylePosition
internal struct ListStylePosition : IVersionedItem, System.IEquatable<ListStylePosition>, System.IEquatable<IVersionedItem>, ITextSerializer {
    public const string Name = "list-style-position";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;

    private ListStylePosition(byte value) {
        this.value = value;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ListStylePosition Outside = new ListStylePosition(0);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ListStylePosition Inside = new ListStylePosition(1);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ListStylePosition Inherit = new ListStylePosition(2);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ListStylePosition Initial = new ListStylePosition(3);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ListStylePosition Unset = new ListStylePosition(4);

    public string Version {
        get { return ListStylePosition.Name; }
    }

    public bool IsDeprecated {
        get { return true; }
    }

    public ValueKind Origin {
        get { return ValueKind.Unprefixed; }
    }

    /// <summary>
    /// True only for Outside.
    /// </summary>
    public bool HashKey {
        get { return this.value == 0; }
    }

    /// <summary>
    /// True for Inherit, Initial and Unset, and false for Outside and Inside.
    /// </summary>
    public bool IsStable {
        get { return this.value >= 2 && this.value <= 4; }
    }

    /// <summary>
    /// Maps the stored byte to its CSS keyword; this keyword is what Serialize writes after the
    /// property name.
    /// </summary>
    public string Revision {
        get {
            switch (this.value) {
                case 0: return "outside";
                case 1: return "inside";
                case 2: return "inherit";
                case 3: return "initial";
                case 4: return "unset";
                default: throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.value));
            }
        }
    }

    public string Serialize(FormatOptions options) {
        return CssWriter.FormatProperty(this.Version, this.Revision, options);
    }

    public void Serialize(FormatOptions options, System.IO.TextWriter writer) {
        CssWriter.FormatProperty(this.Version, this.Revision, options, writer);
    }

    public bool Equals(ListStylePosition other) {
        return this.value == other.value;
    }

    /// <summary>
    /// Boxes the other value and defers to Equals(object), so only a ListStylePosition with the
    /// same byte compares equal.
    /// </summary>
    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other) {
        return this.Equals((object)other);
    }

    public override bool Equals(object obj) {
        if (obj == null) return false;
        return obj is ListStylePosition && this.Equals((ListStylePosition)obj);
    }

    public override int GetHashCode() {
        return this.value.GetHashCode();
    }

    public static bool operator ==(ListStylePosition left, ListStylePosition right) {
        return left.Equals(right);
    }

    public static bool operator !=(ListStylePosition left, ListStylePosition right) {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matches "outside" and "inside" without regard to case. Any other text, including the other
    /// three keywords and null, gives no value.
    /// </summary>
    public static System.Nullable<ListStylePosition> TryFromKeyword(string value) {
        if ("outside".Equals(value, System.StringComparison.OrdinalIgnoreCase)) return ListStylePosition.Outside;
        if ("inside".Equals(value, System.StringComparison.OrdinalIgnoreCase)) return ListStylePosition.Inside;
        return default(System.Nullable<ListStylePosition>);
    }
}
// DocumentInfoProvider2
internal sealed class DocumentInfoProvider2 : TypeCache<DocumentInfoProvider2>, IDocumentInfoProvider {
    /// <summary>
    /// Creates the info sized by the writer's count and sets an empty barcode signature list. It
    /// then adds one result signature per page, in the order the writer returns them.
    /// </summary>
    public GalnoRas.Signature.Domain.IDocumentInfo GetDocumentInfo(DocumentInfoProcess process) {
        var documetSignaturesSet = process.GetSource().GetDocument() as IDocumentWriter;
        var info = process.CreateDocumentInfo(documetSignaturesSet.GetCount());
        info.SetBarcodeSignatures(new System.Collections.Generic.List<GalnoRas.Signature.Domain.DocumentResultSignature>());
        foreach (var docsignature in documetSignaturesSet.GetPages()) {
            var result = new GalnoRas.Signature.Domain.DocumentResultSignature(docsignature);
            info.Documents.Add(result);
        }

        return info;
    }
}
// StringListReader
internal sealed partial class StringListReader : BoxParser {
    /// <summary>
    /// Filled only during a Read call; the collection is replaced on each call.
    /// </summary>
    private System.Collections.Specialized.StringCollection names;

    /// <summary>
    /// Runs a new reader over the bytes and returns every string record it finds, in record order.
    /// </summary>
    internal static System.Collections.Specialized.StringCollection ReadStrings(byte[] data) {
        var readerButtons = new StringListReader(data);
        return readerButtons.Read();
    }

    private System.Collections.Specialized.StringCollection Read() {
        this.names = new System.Collections.Specialized.StringCollection();
        this.Load(false);
        return this.names;
    }

    /// <summary>
    /// Only string records are handled, and every other record type is ignored. The record holds a
    /// byte length followed by that many UTF-16 bytes, and the final character is dropped before
    /// the string is stored, so the decoded text must contain at least one character.
    /// </summary>
    protected override void ParseBox() {
        if (this.currentRecord.GetOpCode() == RecordOpCode.StringRecord) {
            var length = this.reader.ReadInt32();
            string buttonName = System.Text.Encoding.Unicode.GetString(this.reader.ReadBytes(length));
            this.names.Add(buttonName.Substring(0, buttonName.Length - 1));
        }
    }

    protected override void EndParsing() {
    }

    /// <summary>
    /// Reading yields only the string list, so no result node is built.
    /// </summary>
    protected override CloneableNode CreateResult() {
        return null;
    }
}
