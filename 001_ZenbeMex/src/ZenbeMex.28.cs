/// <summary>
/// Prunes unused styles, lists and list definitions from a document by first marking everything
/// reachable from its content and from each other, then deleting what was never marked. Alongside
/// it sit small helpers: a range/context pair, a three-key byte-stream cipher, a node copier that
/// rewrites run text, a paragraph insert action, a request handler that checks a signed response, a
/// font-embedding visitor, and tagged-object, sequence and choice wrappers. The cleaner relies on
/// its base traversal calling the attribute overrides before any removal runs. The font collector
/// fills its used-font map during a document walk, and only then do the static methods turn that
/// map into font infos. The cipher keeps its keys as running state: every encrypted or decrypted
/// byte advances them, so bytes must be processed in stream order.
/// </summary>
internal sealed class StyleAndListCleaner : Ddb {
    /// <summary>
    /// Set in Run before traversal, and every lookup in the marking helpers reads styles and lists
    /// from it, so Run must be the entry point.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.DocumentBase document;
    /// <summary>
    /// Run reads UnusedBuiltinStyles, UnusedLists, UnusedStyles and DuplicateStyle from these
    /// caller-chosen options.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ZenbeMex.CleanupOptions options;
    /// <summary>
    /// Style ids reached so far. An id lands here even when the document has no style for it, and
    /// RemoveUnusedStyles deletes any style whose ja() id is absent.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly gf<int> usedStyles = new gf<int>();
    /// <summary>
    /// List ids reached from attributes, styles or list styles. RemoveUnusedLists deletes lists
    /// whose ListId is absent, apart from the single-list case in IsListUnused.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly gf<int> usedLists = new gf<int>();
    /// <summary>
    /// Holds the n() ids of the definitions behind marked lists; RemoveUnusedListDefinitions keeps
    /// only definitions found here.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly gf<int> usedListDefinitions = new gf<int>();

    private StyleAndListCleaner(ZenbeMex.CleanupOptions options) {
        this.options = options;
    }

    /// <summary>
    /// A new cleaner per call starts with all three marking sets empty, so marks from one document
    /// are not carried into another.
    /// </summary>
    internal static void Cleanup(ZenbeMex.DocumentBase document, ZenbeMex.CleanupOptions options) {
        StyleAndListCleaner cleaner = new StyleAndListCleaner(options);
        cleaner.Run(document);
    }

    /// <summary>
    /// Called by the base traversal for jbb attribute sets; their Y() id counts as a used style.
    /// </summary>
    protected override void Ddb1RIc(jbb attributes) {
        this.MarkStyleUsed(attributes.Y());
    }

    /// <summary>
    /// A cwa attribute set contributes its j() style and, when l() is non-zero, its list; zero is
    /// not followed as a list id.
    /// </summary>
    protected override void Ddb1RId(cwa attributes) {
        this.MarkStyleUsed(attributes.j());
        if (attributes.l() != 0) {
            this.MarkListUsed(attributes.l());
        }
    }

    /// <summary>
    /// The i() id of a cdb attribute set is marked as a used style.
    /// </summary>
    protected override void Ddb1RIe(cdb attributes) {
        this.MarkStyleUsed(attributes.i());
    }

    /// <summary>
    /// Ids O and P of the settings object are resolved with Ca(…, false). A style found this way is
    /// marked by its own ja() id, while an id with no matching style is ignored here rather than
    /// recorded.
    /// </summary>
    protected override void Ddb1RIf(Mbb settings) {
        ZenbeMex.Style style = this.document.Styles.Ca(settings.O, false);
        if (style != null) {
            this.MarkStyleUsed(style.ja());
        }
        style = this.document.Styles.Ca(settings.P, false);
        if (style != null) {
            this.MarkStyleUsed(style.ja());
        }
    }

    private void Run(ZenbeMex.DocumentBase document) {
        this.document = document;
        // Base traversal of the whole document, which calls the overrides above and fills the used
        // sets before anything is removed.
        this.a(document);
        // When unused built-in styles are to stay, all built-in styles are marked up front, which
        // also pulls in the lists and styles they refer to.
        if (!this.options.UnusedBuiltinStyles) {
            this.MarkBuiltinStyles();
        }
        // Runs after all style marking so that lists whose Style became used are kept. It must
        // precede the removals because it can still add ids to all three sets.
        this.MarkListsWithUsedStyles();
        if (this.options.UnusedLists) {
            // Both removals read sets already completed by the marking steps; lists are removed
            // before the definitions in Lists.P().
            this.RemoveUnusedLists();
            this.RemoveUnusedListDefinitions();
        }
        if (this.options.UnusedStyles) {
            this.RemoveUnusedStyles();
        }
        if (this.options.DuplicateStyle) {
            // Runs after unused styles are gone, so Jdb.c sees only the styles that survived.
            Jdb.c(document);
        }
        if (this.options.UnusedStyles || this.options.DuplicateStyle) {
            // Zdb.g runs when either style option is set.
            Zdb.g(document);
        }
    }

    /// <summary>
    /// Marks a style and, recursively, what it refers to: the list in Ha().l() and the styles in
    /// ma() and ka(), where the value 12287 is skipped. Example: marking style 5 whose ma() is 7
    /// and ka() is 12287 records 5, then 7 and whatever 7 refers to; a later call for 5 or 7
    /// returns at once.
    /// </summary>
    private void MarkStyleUsed(int styleId) {
        if (this.usedStyles.Ye1RIb(styleId)) {
            return;
        }
        ZenbeMex.Style style = this.document.Styles.Ca(styleId, false);
        // Recorded before recursing, so styles that refer back to each other through ma() or ka()
        // stop at the Ye1RIb check instead of looping. An id with no style is still recorded.
        this.usedStyles.Ye1RIa(styleId);
        if (style == null) {
            return;
        }
        if (style.Ha().l() != 0) {
            this.MarkListUsed(style.Ha().l());
        }
        if (style.ma() != 12287) {
            this.MarkStyleUsed(style.ma());
        }
        if (style.ka() != 12287) {
            this.MarkStyleUsed(style.ka());
        }
    }

