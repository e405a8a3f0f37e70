/*
 * Turns parser results such as metadata items, document info, page layouts and field pages into
 * indented JSON. A contract resolver hides chosen properties, and small write-only converters
 * reduce certain values to one string. Beside this sit small helpers used by the parser: a reader
 * for note documents that loads the document and counts its pages once, a stream wrapper that may
 * leave its inner stream open, a locked cache keyed by display settings, a resource resolver that
 * builds its lookup table once, and a base class for line-based text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GalnoRas.Parser;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

internal static class JsonHelpers {
    /// <summary>
    /// Uses Json.NET's default settings with no custom resolver, so every public property of each
    /// item is written.
    /// </summary>
    public static string Serialize(IEnumerable<MetadataItem> a) {
        return JsonConvert.SerializeObject(a, Formatting.Indented);
    }

    /// <summary>
    /// The resolver gets no names, so nothing is hidden by name, but its converter rules for
    /// matching properties still apply.
    /// </summary>
    public static string Serialize(IDocumentInfo fa) {
        return JsonConvert.SerializeObject(fa, Formatting.Indented, new JsonSerializerSettings { ContractResolver = new IgnoringContractResolver() });
    }

    /// <summary>
    /// Hides five property names, given either bare or in the type-qualified form that
    /// IgnoringContractResolver understands.
    /// </summary>
    public static string Serialize(JsonHelpers.PageLayout[] a) {
        return JsonConvert.SerializeObject(a, Formatting.Indented, new JsonSerializerSettings { ContractResolver = new IgnoringContractResolver(gf.azv(844073649), gf.azv(844073658), gf.azv(844073297), gf.azv(844073287), gf.azv(844073291)) });
    }

    /// <summary>
    /// Hides a longer list of eight names than Serialize does for the same array type;
    /// SerializeCompact2 passes the same eight.
    /// </summary>
    public static string SerializeCompact(JsonHelpers.PageLayout[] a) {
        return JsonConvert.SerializeObject(a, Formatting.Indented, new JsonSerializerSettings { ContractResolver = new IgnoringContractResolver(gf.azv(844073649), gf.azv(844073336), gf.azv(844073658), gf.azv(844073297), gf.azv(844073247), gf.azv(844073287), gf.azv(844073291), gf.azv(844073226)) });
    }

    public static string SerializeCompact2(JsonHelpers.PageLayout[] a) {
        return JsonConvert.SerializeObject(a, Formatting.Indented, new JsonSerializerSettings { ContractResolver = new IgnoringContractResolver(gf.azv(844073649), gf.azv(844073336), gf.azv(844073658), gf.azv(844073297), gf.azv(844073247), gf.azv(844073287), gf.azv(844073291), gf.azv(844073226)) });
    }

    /// <summary>
    /// Hides the same eight names as SerializeCompact plus one more, giving nine in all.
    /// </summary>
    public static string Serialize(FieldPage[] a) {
        return JsonConvert.SerializeObject(a, Formatting.Indented, new JsonSerializerSettings { ContractResolver = new IgnoringContractResolver(gf.azv(844073649), gf.azv(844073251), gf.azv(844073336), gf.azv(844073658), gf.azv(844073297), gf.azv(844073247), gf.azv(844073287), gf.azv(844073291), gf.azv(844073226)) });
    }

    /// <summary>
    /// Write-only converter; CanConvert accepts any type, so it only takes effect where
    /// IgnoringContractResolver attaches it to one property.
    /// </summary>
    public sealed class FileFormatConverter : JsonConverter {
        public static readonly FileFormatConverter Instance = new FileFormatConverter();

        public override bool CanConvert(Type a) {
            return true;
        }

        public override object ReadJson(JsonReader a, Type s, object x, JsonSerializer y) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A FileFormat value is written as the string from its ToString; for any other value this
        /// method writes nothing.
        /// </summary>
        public override void WriteJson(JsonWriter a, object s, JsonSerializer x) {
            if (s is FileFormat)
                a.WriteValue(((FileFormat)s).ToString());
        }
    }

    /// <summary>
    /// Mutable struct, so copies are independent; Items stays null until it is set.
    /// </summary>
    public struct FieldPage {
        private int index;
        private Size size;
        private IList<FieldData> items;

        public int Index {
            get {
                return this.index;
            }

            set {
                this.index = value;
            }
        }

        public Size Size {
            get {
                return this.size;
            }

            set {
                this.size = value;
            }
        }

        public IList<FieldData> Items {
            get {
                return this.items;
            }

            set {
                this.items = value;
            }
        }
    }

    public sealed class FieldDataConverter : JsonConverter {
        public static readonly FieldDataConverter Instance = new FieldDataConverter();

        public override bool CanConvert(Type a) {
            return true;
        }

        public override object ReadJson(JsonReader a, Type s, object x, JsonSerializer y) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes a FieldData as its Name only, not as a nested object; a null or non-FieldData
        /// value becomes JSON null.
        /// </summary>
        public override void WriteJson(JsonWriter a, object s, JsonSerializer x) {
            FieldData fa = s as FieldData;
            a.WriteValue(fa == null ? null : fa.Name);
        }
    }

    public struct PageLayout {
        private int index;
        private Size size;
        private IList<PageArea> items;

        public int Index {
            get {
                return this.index;
            }

            set {
                this.index = value;
            }
        }

        public Size Size {
            get {
                return this.size;
            }

            set {
                this.size = value;
            }
        }

        public IList<PageArea> Items {
            get {
                return this.items;
            }

            set {
                this.items = value;
            }
        }
    }

    /// <summary>
    /// Each new instance gets its own ignore set, so every Serialize call builds a fresh resolver.
    /// </summary>
    public sealed class IgnoringContractResolver : DefaultContractResolver {
        private readonly HashSet<string> ignoredNames;

        /// <summary>
        /// Each name is either a bare property name or a declaring-type name joined to a property
        /// name by a fixed separator.
        /// </summary>
        public IgnoringContractResolver(params string[] a) {
            this.ignoredNames = new HashSet<string>(a);
        }

        protected override JsonProperty CreateProperty(MemberInfo a, MemberSerialization s) {
            JsonProperty fa = base.CreateProperty(a, s);
            // Hiding is checked first, so a hidden property never gets a converter. If it is not
            // hidden, a FieldData-typed property with one fixed name gets FieldDataConverter.
            // Otherwise a property with another fixed name on one named declaring type gets
            // FileFormatConverter.
            if (this.ignoredNames.Contains(fa.PropertyName) || this.ignoredNames.Contains(fa.DeclaringType.Name + gf.azv(844091931) + fa.PropertyName))
                fa.ShouldSerialize = obj => false;
            else if (fa.PropertyName == gf.azv(844073699) && fa.PropertyType == typeof(FieldData))
                fa.Converter = FieldDataConverter.Instance;
            else if (fa.PropertyName == gf.azv(844073629) && fa.DeclaringType.Name == gf.azv(844073600))
                fa.Converter = FileFormatConverter.Instance;
            return fa;
        }
    }
}

internal sealed class LayerInfo {
    private int value;

    public int GetValue() {
        return this.value;
    }

    public void SetValue(int a) {
        this.value = a;
    }
}

/// <summary>
/// Count can be changed after construction, but the enabled flag and the builder are set only
/// through the constructor.
/// </summary>
internal sealed class ExtractionOptions {
    private int count;
    private bool enabled;
    private OcrOptionsBuilder data;

    public ExtractionOptions(int a, bool s, OcrOptionsBuilder x) {
        this.SetCount(a);
        this.SetEnabled(s);
        this.SetData(x);
    }

    public int GetCount() {
        return this.count;
    }

    public void SetCount(int a) {
        this.count = a;
    }

    public bool IsEnabled() {
        return this.enabled;
    }

    private void SetEnabled(bool a) {
        this.enabled = a;
    }

    public OcrOptionsBuilder GetData() {
        return this.data;
    }

    private void SetData(OcrOptionsBuilder a) {
        this.data = a;
    }
}

internal sealed class NoteDocumentReader : DocumentBase {
    private Aspose.Note.Document document;
    private int? cachedPageCount;

    /// <summary>
    /// Counts the Page children of the loaded document once and returns the cached count on later
    /// calls.
    /// </summary>
    public override int GetId() {
        if (!this.cachedPageCount.HasValue)
            this.cachedPageCount = this.GetDocument().GetChildNodes<Aspose.Note.Page>().Count;
        return this.cachedPageCount.Value;
    }

    /// <summary>
    /// Ordinal, case-sensitive match against four fixed strings; anything else, null included,
    /// gives false.
    /// </summary>
    public override bool IsValid(string a) {
        if (a == gf.azv(844097990) || a == gf.azv(844097995) || a == gf.azv(844098618) || a == gf.azv(844098601))
            return true;
        return false;
    }

    /// <summary>
    /// With an index, reads only that page, using its zero-based position in the page list; without
    /// one, reads the whole document.
    /// </summary>
    public override TextReader GetPageReader(int? a, FlagsState s) {
        if (a.HasValue)
            return new StringReader(ExtractText<Aspose.Note.IPageChildNode>(this.GetDocument().GetChildNodes<Aspose.Note.Page>()[a.Value]));
        return new StringReader(ExtractText<Aspose.Note.Page>(this.GetDocument()));
    }

    /// <summary>
    /// Puts a newline between RichText texts but never before the first non-empty output. For
    /// example, texts "", "a", "", "b" give "a", newline, newline, "b": the leading empty text adds
    /// nothing, while the later one leaves a blank line.
    /// </summary>
    private static string ExtractText<T>(Aspose.Note.CompositeNode<T> a) where T : Aspose.Note.INode {
        System.Text.StringBuilder fa = new System.Text.StringBuilder();
        List<Aspose.Note.RichText> s = a.GetChildNodes<Aspose.Note.RichText>();
        for (int x = 0; x < s.Count; x++) {
            if (fa.Length > 0)
                fa.AppendLine();
            fa.Append(s[x].Text);
        }
        return fa.ToString();
    }

    /// <summary>
    /// The document is loaded on first use from GetSource().epw() and GetLoadOptions(), then reused
    /// by every later call.
    /// </summary>
    private Aspose.Note.Document GetDocument() {
        if (this.document == null)
            this.document = NoteDocumentLoader.LoadDocument(this.GetSource().epw(), this.GetLoadOptions());
        return this.document;
    }
}

/// <summary>
/// Forwards every stream member to the wrapped stream; only Dispose adds behaviour of its own.
/// </summary>
internal sealed class NonClosingStream : Stream {
    private readonly bool leaveOpen;
    private Stream inner;

    /// <summary>
    /// A null inner stream is refused at once, so the forwarding members can assume it is set until
    /// Dispose.
    /// </summary>
    public NonClosingStream(Stream a, bool s) {
        if (a == null)
            throw new ArgumentNullException(gf.azv(844098048));
        this.inner = a;
        this.leaveOpen = s;
    }

    public bool GetLeaveOpen() {
        return this.leaveOpen;
    }

    public Stream GetInner() {
        return this.inner;
    }

    public override bool CanRead {
        get { return this.inner.CanRead; }
    }

    public override bool CanSeek {
        get { return this.inner.CanSeek; }
    }

    public override bool CanWrite {
        get { return this.inner.CanWrite; }
    }

    public override long Length {
        get { return this.inner.Length; }
    }

    public override long Position {
        get { return this.inner.Position; }

        set { this.inner.Position = value; }
    }

    public override void Flush() {
        this.inner.Flush();
    }

    public override int Read(byte[] a, int s, int x) {
        return this.inner.Read(a, s, x);
    }

    public override int ReadByte() {
        return this.inner.ReadByte();
    }

    public override long Seek(long a, SeekOrigin s) {
        return this.inner.Seek(a, s);
    }

    public override void SetLength(long a) {
        this.inner.SetLength(a);
    }

    public override void Write(byte[] a, int s, int x) {
        this.inner.Write(a, s, x);
    }

    /// <summary>
    /// The inner stream is disposed only when leaveOpen is false. The reference is cleared either
    /// way, so a second Dispose does not reach the inner stream again.
    /// </summary>
    protected override void Dispose(bool a) {
        if (!this.leaveOpen && this.inner != null)
            this.inner.Dispose();
        this.inner = null;
        base.Dispose(a);
    }
}

/// <summary>
/// Immutable set of four flags; Empty2 is a shared instance with all four false.
/// </summary>
internal sealed class DefaultStyles {
    public static readonly DefaultStyles Empty2 = new DefaultStyles(false, false, false, false);

    private readonly bool first;
    private readonly bool second;
    private readonly bool third;
    private readonly bool fourth;

    public DefaultStyles(bool a, bool s, bool x, bool y) {
        this.first = a;
        this.second = s;
        this.third = x;
        this.fourth = y;
    }

    public bool GetFirst() {
        return this.first;
    }

    public bool GetSecond() {
        return this.second;
    }

    public bool GetThird() {
        return this.third;
    }

    public bool GetFourth() {
        return this.fourth;
    }
}

/// <summary>
/// The cache is created lazily inside the lock. Nothing in this class removes entries, so each
/// BufferCache lives as long as the LockedCache.
/// </summary>
internal sealed class LockedCache {
    private object cacheLock = new object();
    private Dictionary<DisplaySettings, BufferCache> cache;

    public LockedCache() {
    }

    /// <summary>
    /// Lookup and insertion happen under one lock, so concurrent callers with equal settings share
    /// a single BufferCache. Equality is decided by DisplaySettings' Equals and GetHashCode.
    /// </summary>
    internal BufferCache GetOrCreate(DisplaySettings a) {
        if (a == null)
            throw new ArgumentNullException();

        lock (this.cacheLock) {
            if (this.cache == null)
                this.cache = new Dictionary<DisplaySettings, BufferCache>();

            BufferCache s;
            if (!this.cache.TryGetValue(a, out s)) {
                s = new BufferCache(a);
                this.cache[a] = s;
            }

            return s;
        }
    }
}

internal static partial class AssemblyResolver {
    private static readonly Assembly assembly;
    private static volatile Dictionary<string, AssemblyEntry> entries;

    [ThreadStatic]
    private static bool resolving;

    static AssemblyResolver() {
        assembly = typeof(AssemblyResolver).Assembly;
    }

    /// <summary>
    /// Each call adds another handler, so Register should run once per AppDomain.
    /// </summary>
    internal static void Register() {
        AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static Assembly OnResourceResolve(object a, ResolveEventArgs s) {
        // Answers only requests made by this assembly and lets other handlers deal with the rest.
        if (s.RequestingAssembly != assembly)
            return null;

        // The thread-static flag stops re-entry when loading a resource raises ResourceResolve
        // again on the same thread; other threads are unaffected.
        if (resolving)
            return null;

        return Resolve(s.Name);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static Assembly Resolve(string a) {
        // The flag is reset in finally, so a failed lookup or load does not leave resolution
        // switched off for this thread.
        resolving = true;
        try {
            EnsureEntries();
            AssemblyEntry fa;
            if (!entries.TryGetValue(a, out fa))
                return null;
            return fa.ayv();
        }
        finally {
            resolving = false;
        }
    }

    /// <summary>
    /// Double-checked locking: entries is volatile and is published only after the table is fully
    /// built, so readers outside the lock never see a partial dictionary.
    /// </summary>
    private static void EnsureEntries() {
        if (entries == null) {
            lock (assembly) {
                if (entries == null) {
                    string add = gf.azv(844080620);

                    // The table is split on ':' into records, and each record on '|'. The first
                    // field names an AssemblyEntry and every later field becomes a key for it, so
                    // "A|x|y:B|z" maps x and y to one entry A and z to entry B. A repeated key
                    // makes Add throw, and a record with only a name adds no keys.
                    string[] s = add.Split(':');
                    Dictionary<string, AssemblyEntry> fa = new Dictionary<string, AssemblyEntry>(s.Length, StringComparer.Ordinal);
                    for (int x = 0; x < s.Length; x++) {
                        string[] va = s[x].Split('|');
                        AssemblyEntry vb = new AssemblyEntry(va[0]);
                        for (int vc = 1; vc < va.Length; vc++) {
                            string vd = va[vc];
                            fa.Add(vd, vb);
                        }
                    }
                    entries = fa;
                }
            }
        }
    }

    private sealed partial class AssemblyEntry {
        /// <summary>
        /// One instance is shared by every key that follows its name in the table.
        /// </summary>
        private readonly string name;
        private volatile Assembly loadedAssembly;

        internal AssemblyEntry(string a) {
            this.name = a;
        }
    }
}

internal abstract class TextLines {
    private IList<string> lines;

    /// <summary>
    /// Initialize must have run first; until then lines is null.
    /// </summary>
    public int GetCount() {
        return this.lines.Count;
    }

    public string this[int a] {
        get { return this.lines[a]; }
    }

    /// <summary>
    /// Returns null rather than a reader when there are no lines; otherwise passes this instance
    /// and the optional index to LineSplitEnumerator.
    /// </summary>
    public TextReader CreateReader(int? a) {
        if (this.lines.Count > 0)
            return new LineSplitEnumerator(this, a);
        return null;
    }

    /// <summary>
    /// Copies the sequence into a new list, so later changes to the source do not affect the stored
    /// lines; a null sequence throws.
    /// </summary>
    protected void Initialize(IEnumerable<string> a) {
        if (a == null)
            throw new ArgumentNullException(gf.azv(844072667));
        this.lines = new List<string>(a);
    }
}
