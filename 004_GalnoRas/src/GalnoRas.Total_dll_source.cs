/*
 * Gathers separate helper types with no shared state. A disk store keeps numbered streams as files
 * under a "Source" folder. A subject key identifier value is built from raw bytes, octets or a
 * hashed key pair. A vertical-align value maps small kind codes to keywords or a length and back.
 * An attribute selector renders itself as bracketed selector text. A workbook sign handler loops
 * over worksheets for each set of sign options. The rest are plain holders, a row locator and
 * named factory methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using ZenbeMex;
using ZenbeMex.Tables;
using GalnoRas.Signature.Options;

/// <summary>
/// Keeps every stream as one file per integer id inside the root folder chosen at construction.
/// </summary>
internal sealed class DiskFileStore : IStreamProvider2
{
  private readonly string rootPath;

  /// <summary>
  /// The root is always the "Source" subfolder of the given path, not the path itself.
  /// </summary>
  public DiskFileStore(string path)
  {
    this.rootPath = GetSourcePath(path);
  }

  /// <summary>
  /// Reads an existing file only; it creates neither folder nor file, so an id never written
  /// through CreateStream makes File.OpenRead throw.
  /// </summary>
  public Stream OpenStream(int id)
  {
    return File.OpenRead(GetFilePath(this.rootPath, id));
  }

  /// <summary>
  /// The root folder is created on first write, and File.Create replaces any file already stored
  /// under the same id.
  /// </summary>
  public Stream CreateStream(int id)
  {
    if (!Directory.Exists(this.rootPath))
      Directory.CreateDirectory(this.rootPath);
    return File.Create(GetFilePath(this.rootPath, id));
  }

  /// <summary>
  /// Disposes the stream it is handed, closing the file that OpenStream or CreateStream opened.
  /// </summary>
  public void SetStream(Stream stream)
  {
    stream.Dispose();
  }

  /// <summary>
  /// Copies the stored file for the id into the given directory, creating that directory first and
  /// overwriting a copy already there; the target name is built directly in the directory, with no
  /// "Source" subfolder added.
  /// </summary>
  public void OpenNamedStream(string directory, int id)
  {
    if (!Directory.Exists(directory))
      Directory.CreateDirectory(directory);
    File.Copy(GetFilePath(this.rootPath, id), GetFilePath(directory, id), true);
  }

  public static string GetSourcePath(string path)
  {
    return Path.Combine(path, "Source");
  }

  /// <summary>
  /// The invariant culture keeps the name free of locale digit formats, so id 42 under "C:\data"
  /// gives "C:\data\Source\42.dat" once the root has been applied.
  /// </summary>
  public static string GetFilePath(string path, int id)
  {
    return Path.Combine(path, id.ToString(CultureInfo.InvariantCulture) + ".dat");
  }
}

/// <summary>
/// Holds six integers and a parent that are set once in the constructor; the setters are private,
/// so the values cannot change afterwards.
/// </summary>
internal sealed class LayoutOptions
{
  private int depth;
  private int offset;
  private int padding;
  private int spacing;
  private int margin;
  private int limit;
  private CipherParameters3 parent;

  public LayoutOptions(int depth, int offset, int padding, int spacing, int margin, int limit, CipherParameters3 parent)
  {
    this.SetDepth(depth);
    this.SetOffset(offset);
    this.SetPadding(padding);
    this.SetSpacing(spacing);
    this.SetMargin(margin);
    this.SetLimit(limit);
    this.SetParent(parent);
  }

  public int GetDepth() => this.depth;

  private void SetDepth(int value) => this.depth = value;

  public int GetOffset() => this.offset;

  private void SetOffset(int value) => this.offset = value;

  public int GetPadding() => this.padding;

  private void SetPadding(int value) => this.padding = value;

  public int GetSpacing() => this.spacing;

  private void SetSpacing(int value) => this.spacing = value;

  public int GetMargin() => this.margin;

  private void SetMargin(int value) => this.margin = value;

  public int GetLimit() => this.limit;

  private void SetLimit(int value) => this.limit = value;

  public CipherParameters3 GetParent() => this.parent;

  private void SetParent(CipherParameters3 value) => this.parent = value;
}

/// <summary>
/// Finds the table row that holds the content of the current layout entity.
/// </summary>
internal sealed class TableRowLocator : LayoutEntity2
{
  public Row CurrentRow()
  {
    // The cast yields null when GetContentNode finds no row.
    return (Row) this.GetContentNode();
  }

  /// <summary>
  /// Returns null when no row is found, rather than failing on the missing row.
  /// </summary>
  public Table ParentTable()
  {
    if (this.CurrentRow() == null)
      return null;
    return this.CurrentRow().ParentTable;
  }

  /// <summary>
  /// Walks from the entity to its parent's first line and that line's parent to reach a paragraph,
  /// then returns the nearest Row ancestor of that paragraph, or null when the line has no parent
  /// or no paragraph is found.
  /// </summary>
  public override Node GetContentNode()
  {
    Paragraph paragraph = this.GetEntity().GetParent().GetFirstLine().GetParent() != null
      ? this.GetEntity().GetParent().GetFirstLine().GetParent().GetParagraph()
      : null;
    if (paragraph == null)
      return null;
    return paragraph.GetAncestor(NodeType.Row);
  }
}

/// <summary>
/// Holds a list of page strings that subclasses fill through SetItems; SetItems must run before
/// Count, the indexer or CreateReader is used, since the list is null until then.
/// </summary>
internal abstract class PageSequence
{
  private IList<string> pages;

  public int Count()
  {
    return this.pages.Count;
  }

  public string this[int index]
  {
    get { return this.pages[index]; }
  }

  /// <summary>
  /// Returns null instead of a reader when there are no pages; otherwise the reader walks this
  /// sequence starting from the optional page index.
  /// </summary>
  public TextReader CreateReader(int? pageIndex)
  {
    if (this.pages.Count == 0)
      return null;
    return new SourceLineEnumerator(this, pageIndex);
  }

  protected void SetItems(IEnumerable<string> items)
  {
    if (items == null)
      throw new ArgumentNullException("pages");
    // Copies the items into a new list, so later changes to the caller's collection do not reach
    // this sequence.
    this.pages = new List<string>(items);
  }
}

/// <summary>
/// Wraps the key identifier bytes and writes them out as binary content through GetContent.
/// </summary>
internal class SubjectKeyIdentifierValue : AsnEncodable
{
  private readonly byte[] keyId;

  /// <summary>
  /// The array is kept as given, and GetKeyBytes returns the same array, so changing it changes
  /// this identifier.
  /// </summary>
  public SubjectKeyIdentifierValue(byte[] keyId)
  {
    if (keyId == null)
      throw new ArgumentNullException("keyID");
    this.keyId = keyId;
  }

  /// <summary>
  /// Stores the encoded form of the octets, as produced by GetEncoded.
  /// </summary>
  public SubjectKeyIdentifierValue(DerOctets2 octets)
  {
    this.keyId = octets.GetEncoded();
  }

  /// <summary>
  /// The identifier is the full digest of the key pair's second part, worked out by GetDigest.
  /// </summary>
  public SubjectKeyIdentifierValue(KeyParameterPair2 keyInfo)
  {
    this.keyId = GetDigest(keyInfo);
  }

  public static SubjectKeyIdentifierValue FromExtension(Asn1TaggedObject obj, bool explicitly)
  {
    return FromObject(DerOctets2.GetInstance(obj, explicitly));
  }

  /// <summary>
  /// Picks a constructor by runtime type; an existing identifier is returned as is, and a ScopeKey
  /// is first parsed into an extension value and then sent through this method again; any other
  /// type throws ArgumentException.
  /// </summary>
  public static SubjectKeyIdentifierValue FromObject(object obj)
  {
    if (obj is SubjectKeyIdentifierValue)
      return (SubjectKeyIdentifierValue) obj;
    if (obj is KeyParameterPair2)
      return new SubjectKeyIdentifierValue((KeyParameterPair2) obj);
    if (obj is DerOctets2)
      return new SubjectKeyIdentifierValue((DerOctets2) obj);
    if (obj is ScopeKey)
      return FromObject(ScopeKey.ParseExtension((ScopeKey) obj));
    throw new ArgumentException("Invalid SubjectKeyIdentifier: " + obj.GetType().Name);
  }

  public byte[] GetKeyBytes()
  {
    return this.keyId;
  }

  public override PdfObject GetContent()
  {
    return new BinaryPartWriter(this.keyId);
  }

  public static SubjectKeyIdentifierValue FromPublicKeyInfo(KeyParameterPair2 keyInfo)
  {
    return new SubjectKeyIdentifierValue(keyInfo);
  }

  /// <summary>
  /// Keeps only the last eight digest bytes, then rewrites the top four bits of the first byte to
  /// 0100.
  /// </summary>
  public static SubjectKeyIdentifierValue CreateFromHash(KeyParameterPair2 keyInfo)
  {
    byte[] digest = GetDigest(keyInfo);
    byte[] id = new byte[8];
    Array.Copy(digest, digest.Length - 8, id, 0, id.Length);
    // Clearing the high nibble and then or-ing in 64 turns a first byte of 0xFF into 0x0F and then
    // 0x4F, so the top four bits always read 0100.
    id[0] &= 15;
    id[0] |= 64;
    return new SubjectKeyIdentifierValue(id);
  }

  /// <summary>
  /// Sizes the result from the hasher's GetPosition, feeds it the bytes of the key pair's second
  /// part, and reads the hash into the result from offset zero.
  /// </summary>
  private static byte[] GetDigest(KeyParameterPair2 keyInfo)
  {
    IByteStream digest = new Sha1Hasher();
    byte[] result = new byte[digest.GetPosition()];
    byte[] bytes = keyInfo.GetSecond().GetBytes();
    digest.WriteBytes(bytes, 0, bytes.Length);
    digest.ReadBytes(result, 0);
    return result;
  }
}

[LabelAttribute2("For ZIP on Java we use a completely different implementation.")]
internal sealed partial class ZipArchiveFactory : ProgressEventArgs
{
  /// <summary>
  /// Each factory method picks a different entry kind and sets only the fields that kind uses; here
  /// the level is stored through SetCount.
  /// </summary>
  internal static ZipArchiveFactory CreateWithLevel(string name, int level)
  {
    ZipArchiveFactory archive = new ZipArchiveFactory(name, ArchiveEntryKind.Sized);
    archive.SetCount(level);
    return archive;
  }

  internal static ZipArchiveFactory CreateWithEntryAndLevel(string name, CompressionMethod3 method, int level)
  {
    ZipArchiveFactory archive = new ZipArchiveFactory(name, ArchiveEntryKind.Compressed);
    archive.SetCount(level);
    archive.SetMethod(method);
    return archive;
  }

  internal static ZipArchiveFactory Create(string name)
  {
    return new ZipArchiveFactory(name, ArchiveEntryKind.Named);
  }

  /// <summary>
  /// Sets method, size and offset but no level, unlike the two factories that take a level.
  /// </summary>
  internal static ZipArchiveFactory CreateWithTimestamps(string name, CompressionMethod3 method, long size, long offset)
  {
    ZipArchiveFactory archive = new ZipArchiveFactory(name, ArchiveEntryKind.Timestamped);
    archive.SetMethod(method);
    archive.SetSize(size);
    archive.SetOffset(offset);
    return archive;
  }

  internal static ZipArchiveFactory CreateEmpty(string name)
  {
    return new ZipArchiveFactory(name, ArchiveEntryKind.Empty);
  }
}

/// <summary>
/// Matches elements by an attribute name and, for every relation except AttributeNameIsSet, an
/// attribute value.
/// </summary>
internal sealed class AttributeSelector3 : IIdentifierItem, IEquatableLink, IEquatable<IEquatableLink>, IEquatable<AttributeSelector3>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string name;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string value;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly AttributeMatchMode relation;

  /// <summary>
  /// Rejects a null, empty or whitespace name; a null value is allowed only with
  /// AttributeNameIsSet, since the other relations print the value.
  /// </summary>
  public AttributeSelector3(string name, string value, AttributeMatchMode relation)
  {
    if (TextDirectionAlt.IsNullOrWhiteSpace(name))
      throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", (object) "Attribute name"));
    this.name = name;
    if (relation != AttributeMatchMode.AttributeNameIsSet)
    {
      if (value == null)
        throw new ArgumentNullException("attributeValue", string.Format("Attribute value cannot be NULL, because attribute relation type is not a 'AttributeNameIsSet', but rather a '{0}'", (object) relation.ToString()));
    }
    this.value = value;
    this.relation = relation;
  }

  public string GetName() => this.name;

  public string GetValue() => this.value;

  public AttributeMatchMode GetRelation() => this.relation;

  /// <summary>
  /// Builds the selector text from the relation, so name "lang", value "en" with ValueIsOrPrefix
  /// gives lang|="en"; a relation with no case here throws InvalidEnumArgumentException.
  /// </summary>
  public string Identifier()
  {
    switch (this.relation)
    {
      case AttributeMatchMode.AttributeNameIsSet:
        return this.name;
      case AttributeMatchMode.AttributeAndValue:
        return string.Format("{0}=\"{1}\"", this.name, this.value);
      case AttributeMatchMode.OneValueInList:
        return string.Format("{0}~=\"{1}\"", this.name, this.value);
      case AttributeMatchMode.ValueSubstring:
        return string.Format("{0}*=\"{1}\"", this.name, this.value);
      case AttributeMatchMode.ValueIsOrPrefix:
        return string.Format("{0}|=\"{1}\"", this.name, this.value);
      case AttributeMatchMode.ValueStart:
        return string.Format("{0}^=\"{1}\"", this.name, this.value);
      case AttributeMatchMode.ValueEnd:
        return string.Format("{0}$=\"{1}\"", this.name, this.value);
    }
    throw new InvalidEnumArgumentException("_relation", (int) this.relation, this.relation.GetType());
  }

  /// <summary>
  /// Wraps the identifier in brackets, giving [lang|="en"] for the example above.
  /// </summary>
  public override string ToString() => "[" + this.Identifier() + "]";

  public PackedQuad Link() => PackedQuad.Attribute;

  public bool Equals(IEquatableLink other)
  {
    return new SelectorEqualityComparer().Equals(this, other);
  }

  public bool Equals(AttributeSelector3 other)
  {
    return SelectorEqualityComparer.AreEqual((IIdentifierItem) this, (IIdentifierItem) other);
  }
}

/// <summary>
/// Holds the presentation document passed in at construction for subclasses, which do their output
/// in Render.
/// </summary>
internal abstract class ElementBase4
{
  private PresentationDocument inner;

  public abstract void Render();

  protected ElementBase4(PresentationDocument inner)
  {
    this.SetInner(inner);
  }

  protected PresentationDocument GetInner() => this.inner;

  private void SetInner(PresentationDocument value) => this.inner = value;
}

/// <summary>
/// Stores one vertical-align value as a kind code: 0 to 7 are the position keywords, 8 means a
/// length, and 9 to 11 are inherit, initial and unset.
/// </summary>
internal struct VerticalAlign2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<VerticalAlign2>
{
  public const string Name = "vertical-align";
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte kind;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly CssLength2 length;

  /// <summary>
  /// Keyword values carry an empty length, so equality and hashing of two keyword values depend
  /// only on the kind.
  /// </summary>
  private VerticalAlign2(byte kind)
  {
    this.kind = kind;
    this.length = CssLength2.Empty;
  }

  /// <summary>
  /// A length always gets kind 8, the only kind for which GetLength succeeds.
  /// </summary>
  private VerticalAlign2(CssLength2 length)
  {
    this.kind = 8;
    this.length = length;
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly VerticalAlign2 Baseline = new VerticalAlign2((byte) 0);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly VerticalAlign2 Sub = new VerticalAlign2((byte) 1);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly VerticalAlign2 Super = new VerticalAlign2((byte) 2);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly VerticalAlign2 TextTop = new VerticalAlign2((byte) 3);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly VerticalAlign2 TextBottom = new VerticalAlign2((byte) 4);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly VerticalAlign2 Middle = new VerticalAlign2((byte) 5);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly VerticalAlign2 Top = new VerticalAlign2((byte) 6);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly VerticalAlign2 Bottom = new VerticalAlign2((byte) 7);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly VerticalAlign2 Inherit = new VerticalAlign2((byte) 9);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly VerticalAlign2 Initial = new VerticalAlign2((byte) 10);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly VerticalAlign2 Unset = new VerticalAlign2((byte) 11);

  public string Version() => Name;

  public bool IsDeprecated() => false;

  public ValueKind Origin() => ValueKind.Standard;

  /// <summary>
  /// True only for the baseline kind, 0.
  /// </summary>
  public bool HashKey() => this.kind == 0;

  /// <summary>
  /// True only for the inherit, initial and unset kinds, 9 to 11.
  /// </summary>
  public bool IsStable() => this.kind >= 9 && this.kind <= 11;

  public bool IsLength() => this.kind == 8;

  public CssLength2 GetLength()
  {
    if (!this.IsLength())
      throw new InvalidOperationException("Current value is not a length-defined");
    return this.length;
  }

  /// <summary>
  /// Turns the kind back into its keyword text, or for kind 8 into the length's own text; a kind
  /// outside 0 to 11 throws.
  /// </summary>
  public string Revision()
  {
    switch (this.kind)
    {
      case 0:
        return "baseline";
      case 1:
        return "sub";
      case 2:
        return "super";
      case 3:
        return "text-top";
      case 4:
        return "text-bottom";
      case 5:
        return "middle";
      case 6:
        return "top";
      case 7:
        return "bottom";
      case 8:
        return this.length.ToString();
      case 9:
        return "inherit";
      case 10:
        return "initial";
      case 11:
        return "unset";
      default:
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", (object) this.kind));
    }
  }

  /// <summary>
  /// Both overloads write a declaration named vertical-align with the text from Revision as its
  /// value.
  /// </summary>
  public string Serialize(FormatOptions options)
  {
    return CssWriter.WriteDeclaration(Name, this.Revision(), options);
  }

  public void Serialize(FormatOptions options, TextWriter writer)
  {
    CssWriter.WriteDeclaration(Name, this.Revision(), options, writer);
  }

  public bool Equals(VerticalAlign2 other)
  {
    if (this.kind != other.kind)
      return false;
    return this.length == other.length;
  }

  /// <summary>
  /// Goes through the object overload, so any item that is not a VerticalAlign2 compares unequal.
  /// </summary>
  bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
  {
    return this.Equals((object) other);
  }

  public override bool Equals(object obj)
  {
    if (obj == null)
      return false;
    if (!(obj is VerticalAlign2))
      return false;
    return this.Equals((VerticalAlign2) obj);
  }

  /// <summary>
  /// Mixes the kind into the length hash, so kind 2 gives 2 * 397 = 794, then xor with the length's
  /// hash.
  /// </summary>
  public override int GetHashCode()
  {
    return this.kind.GetHashCode() * 397 ^ this.length.GetHashCode();
  }

  public static bool operator ==(VerticalAlign2 left, VerticalAlign2 right)
  {
    return left.Equals(right);
  }

  public static bool operator !=(VerticalAlign2 left, VerticalAlign2 right)
  {
    return !left.Equals(right);
  }

  public static VerticalAlign2 FromLength(CssLength2 length)
  {
    return new VerticalAlign2(length);
  }

  /// <summary>
  /// Matches the eight position keywords ignoring case; whitespace-only text and any other word,
  /// inherit, initial and unset included, give null.
  /// </summary>
  public static VerticalAlign2? TryFromKeyword(string keyword)
  {
    if (TextDirectionHelper.IsWhiteSpaceOnly(keyword))
      return new VerticalAlign2?();
    if ("baseline".Equals(keyword, StringComparison.OrdinalIgnoreCase))
      return new VerticalAlign2?(Baseline);
    if ("sub".Equals(keyword, StringComparison.OrdinalIgnoreCase))
      return new VerticalAlign2?(Sub);
    if ("super".Equals(keyword, StringComparison.OrdinalIgnoreCase))
      return new VerticalAlign2?(Super);
    if ("text-top".Equals(keyword, StringComparison.OrdinalIgnoreCase))
      return new VerticalAlign2?(TextTop);
    if ("text-bottom".Equals(keyword, StringComparison.OrdinalIgnoreCase))
      return new VerticalAlign2?(TextBottom);
    if ("middle".Equals(keyword, StringComparison.OrdinalIgnoreCase))
      return new VerticalAlign2?(Middle);
    if ("top".Equals(keyword, StringComparison.OrdinalIgnoreCase))
      return new VerticalAlign2?(Top);
    if ("bottom".Equals(keyword, StringComparison.OrdinalIgnoreCase))
      return new VerticalAlign2?(Bottom);
    return new VerticalAlign2?();
  }
}

/// <summary>
/// Runs over the worksheets of a workbook once for each set of sign options.
/// </summary>
internal sealed class WorkbookSignatureHandler : TypeCache<WorkbookSignatureHandler>, ISigner
{
  public void Sign(SignedDocumentProcessor processor)
  {
    // Returns without work when the inner document is not a workbook.
    Aspose.Cells.Workbook workbook = processor.GetDocument().GetInnerDocument() as Aspose.Cells.Workbook;
    if (workbook == null)
      return;
    foreach (SignOptions options in processor.GetSignOptions().GetItems())
    {
      if (options != null)
      {
        try
        {
          // Page numbers are limited by the worksheet count; a worksheet whose index is not
          // PageNumber - 1 resets the options, so PageNumber 3 matches index 2.
          foreach (int index in options.GetPageNumbers(workbook.Worksheets.Count))
          {
            if (workbook.Worksheets[index].Index != options.PageNumber - 1)
              options.ResetState();
            // A false result from the progress report ends the loop over worksheets for these
            // options.
            if (!processor.RaiseProcessProgress())
              break;
          }
        }
        finally
        {
          // The finally block resets the options even when the loop throws or stops early.
          options.ResetState();
        }
      }
      // Cancellation is checked after each set of options, including null ones, and ends the whole
      // run.
      if (processor.GetIsCanceled())
        return;
    }
  }

  public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
  {
  }
}