    /// <summary>
    /// There is no early return for ids already seen, so the definition's style and id are marked
    /// again on each call; MarkStyleUsed's own check limits the repeated work. A listId with no
    /// list in the document is still recorded.
    /// </summary>
    private void MarkListUsed(int listId) {
        this.usedLists.Ye1RIa(listId);
        ZenbeMex.Lists.List list = this.document.Lists.GetListByListId(listId);
        if (list != null) {
            Qra definition = list.o();
            this.MarkStyleUsed(definition.p());
            this.usedListDefinitions.Ye1RIa(definition.n());
        }
    }

    private void MarkBuiltinStyles() {
        foreach (ZenbeMex.Style style in this.document.Styles) {
            if (style.BuiltIn) {
                this.MarkStyleUsed(style.ja());
            }
        }
    }

    /// <summary>
    /// Lists whose Style has a ja() id already in usedStyles are marked, which also marks their
    /// definition and that definition's p() style.
    /// </summary>
    private void MarkListsWithUsedStyles() {
        foreach (ZenbeMex.Lists.List list in this.document.Lists) {
            if (list.Style != null && this.usedStyles.Ye1RIb(list.Style.ja())) {
                this.MarkListUsed(list.ListId);
            }
        }
    }

    /// <summary>
    /// Removal shifts later styles down, so index only advances past styles that stay. For [A
    /// unused, B used], A is removed at index 0, B then sits at 0 and is kept, index becomes 1 and
    /// the loop ends.
    /// </summary>
    private void RemoveUnusedStyles() {
        int index = 0;
        while (index < this.document.Styles.Count) {
            ZenbeMex.Style style = this.document.Styles[index];
            if (!this.usedStyles.Ye1RIb(style.ja())) {
                this.document.Styles.R(style);
            }
            else {
                index++;
            }
        }
    }

    /// <summary>
    /// Same in-place pattern as RemoveUnusedStyles: lists are removed by ListId through J, and
    /// index moves on only when the list at it is kept.
    /// </summary>
    private void RemoveUnusedLists() {
        int index = 0;
        while (index < this.document.Lists.Count) {
            ZenbeMex.Lists.List list = this.document.Lists[index];
            if (this.IsListUnused(list.ListId)) {
                this.document.Lists.J(list.ListId);
            }
            else {
                index++;
            }
        }
    }

    /// <summary>
    /// When usedLists reports Ye1RIe() above zero and the document holds exactly one list, that
    /// list is kept even if its own id was never marked. Otherwise a list is unused when its id is
    /// absent.
    /// </summary>
    private bool IsListUnused(int listId) {
        if (this.usedLists.Ye1RIe() > 0 && this.document.Lists.Count == 1) {
            return false;
        }
        return !this.usedLists.Ye1RIb(listId);
    }

    /// <summary>
    /// Definitions are removed by position from the collection returned by Lists.P(). As above,
    /// index advances only when the definition at it is kept by its n() id.
    /// </summary>
    private void RemoveUnusedListDefinitions() {
        int index = 0;
        while (index < this.document.Lists.P().Count) {
            Qra definition = this.document.Lists.P()[index];
            if (!this.usedListDefinitions.Ye1RIb(definition.n())) {
                this.document.Lists.P().RemoveAt(index);
            }
            else {
                index++;
            }
        }
    }
}
/// <summary>
/// Readonly pairing of an rva range with a Dfa context, handed out through the two getters.
/// </summary>
internal sealed class RangeContext {
    private readonly rva range;
    private readonly Dfa context;

    internal RangeContext(rva range, Dfa context) {
        this.range = range;
        this.context = context;
    }

    internal rva GetRange() {
        return this.range;
    }

    internal Dfa GetContext() {
        return this.context;
    }
}
/// <summary>
/// Byte-at-a-time stream cipher driven by three 32-bit keys. The keys start at fixed values, are
/// mixed with the password in InitKeys, and then advance with every plaintext byte in Decrypt and
/// Encrypt. An instance therefore holds running state and must see bytes in stream order;
/// restarting needs a fresh instance.
/// </summary>
internal sealed class ZipCryptoCipher {
    /// <summary>
    /// InitKeys and UpdateKeys change these values in place, so each instance gets its own array
    /// from this field initializer.
    /// </summary>
    private readonly uint[] keys = new uint[]{305419896u, 591751049u, 878082192u};

    /// <summary>
    /// Private, so instances come only from Create or CreateForEntry, both of which feed the
    /// password in before returning.
    /// </summary>
    private ZipCryptoCipher() {
    }

    /// <summary>
    /// A null password throws Seb before any key is touched. Otherwise the returned cipher is ready
    /// for the first byte of a stream.
    /// </summary>
    public static ZipCryptoCipher Create(string password) {
        ZipCryptoCipher cipher = new ZipCryptoCipher();
        if (password == null) {
            throw new Seb(iEb.i(-612529109));
        }
        cipher.InitKeys(password);
        return cipher;
    }

    /// <summary>
    /// Keys a cipher for reading an entry. The first 12 bytes of entry.W are read into a new
    /// entry.V buffer and decrypted, which advances the keys past them and yields a check byte.
    /// Decrypted byte 11 must equal the top byte of entry.A; failing that, it may match bits 8–15
    /// of entry.y, but only when bit 3 of entry.q is set. Any other outcome throws Seb. The
    /// returned cipher is positioned for the data after those 12 bytes.
    /// </summary>
    public static ZipCryptoCipher CreateForEntry(string password, Ffb entry) {
        System.IO.Stream stream = entry.W;
        entry.V = new byte[12];
        byte[] header = entry.V;
        ZipCryptoCipher cipher = new ZipCryptoCipher();
        if (password == null) {
            throw new Seb(iEb.i(-612529109));
        }
        cipher.InitKeys(password);
        Ffb.Fc(stream, header);
        byte[] decryptedHeader = cipher.Decrypt(header, header.Length);
        // Example: with entry.A = 0x12345678 the expected byte is 0x12. If that fails and entry.q
        // has bit 3 set with entry.y = 0xAB12, the byte 0xAB is tried instead.
        if (decryptedHeader[11] != (byte)(entry.A >> 24)) {
            if ((entry.q & 8) != 8) {
                throw new Seb(iEb.i(-612529151));
            }
            if (decryptedHeader[11] != (byte)(entry.y >> 8)) {
                throw new Seb(iEb.i(-612529151));
            }
        }
        return cipher;
    }

    /// <summary>
    /// Key-stream byte from the low 16 bits of keys[2]. OR-ing in 2 keeps temp at 2 or above; e.g.
    /// low bits 0 give temp 2, 2 * 3 = 6, and 6 &gt;&gt; 8 = 0. The product is computed as int and
    /// can wrap, but only bits 8–15 are kept, and wrapping leaves those bits unchanged.
    /// </summary>
    private byte NextKeyByte() {
        ushort temp = (ushort)((ushort)this.keys[2] | 2);
        return (byte)(temp * (temp ^ 1) >> 8);
    }

    /// <summary>
    /// XORs each of the first length bytes with the key stream, then feeds the recovered plain byte
    /// to UpdateKeys. The update must use plaintext to match Encrypt, or the two sides drift apart
    /// after the first byte. Null data or a length above data.Length throws vg wrapping an
    /// ArgumentException, and data itself is not modified.
    /// </summary>
    public byte[] Decrypt(byte[] data, int length) {
        if (data == null) {
            throw new vg(iEb.i(-612529053), new System.ArgumentException(iEb.i(-612529079), iEb.i(-612529272)));
        }
        if (length > data.Length) {
            throw new vg(iEb.i(-612529053), new System.ArgumentException(iEb.i(-612529157), iEb.i(-612606200)));
        }
        byte[] result = new byte[length];
        for (int index = 0; index < length; index++) {
            byte plain = (byte)(data[index] ^ this.NextKeyByte());
            this.UpdateKeys(plain);
            result[index] = plain;
        }
        return result;
    }

    /// <summary>
    /// Mirror of Decrypt: the key byte is taken before the update, and the update uses the original
    /// byte. An Encrypt and a Decrypt instance keyed alike therefore stay in step.
    /// </summary>
    public byte[] Encrypt(byte[] data, int length) {
        if (data == null) {
            throw new vg(iEb.i(-612529402), new System.ArgumentException(iEb.i(-612529300), iEb.i(-612475114)));
        }
        if (length > data.Length) {
            throw new vg(iEb.i(-612529402), new System.ArgumentException(iEb.i(-612529504), iEb.i(-612606200)));
        }
        byte[] result = new byte[length];
        for (int index = 0; index < length; index++) {
            byte plain = data[index];
            result[index] = (byte)(data[index] ^ this.NextKeyByte());
            this.UpdateKeys(plain);
        }
        return result;
    }

    /// <summary>
    /// Feeds the bytes from vfb.h through UpdateKeys, running password.Length times and indexing
    /// the byte array by character position. Calling it again on a used instance mixes more bytes
    /// into the current keys rather than resetting them.
    /// </summary>
    public void InitKeys(string password) {
        byte[] passwordBytes = vfb.h(password);
        for (int index = 0; index < password.Length; index++) {
            this.UpdateKeys(passwordBytes[index]);
        }
    }

    /// <summary>
    /// One key step. keys[0] goes through Web.h with the byte. keys[1] adds the low byte of keys[0]
    /// and then becomes keys[1] * 134775813 + 1 in uint arithmetic, wrapping modulo 2^32 when
    /// unchecked. keys[2] goes through Web.h with the top byte of keys[1]. Each line uses the
    /// values set by the one before, so the order is fixed.
    /// </summary>
    private void UpdateKeys(byte value) {
        this.keys[0] = (uint)Web.h((int)this.keys[0], value);
        this.keys[1] = this.keys[1] + (byte)this.keys[0];
        this.keys[1] = this.keys[1] * 134775813u + 1u;
        this.keys[2] = (uint)Web.h((int)this.keys[2], (byte)(this.keys[1] >> 24));
    }
}
internal partial class TextNodeCopier : Dga, LZ {
    /// <summary>
    /// Built from the range in the constructor. Track feeds it every visited node, and its g() and
    /// i() results steer IsTracking and run text processing.
    /// </summary>
    private readonly hfa tracker;
    /// <summary>
    /// Innermost Cell seen during traversal. It is cleared when a later node fails
    /// node.L(currentCell), and IsInCell tests it when processing run text.
    /// </summary>
    private ZenbeMex.Node currentCell;

    internal TextNodeCopier(rva range) : this(range, true) {
    }

    /// <summary>
    /// The flag is combined with Fga.Copy through Gga.e to pick the base mode.
    /// </summary>
    internal TextNodeCopier(rva range, bool enabled) : this(range, Gga.e(Fga.Copy, enabled)) {
    }

    internal TextNodeCopier(rva range, Fga mode) : base(mode) {
        this.tracker = new hfa(fha.N(range));
    }

    /// <summary>
    /// Called per copied node: records it, then returns it or null. A run whose processed text is
    /// empty is dropped even if ShouldInclude allowed it. Any other node is kept unless
    /// ShouldInclude says no; first its subtree is processed when deep and composite, then s(false)
    /// and FinishNode run.
    /// </summary>
    ZenbeMex.Node LZ.LZ1RIa(ZenbeMex.Node source, ZenbeMex.Node node, bool isDeep, NZ context) {
        this.Track(node);
        bool skip = !ShouldInclude(source, node);
        switch (this.ProcessRun(node, false)) {
        case acl.Kept:
            break;
        case acl.Emptied:
            skip = true;
            break;
        case acl.NotRun:
            // Children are rewritten in place with forceUpdate true, so emptied runs inside a kept
            // node get empty text instead of being removed.
            if (node.IsComposite & isDeep) {
                this.ProcessChildren(node, false);
            }
            this.s(false);
            this.FinishNode(node);
            break;
        default:
            throw new System.ArgumentOutOfRangeException();
        }
        if (!skip) {
            return node;
        }
        return null;
    }

    /// <summary>
    /// Depth-first walk of a subtree. Each descendant is tracked before its own children, so the
    /// tracker and currentCell see nodes in document order. Leaf runs are rewritten with
    /// forceUpdate true, while other leaves are only tracked.
    /// </summary>
    private void ProcessChildren(ZenbeMex.Node node, bool trackNode) {
        if (trackNode) {
            this.Track(node);
        }
        if (node.IsComposite) {
            for (ZenbeMex.Node child = ((ZenbeMex.CompositeNode)node).FirstChild; child != null; child = child.NextSibling) {
                this.ProcessChildren(child, true);
            }
            return;
        }
        this.ProcessRun(node, true);
    }

    private void Track(ZenbeMex.Node node) {
        this.tracker.e(node);
        this.UpdateCell(node);
    }

    /// <summary>
    /// Only runs are processed. The text goes through f together with a flag that is true while the
    /// tracker's i() holds or inside a cell, plus Bm.o of the run's font name. Without forceUpdate
    /// an empty result leaves the run's text untouched, since the caller drops that run; with
    /// forceUpdate the empty text is written.
    /// </summary>
    private acl ProcessRun(ZenbeMex.Node node, bool forceUpdate) {
        if (node.NodeType != ZenbeMex.NodeType.Run) {
            return acl.NotRun;
        }
        ZenbeMex.Run run = (ZenbeMex.Run)node;
        string text = this.f(run.Text, this.tracker.i() || this.IsInCell(), Bm.o(run.Font.Name));
        bool isEmpty = string.IsNullOrEmpty(text);
        if (!isEmpty | forceUpdate) {
            run.Text = text;
        }
        if (!isEmpty) {
            return acl.Kept;
        }
        return acl.Emptied;
    }

    /// <summary>
    /// Calls k() after a non-run node, unless n() is true or the node is a FieldChar.
    /// </summary>
    private void FinishNode(ZenbeMex.Node node) {
        if (this.n()) {
            return;
        }
        if (node is ZenbeMex.Fields.FieldChar) {
            return;
        }
        this.k();
    }

    /// <summary>
    /// The old cell is cleared before a new Cell is stored, so a cell node always ends up current.
    /// </summary>
    private void UpdateCell(ZenbeMex.Node node) {
        if (this.currentCell != null && !node.L(this.currentCell)) {
            this.currentCell = null;
        }
        if (node.NodeType == ZenbeMex.NodeType.Cell) {
            this.currentCell = node;
        }
    }

    /// <summary>
    /// Base hook answered by the tracker's g() through IsTracking.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    protected override bool Dga1RIl() {
        return this.IsTracking();
    }

    /// <summary>
    /// Subclass hook; the base copier includes every node and leaves the decision to run text.
    /// </summary>
    protected virtual bool ShouldInclude(ZenbeMex.Node source, ZenbeMex.Node node) {
        return true;
    }

    protected bool IsTracking() {
        return this.tracker.g();
    }

    private bool IsInCell() {
        return this.currentCell != null;
    }
}
/// <summary>
/// Insert action applied to a range. It builds a Qha from the nodes and source paragraph, finds the
/// paragraphs enclosing the range's w() and x() ends, and hands all of these to Jha.l with the
/// target paragraph.
/// </summary>
internal sealed class ParagraphInsertAction : dda {
    private readonly System.Collections.Generic.IEnumerable<ZenbeMex.Node> nodes;
    private readonly ZenbeMex.Paragraph sourceParagraph;
    private readonly ZenbeMex.Paragraph targetParagraph;

    internal ParagraphInsertAction(System.Collections.Generic.IEnumerable<ZenbeMex.Node> nodes, ZenbeMex.Paragraph sourceParagraph, ZenbeMex.Paragraph targetParagraph) {
        this.nodes = nodes;
        this.sourceParagraph = sourceParagraph;
        this.targetParagraph = targetParagraph;
    }

    void dda.dda1RIa(rva range) {
        Qha inserter = new Qha(this.nodes, this.sourceParagraph);
        // GetAncestor gives null when no Paragraph lies above, and the cast then yields null
        // rather than throwing, so Jha.l receives that null.
        ZenbeMex.Paragraph startParagraph = (ZenbeMex.Paragraph)range.w().h().GetAncestor(ZenbeMex.NodeType.Paragraph);
        ZenbeMex.Paragraph endParagraph = (ZenbeMex.Paragraph)range.x().h().GetAncestor(ZenbeMex.NodeType.Paragraph);
        Jha.l(range, startParagraph, endParagraph, inserter, this.targetParagraph);
    }
}
/// <summary>
/// Adds a fresh token header to each request and checks the matching response. The echoed token,
/// its parsed time and id, and a signature over the body plus the token's time and id text must all
/// agree, or uhb with 401 is thrown. The token fields are overwritten per request, so one instance
/// can match a response only to the latest request it prepared.
/// </summary>
internal sealed class SignedResponseHandler : Dhb {
    private string requestToken;
    private System.Guid requestId;
    private System.DateTime requestTime;

    public SignedResponseHandler() {
    }

    /// <summary>
    /// URLs pass through unchanged.
    /// </summary>
    public string Dhb1RIa(string url) {
        return url;
    }

    /// <summary>
    /// Must run before the response hook, because VerifyResponse compares against the token stored
    /// here. The body is not used.
    /// </summary>
    public void Dhb1RIb(System.Net.WebRequest request, System.IO.Stream body) {
        this.requestToken = this.CreateToken();
        request.Headers.Add(iEb.i(-612733518), this.requestToken);
    }

    /// <summary>
    /// The body must be a MemoryStream, or the cast throws InvalidCastException. ToArray passes its
    /// whole content, whatever the current position, to verification.
    /// </summary>
    public void Dhb1RIc(System.Net.HttpWebResponse response, System.IO.Stream body) {
        this.VerifyResponse(response, ((System.IO.MemoryStream)body).ToArray());
    }

    /// <summary>
    /// Stores a new Guid and the local DateTime.Now, then joins the formatted time and the Guid's
    /// default text with a separator string. TryParseToken later splits the echoed token on commas.
    /// </summary>
    private string CreateToken() {
        this.requestId = System.Guid.NewGuid();
        this.requestTime = System.DateTime.Now;
        string token = this.requestTime.ToString(iEb.i(-612733522)) + iEb.i(-612981379) + this.requestId.ToString();
        return token;
    }

    private void VerifyResponse(System.Net.HttpWebResponse response, byte[] content) {
        string token = response.GetResponseHeader(iEb.i(-612733518));
        // The response header name is the same string used when sending. The comparison ignores
        // case, so only a missing header or a different value fails here.
        if (string.IsNullOrEmpty(token) || !token.Equals(this.requestToken, System.StringComparison.OrdinalIgnoreCase)) {
            throw new uhb(401, iEb.i(-612733551));
        }
        string signature;
        byte[] tokenBytes, signedData;
        System.Guid id;
        System.DateTime time;
        // Both times are compared through the same format string, so only what that format keeps
        // has to match; the DateTime values may differ below that precision.
        if (!this.TryParseToken(token, out time, out id) || time.ToString(iEb.i(-612733522)) != this.requestTime.ToString(iEb.i(-612733522)) || id != this.requestId) {
            throw new uhb(401, iEb.i(-612733551));
        }
        if (content == null) {
            throw new uhb(401, iEb.i(-612733551));
        }
        // The signed bytes are the body followed by the UTF-8 time text and the UTF-8 Guid text,
        // with no separator between them. Example: body "ok", time text T and id text G give the
        // bytes of "ok" + T + G, which Fhb.a checks against the signature header.
        tokenBytes = this.GetTokenBytes();
        signedData = this.Append(content, tokenBytes);
        signature = response.GetResponseHeader(iEb.i(-612733565));
        if (string.IsNullOrEmpty(signature) || !Fhb.a(signature, signedData)) {
            throw new uhb(401, iEb.i(-612733551));
        }
    }

    /// <summary>
    /// Splits on commas and drops empty parts. A part is read as the time while none has been
    /// found, using the format string and the current culture. Otherwise it becomes the id if none
    /// is set yet and Guid accepts it. For "T,G", T fills time and G fills id. For "G,T", G fails
    /// the time parse and becomes the id, then T becomes the time. Returns true only when both were
    /// found.
    /// </summary>
    private bool TryParseToken(string token, out System.DateTime time, out System.Guid id) {
        time = default(System.DateTime);
        id = default(System.Guid);
        if (string.IsNullOrEmpty(token)) {
            return false;
        }
        string[] parts = token.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string part in parts) {
            if (!(time == default(System.DateTime)) || !System.DateTime.TryParseExact(part, new string[]{iEb.i(-612733522)}, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out time)) {
                if (id == default(System.Guid)) {
                    // A part that Guid rejects is ignored; the exception is swallowed and the loop
                    // goes on.
                    try {
                        id = new System.Guid(part);
                    }
                    catch {
                    }
                }
            }
        }
        if (time != default(System.DateTime)) {
            return id != default(System.Guid);
        }
        return false;
    }

    /// <summary>
    /// Array.Resize allocates a longer array and copies the old bytes, so the caller's array keeps
    /// its content. The returned array holds first, then second.
    /// </summary>
    private byte[] Append(byte[] first, byte[] second) {
        int firstLength = first.Length;
        System.Array.Resize<byte>(ref first, first.Length + second.Length);
        System.Array.Copy(second, 0, first, firstLength, second.Length);
        return first;
    }

    /// <summary>
    /// Rebuilds the time and id text from the stored fields, so it must run after CreateToken on
    /// this instance.
    /// </summary>
    private byte[] GetTokenBytes() {
        byte[] result = new byte[0];
        byte[] timeBytes = System.Text.Encoding.UTF8.GetBytes(this.requestTime.ToString(iEb.i(-612733522)));
        result = this.Append(result, timeBytes);
        byte[] idBytes = System.Text.Encoding.UTF8.GetBytes(this.requestId.ToString());
        result = this.Append(result, idBytes);
        return result;
    }
}
/// <summary>
/// Visitor that has y6a report the text and fonts met while walking a document. Each reported font
/// becomes an hn entry in usedFonts, keyed by font and name. The static methods run this walk and
/// then build FontInfo objects, reusing embedded data from the document where possible.
/// </summary>
internal sealed class FontEmbeddingCollector : ZenbeMex.DocumentVisitor, Dia {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private y6a usageCollector;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Aia fontProvider;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool embedFullFonts;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool embedSystemFonts;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool allowRestrictedFonts;
    /// <summary>
    /// Depth of open include fields during traversal. While it is above zero, new fonts are
    /// embedded full regardless of the subset setting or size.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int includeFieldDepth;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.IWarningCallback warningCallback;
    /// <summary>
    /// Keyed by the string built in GetOrAddFontData from font.ca() and the name, with at most one
    /// hn per key.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Jf<hn> usedFonts = new Jf<hn>();

    /// <summary>
    /// Stored inverted: saveSubsetFonts true means embedFullFonts false.
    /// </summary>
    private FontEmbeddingCollector(bool saveSubsetFonts, bool embedSystemFonts, bool allowRestrictedFonts) {
        this.embedFullFonts = !saveSubsetFonts;
        this.embedSystemFonts = embedSystemFonts;
        this.allowRestrictedFonts = allowRestrictedFonts;
    }

    /// <summary>
    /// Must run first, because the usage collector, font provider and warning callback used by the
    /// later visits are set here from the document.
    /// </summary>
    public override ZenbeMex.VisitorAction VisitDocumentStart(ZenbeMex.Document document) {
        this.usageCollector = new y6a(this, document.CompatibilityOptions, z6a.Fonts);
        this.fontProvider = document.vakp4t7mrajd5nwq2uqljxjc9uatfalc1RIla();
        this.warningCallback = document.WarningCallback;
        return ZenbeMex.VisitorAction.Continue;
    }

    /// <summary>
    /// When x() holds, the paragraph's list label text and font are reported too.
    /// </summary>
    public override ZenbeMex.VisitorAction VisitParagraphStart(ZenbeMex.Paragraph paragraph) {
        if (paragraph.x()) {
            this.usageCollector.s(paragraph.ListLabel.u(), paragraph.ListLabel.Font);
        }
        return ZenbeMex.VisitorAction.Continue;
    }

    /// <summary>
    /// Runs with empty text are not reported.
    /// </summary>
    public override ZenbeMex.VisitorAction VisitRun(ZenbeMex.Run run) {
        if (run.Text.Length != 0) {
            this.usageCollector.s(run.Text, run.Font);
        }
        return ZenbeMex.VisitorAction.Continue;
    }

    /// <summary>
    /// FieldIncludeText and FieldInclude starts raise the depth and their ends lower it, so nesting
    /// is counted; zero or below counts as outside.
    /// </summary>
    public override ZenbeMex.VisitorAction VisitFieldStart(ZenbeMex.Fields.FieldStart fieldStart) {
        if (fieldStart.FieldType == ZenbeMex.Fields.FieldType.FieldIncludeText || fieldStart.FieldType == ZenbeMex.Fields.FieldType.FieldInclude) {
            this.includeFieldDepth++;
        }
        return ZenbeMex.VisitorAction.Continue;
    }

    public override ZenbeMex.VisitorAction VisitFieldEnd(ZenbeMex.Fields.FieldEnd fieldEnd) {
        if (fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldIncludeText || fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldInclude) {
            this.includeFieldDepth--;
        }
        return ZenbeMex.VisitorAction.Continue;
    }

    /// <summary>
    /// Starts from document.FontInfos.r() and merges in the used fonts with n(). With full
    /// embedding, AddStyleData then fills Regular style data for infos that lack it.
    /// </summary>
    internal static ZenbeMex.Fonts.FontInfoCollection CollectFonts(ZenbeMex.DocumentBase document, bool saveSubsetFonts, bool embedSystemFonts, bool allowRestrictedFonts) {
        ZenbeMex.Fonts.FontInfoCollection usedFontInfos = CollectUsedFonts(document, saveSubsetFonts, embedSystemFonts, allowRestrictedFonts);
        ZenbeMex.Fonts.FontInfoCollection result = document.FontInfos.r();
        result.n(usedFontInfos);
        if (!saveSubsetFonts) {
            AddStyleData(result, document, dEb.Regular, embedSystemFonts, allowRestrictedFonts);
        }
        return result;
    }

    /// <summary>
    /// Runs one traversal with a new collector, then makes one FontInfo per entry in its map
    /// through CreateFontInfo.
    /// </summary>
    private static ZenbeMex.Fonts.FontInfoCollection CollectUsedFonts(ZenbeMex.DocumentBase document, bool saveSubsetFonts, bool embedSystemFonts, bool allowRestrictedFonts) {
        FontEmbeddingCollector collector = new FontEmbeddingCollector(saveSubsetFonts, embedSystemFonts, allowRestrictedFonts);
        document.Accept(collector);
        ZenbeMex.Fonts.FontInfoCollection result = new ZenbeMex.Fonts.FontInfoCollection();
        foreach (hn fontData in collector.GetUsedFonts().H()) {
            ZenbeMex.Fonts.FontInfo fontInfo = CreateFontInfo(document, fontData, saveSubsetFonts);
            result.m(fontInfo);
        }
        return result;
    }

    /// <summary>
    /// Starts from the document's FontInfo with the same name when there is one, taking o() and
    /// calling l() on it. If full embedding is wanted or hn1RIr() holds, existing data from s(u())
    /// is reused when present and j() is false. Otherwise the hn data is attached with y. A name
    /// absent from the document gets a new FontInfo.
    /// </summary>
    private static ZenbeMex.Fonts.FontInfo CreateFontInfo(ZenbeMex.DocumentBase document, hn fontData, bool saveSubsetFonts) {
        ZenbeMex.Fonts.FontInfo existing = document.FontInfos[fontData.w()];
        ZenbeMex.Fonts.FontInfo result;
        if (existing != null) {
            result = existing.o();
            result.l();
            if (!saveSubsetFonts || fontData.hn1RIr()) {
                Bia embedded = existing.s(fontData.u());
                if (embedded != null && !embedded.j()) {
                    result.z(embedded);
                    return result;
                }
            }
        }
        else {
            result = new ZenbeMex.Fonts.FontInfo(fontData.w());
        }
        result.y(fontData);
        return result;
    }

    /// <summary>
    /// Driven by document settings. When f is set, used fonts are collected with h as
    /// saveSubsetFonts and g as embedSystemFonts, and merged into the document's FontInfos, or into
    /// its r() when h is set. When f is not set, the collection gets h() and, if g or h is set, a
    /// warning is sent.
    /// </summary>
    internal static ZenbeMex.Fonts.FontInfoCollection UpdateEmbeddedFonts(ZenbeMex.DocumentBase document, bool allowRestrictedFonts) {
        Mbb settings = document.ca();
        ZenbeMex.Fonts.FontInfoCollection result = document.FontInfos;
        if (settings.f) {
            if (settings.h) {
                result = document.FontInfos.r();
            }
            ZenbeMex.Fonts.FontInfoCollection usedFontInfos = CollectUsedFonts(document, settings.h, settings.g, allowRestrictedFonts);
            result.n(usedFontInfos);
        }
        else {
            result.h();
            if (settings.g || settings.h) {
                SendWarning(document.WarningCallback, iEb.i(-613213843));
            }
        }
        return result;
    }

    /// <summary>
    /// For each info lacking the style, names for which Bm.p holds are skipped unless
    /// embedSystemFonts is set. Data in the document's FontInfo of the same name is copied with p.
    /// Otherwise the font is looked up and attached with x, but when yb().bm1RIb() exceeds 4194304
    /// a warning is sent instead. A font that is not found is left without the style.
    /// </summary>
    private static void AddStyleData(ZenbeMex.Fonts.FontInfoCollection fontInfos, ZenbeMex.DocumentBase document, dEb style, bool embedSystemFonts, bool allowRestrictedFonts) {
        foreach (ZenbeMex.Fonts.FontInfo fontInfo in fontInfos) {
            if (!fontInfo.F(style)) {
                if (embedSystemFonts || !Bm.p(fontInfo.Name)) {
                    ZenbeMex.Fonts.FontInfo existing = document.FontInfos[fontInfo.Name];
                    if (existing != null && existing.F(style)) {
                        fontInfo.p(existing);
                    }
                    else {
                        Fn font = FindFont(fontInfo.Name, style, document.vakp4t7mrajd5nwq2uqljxjc9uatfalc1RIla(), allowRestrictedFonts);
                        if (font != null) {
                            if (embedSystemFonts || !Bm.p(font.T())) {
                                if (font.yb().bm1RIb() > 4194304) {
                                    string message = string.Format(iEb.i(-613214007), font.T(), 4194304);
                                    SendWarning(document.WarningCallback, message);
                                }
                                else {
                                    fontInfo.x(font);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resolves the name and style the font uses for the script and finds it through the provider.
    /// The font is dropped when Bm.p holds for the found font's T() and system fonts are off.
    /// Otherwise its entry is fetched or created, and the text is added with k only while hn1RIr()
    /// is false.
    /// </summary>
    private void RegisterFont(ZenbeMex.Font font, string text, NY script) {
        string fontName = font.X(script);
        dEb style = font.ga(script);
        Fn foundFont = FindFont(fontName, style, this.fontProvider, this.allowRestrictedFonts);
        if (foundFont == null) {
            return;
        }
        if (!this.embedSystemFonts && Bm.p(foundFont.T())) {
            return;
        }
        hn fontData = this.GetOrAddFontData(foundFont, fontName);
        if (!fontData.hn1RIr()) {
            fontData.k(text);
        }
    }

    /// <summary>
    /// Returns null when the provider has no match, and also when ha() is true and restricted fonts
    /// are not allowed.
    /// </summary>
    private static Fn FindFont(string fontName, dEb style, Hi fontProvider, bool allowRestrictedFonts) {
        Fn font = fontProvider.Hi1RIa(fontName, style);
        if (font == null) {
            return null;
        }
        if (font.ha() && !allowRestrictedFonts) {
            return null;
        }
        return font;
    }

    /// <summary>
    /// Example: a new font whose yb().bm1RIb() is 5000000, with embedFullFonts set, gets embedFull
    /// false and a warning naming 4194304. Inside an include field it is created full anyway. While
    /// inside an include field, an existing entry for which hn1RIr() is false is replaced in the
    /// map by a full one.
    /// </summary>
    private hn GetOrAddFontData(Fn font, string fontName) {
        string key = string.Format(iEb.i(-613214091), font.ca(), fontName);
        hn fontData = this.GetUsedFonts()[key];
        if (fontData == null) {
            bool embedFull = font.yb().bm1RIb() <= 4194304 && this.embedFullFonts;
            if (!embedFull && this.embedFullFonts) {
                string message = string.Format(iEb.i(-613214109), fontName, 4194304);
                this.Warn(message);
            }
            embedFull |= this.IsInsideIncludeField();
            fontData = CreateFontData(font, fontName, embedFull);
            this.GetUsedFonts().r(key, fontData);
        }
        if (this.IsInsideIncludeField() && !fontData.hn1RIr()) {
            this.GetUsedFonts()[key] = CreateFontData(font, fontName, true);
        }
        return fontData;
    }

    /// <summary>
    /// Qb produces the data, then ca() and the name are stored on it with v and l, matching the
    /// parts of its map key.
    /// </summary>
    private static hn CreateFontData(Fn font, string fontName, bool embedFull) {
        hn fontData = font.Qb(embedFull);
        fontData.v(font.ca());
        fontData.l(fontName);
        return fontData;
    }

    private void Warn(string message) {
        SendWarning(this.warningCallback, message);
    }

    /// <summary>
    /// Without a callback the warning is dropped; otherwise it goes out as type FontEmbedding with
    /// source Unknown.
    /// </summary>
    private static void SendWarning(ZenbeMex.IWarningCallback callback, string message) {
        if (callback == null) {
            return;
        }
        ZenbeMex.WarningInfo info = new ZenbeMex.WarningInfo(ZenbeMex.WarningType.FontEmbedding, ZenbeMex.WarningSource.Unknown, message);
        callback.Warning(info);
    }

    /// <summary>
    /// Main y6a callback, carrying text with its font and script.
    /// </summary>
    void Dia.Dia1RIa(ZenbeMex.Font font, string text, NY script) {
        this.RegisterFont(font, text, script);
    }

    /// <summary>
    /// This and the other empty Dia callbacks are accepted without effect.
    /// </summary>
    void Dia.Dia1RIb(ZenbeMex.Font font) {
    }

    void Dia.Dia1RIc(ZenbeMex.Font font) {
    }

    void Dia.Dia1RId(ZenbeMex.Font font) {
    }

    void Dia.Dia1RIe(ZenbeMex.Font font) {
    }

    void Dia.Dia1RIf(ZenbeMex.Font font) {
    }

    void Dia.Dia1RIg(ZenbeMex.Font font) {
    }

    /// <summary>
    /// Registers a fixed string for the font under the Ascii script.
    /// </summary>
    void Dia.Dia1RIh(ZenbeMex.Font font) {
        this.RegisterFont(font, iEb.i(-613218426), NY.Ascii);
    }

    void Dia.Dia1RIi(ZenbeMex.Font font) {
        this.RegisterFont(font, iEb.i(-613218319), NY.Ascii);
    }

    void Dia.Dia1RIj(ZenbeMex.Font font, bool value) {
    }

    private Jf<hn> GetUsedFonts() {
        return this.usedFonts;
    }

    private bool IsInsideIncludeField() {
        return this.includeFieldDepth > 0;
    }
}
/// <summary>
/// Base for an object carrying an integer tag, an explicit flag and a wrapped lib. Equality takes
/// the tag, the flag and GetObject() into account. Dib1RIb converts the content to a concrete kind
/// chosen by tag number.
/// </summary>
internal abstract class TaggedObject : rib, Dib, kib {
    internal int tagNo;
    internal lib obj;
    internal bool isExplicit = true;

    protected TaggedObject(int tagNo, lib obj) {
        this.isExplicit = true;
        this.tagNo = tagNo;
        this.obj = obj;
    }

    /// <summary>
    /// Explicit is forced when obj is an hjb, so a wrapped ChoiceObject is explicitly tagged
    /// whatever the caller passes.
    /// </summary>
    protected TaggedObject(bool isExplicit, int tagNo, lib obj) {
        this.isExplicit = isExplicit || obj is hjb;
        this.tagNo = tagNo;
        this.obj = obj;
    }

    /// <summary>
    /// Only explicit use is supported. The inner object is cast to TaggedObject, which throws
    /// InvalidCastException if it is not one; implicit use throws ArgumentException.
    /// </summary>
    public static TaggedObject GetInstance(TaggedObject tagged, bool isExplicit) {
        if (isExplicit) {
            return (TaggedObject)tagged.GetObject();
        }
        throw new System.ArgumentException(iEb.i(-612737246));
    }

    /// <summary>
    /// Null and TaggedObject pass through; anything else throws with its type name in the message.
    /// </summary>
    public static TaggedObject GetInstance(object value) {
        if (value == null || value is TaggedObject) {
            return (TaggedObject)value;
        }
        throw new System.ArgumentException(iEb.i(-612740947) + value.GetType().FullName, iEb.i(-612737160));
    }

    protected override bool rib1RId(rib other) {
        TaggedObject tagged = other as TaggedObject;
        if (tagged == null) {
            return false;
        }
        return this.tagNo == tagged.tagNo && this.isExplicit == tagged.isExplicit && object.Equals(this.GetObject(), tagged.GetObject());
    }

    /// <summary>
    /// tagNo's hash, XORed with obj's hash when obj is set.
    /// </summary>
    protected override int rib1RIf() {
        int hash = this.tagNo.GetHashCode();
        if (this.obj != null) {
            hash ^= this.obj.GetHashCode();
        }
        return hash;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int Dib1RIa() {
        return this.tagNo;
    }

    public bool IsExplicit() {
        return this.isExplicit;
    }

    public bool IsEmpty() {
        return false;
    }

    /// <summary>
    /// Unwraps obj through kib1RIa, giving null when nothing is wrapped.
    /// </summary>
    public rib GetObject() {
        if (this.obj != null) {
            return this.obj.kib1RIa();
        }
        return null;
    }

    /// <summary>
    /// Tags 17, 16 and 4 are handed to Aib.c, yib.c and uib.b with this object and the flag. Any
    /// other tag returns the inner object when explicit, and otherwise throws the TCb.e exception
    /// naming the tag.
    /// </summary>
    public kib Dib1RIb(int tag, bool isExplicit) {
        switch (tag) {
        case 17:
            return Aib.c(this, isExplicit).j();
        case 16:
            return yib.c(this, isExplicit).yib1RIe();
        case 4:
            return uib.b(this, isExplicit).d();
        default:
            if (isExplicit) {
                return this.GetObject();
            }
            throw TCb.e(iEb.i(-612737163) + tag);
        }
    }

    /// <summary>
    /// Concatenates a prefix, the tag number, a separator and obj's own text.
    /// </summary>
    public override string ToString() {
        object[] parts = new object[4];
        parts[0] = iEb.i(-612924562);
        parts[1] = this.tagNo;
        parts[2] = iEb.i(-612931672);
        parts[3] = this.obj;
        return string.Concat(parts);
    }
}
/// <summary>
/// Wraps a yib whose elements must all be Tlb, checked once in the constructor; the indexer casts
/// back to Tlb.
/// </summary>
internal sealed class TypedSequence : lib {
    internal yib sequence;

    public TypedSequence(yib sequence) {
        foreach (object element in sequence) {
            if (!(element is Tlb)) {
                throw new System.ArgumentException(iEb.i(-612738597));
            }
        }
        this.sequence = sequence;
    }

    public TypedSequence(Tlb element) {
        this.sequence = new Uib(element);
    }

    /// <summary>
    /// Reads the tagged content as a yib through yib.c and wraps it.
    /// </summary>
    public static TypedSequence GetInstance(TaggedObject tagged, bool isExplicit) {
        return GetInstance(yib.c(tagged, isExplicit));
    }

    /// <summary>
    /// An existing TypedSequence passes through, and a yib is wrapped after its elements are
    /// checked. Any other value throws ArgumentException with its type name.
    /// </summary>
    public static TypedSequence GetInstance(object value) {
        if (value is TypedSequence) {
            return (TypedSequence)value;
        }
        if (value is yib) {
            return new TypedSequence((yib)value);
        }
        throw new System.ArgumentException(iEb.i(-612738782) + value.GetType().Name, iEb.i(-612738812));
    }

    /// <summary>
    /// GetCount and GetSize both return yib1RIi() of the sequence.
    /// </summary>
    public int GetCount() {
        return this.sequence.yib1RIi();
    }

    public int GetSize() {
        return this.sequence.yib1RIi();
    }

    public Tlb this[int index] {
        get {
            return (Tlb)this.sequence[index];
        }
    }

    public Tlb GetElement(int index) {
        return this[index];
    }

    /// <summary>
    /// The wrapped sequence serves as this object's kib1RIa form.
    /// </summary>
    public override rib kib1RIa() {
        return this.sequence;
    }
}
/// <summary>
/// Plain field holder with no logic; all members start at their defaults.
/// </summary>
internal sealed class RecordEntry {
    internal int Number1;
    internal int Number2;
    internal int Number3;
    internal int Number4;
    internal Fka Kind;
    internal int Number5;
    internal xia Item;
    internal int Number6;
    internal string Text;
    internal int Number7;

    public RecordEntry() {
    }
}
/// <summary>
/// Wraps a single lib and implements hjb, which makes TaggedObject's constructor treat it as
/// explicit.
/// </summary>
internal sealed class ChoiceObject : lib, hjb {
    private lib value;

    public ChoiceObject(qkb value) {
        this.value = value;
    }

    /// <summary>
    /// A uib is not stored directly but inside a new cjb built with false and 0.
    /// </summary>
    public ChoiceObject(uib value) {
        this.value = new cjb(false, 0, value);
    }

    public ChoiceObject(rib value) {
        this.value = value;
    }

    /// <summary>
    /// Null and ChoiceObject pass through. Otherwise qkb and uib are tested before rib, so values
    /// of those types take their own constructors; anything else throws with its type name.
    /// </summary>
    public static ChoiceObject GetInstance(object value) {
        if (value == null || value is ChoiceObject) {
            return (ChoiceObject)value;
        }
        if (value is qkb) {
            return new ChoiceObject((qkb)value);
        }
        if (value is uib) {
            return new ChoiceObject((uib)value);
        }
        if (value is rib) {
            return new ChoiceObject((rib)value);
        }
        throw new System.ArgumentException(iEb.i(-612744108) + value.GetType().Name);
    }

    public bool IsTagged() {
        return this.value is TaggedObject;
    }

    /// <summary>
    /// A tagged value is read back through uib.b with implicit tagging; anything else goes through
    /// qkb.c.
    /// </summary>
    public lib GetValue() {
        if (this.value is TaggedObject) {
            return uib.b((TaggedObject)this.value, false);
        }
        return qkb.c(this.value);
    }

    /// <summary>
    /// Delegates to the wrapped value's kib1RIa.
    /// </summary>
    public override rib kib1RIa() {
        return this.value.kib1RIa();
    }
}
