/*
 * Several independent types live here: a CSS text-decoration-skip value packed into one byte, an
 * EXIF store kept in a UUID box of JPEG 2000 metadata, a style element whose type, media and title
 * are held in fields beside its attribute collection, a signing pass over document pages, a
 * white-balance name table, an email searcher for embedded images, an indexed node base, a vCard
 * flattener, and a reader that joins UTF-16 surrogates into code points. None of them calls
 * another; each is driven by its base class or its caller.
 */
using System.Linq;

/// <summary>
/// An immutable value whose whole state is one byte, so copies, equality and hashing all work on
/// that byte.
/// </summary>
internal struct TextDecorationSkip : IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<TextDecorationSkip> {
    public const string Name = "text-decoration-skip";

    /// <summary>
    /// The top three bits hold the kind: 0 is the bare objects value, 1 none, 2 inherit, 3 initial,
    /// 4 unset, 7 a keyword list. The low five bits hold the list flags: bit 4 objects, bit 3
    /// spaces, bit 2 ink, bit 1 edges, bit 0 box-decoration.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte bits;

    private TextDecorationSkip(byte bits) {
        this.bits = bits;
    }

    /// <summary>
    /// Kind values in the byte: Objects 0x00 is kind 0, None 0x20 kind 1, Inherit 0x40 kind 2,
    /// Initial 0x60 kind 3, Unset 0x80 kind 4.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationSkip Objects = new TextDecorationSkip(0);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationSkip None = new TextDecorationSkip(0x20);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationSkip Inherit = new TextDecorationSkip(0x40);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationSkip Initial = new TextDecorationSkip(0x60);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationSkip Unset = new TextDecorationSkip(0x80);

    private byte GetKind() {
        return (byte)(bits >> 5);
    }

    private byte GetFlags() {
        return (byte)(bits & 31);
    }

    private bool IsNone() {
        return bits >> 5 == 1;
    }

    private bool IsInherit() {
        return bits >> 5 == 2;
    }

    private bool IsInitial() {
        return bits >> 5 == 3;
    }

    private bool IsUnset() {
        return bits >> 5 == 4;
    }

    /// <summary>
    /// True both for the bare value 0 and for a kind-7 list whose bit 4 is set; every other kind
    /// answers false.
    /// </summary>
    public bool SkipsObjects() {
        if (bits == 0) {
            return true;
        }
        if (GetKind() != 7) {
            return false;
        }

        return (GetFlags() >> 4) == 1;
    }

    /// <summary>
    /// Checks the flags without the kind, so 0x00 and 0xF0 (kind 7 with only bit 4) both count as
    /// objects only.
    /// </summary>
    private bool IsObjectsOnly() {
        if (bits == 0) {
            return true;
        }

        return GetFlags() == 16;
    }

    public bool SkipsSpaces() {
        if (GetKind() != 7) {
            return false;
        }

        return ((GetFlags() >> 3) & 1) == 1;
    }

    public bool SkipsInk() {
        if (GetKind() != 7) {
            return false;
        }

        return ((GetFlags() >> 2) & 1) == 1;
    }

    public bool SkipsEdges() {
        if (GetKind() != 7) {
            return false;
        }

        return ((GetFlags() >> 1) & 1) == 1;
    }

    public bool SkipsBoxDecoration() {
        if (GetKind() != 7) {
            return false;
        }

        return (GetFlags() & 1) == 1;
    }

    public string PropertyName() {
        return Name;
    }

    public bool IsValid() {
        return true;
    }

    public CssValueKind EnumerationFormat() {
        return CssValueKind.Ident;
    }

    /// <summary>
    /// A zero byte is the objects value, not an absent one, so an empty value still prints as
    /// "objects".
    /// </summary>
    public bool IsEmpty() {
        return bits == 0;
    }

    /// <summary>
    /// Kinds 2 to 4 are inherit, initial and unset; none (kind 1) is not counted.
    /// </summary>
    public bool IsCssWideKeyword() {
        return (GetKind() >= 2) && (GetKind() <= 4);
    }

    /// <summary>
    /// Single keywords return directly; a kind-7 list is built token by token with a trailing space
    /// each, then one character is cut. For example 0xEC has flags 12 (spaces and ink), so the
    /// result is "spaces ink".
    /// </summary>
    public string CanonicalizedValue() {
        if (IsEmpty()) {
            return "objects";
        }
        if (IsNone()) {
            return "none";
        }
        if (IsInherit()) {
            return "inherit";
        }
        if (IsInitial()) {
            return "initial";
        }
        if (IsUnset()) {
            return "unset";
        }

        var sb = StringBuilderPool.xwu();

        if (SkipsObjects()) {
            sb.Append("objects");
            sb.Append(' ');
        }
        if (SkipsSpaces()) {
            sb.Append("spaces");
            sb.Append(' ');
        }
        if (SkipsInk()) {
            sb.Append("ink");
            sb.Append(' ');
        }
        if (SkipsEdges()) {
            sb.Append("edges");
            sb.Append(' ');
        }
        if (SkipsBoxDecoration()) {
            sb.Append("box-decoration");
            sb.Append(' ');
        }

        // Reached only by kind 7 with no flag set: FromFlags with all five false gives 0xE0, and
        // the message then shows the byte in binary as 11100000.
        if (sb.Length == 0) {
            StringBuilderPool.xwu(sb);
            throw new System.InvalidOperationException(string.Format("Internal error - unacceptable value of 'text-decoration-skip' or bad processing: '{0}'", System.Convert.ToString(bits, 2)));
        }

        // remove whitespace from the end
        StringBuilderUtils.RemoveLast(sb, 1);

        // The one-argument xwu call is what yields the returned string from the builder.
        return StringBuilderPool.xwu(sb);
    }

    public string ToCssString(IStringAttributes options) {
        string prop = Name;
        string value = CanonicalizedValue();

        return HtmlSerializer.FormatCssDeclaration(prop, value, options);
    }

    public void WriteCss(IStringAttributes options, System.IO.TextWriter writer) {
        string prop = Name;
        string value = CanonicalizedValue();

        HtmlSerializer.WriteCssDeclaration(prop, value, options, writer);
    }

    /// <summary>
    /// Equal bytes match; otherwise the two objects-only encodings, 0x00 and 0xF0, are treated as
    /// the same value.
    /// </summary>
    public bool Equals(TextDecorationSkip other) {
        if (bits == other.bits) {
            return true;
        }

        if (IsObjectsOnly()) {
            return other.IsObjectsOnly();
        }

        return false;
    }

    /// <summary>
    /// Goes to the object overload, so it is true only when other is a boxed TextDecorationSkip
    /// that matches.
    /// </summary>
    bool System.IEquatable<IValueItem>.Equals(IValueItem other) {
        return Equals(other);
    }

    public override bool Equals(object obj) {
        if (Validator.IsNull(obj))
            return false;
        return (obj is TextDecorationSkip oth) && Equals(oth);
    }

    public override int GetHashCode() {
        return bits.GetHashCode();
    }

    public static bool operator ==(TextDecorationSkip left, TextDecorationSkip right) {
        return left.Equals(right);
    }

    public static bool operator !=(TextDecorationSkip left, TextDecorationSkip right) {
        return !left.Equals(right);
    }

    /// <summary>
    /// Objects alone maps to the shared Objects value (0x00). Any other mix sets kind 7: spaces and
    /// ink give flags 8|4=12 and byte 0xE0|12=0xEC.
    /// </summary>
    public static TextDecorationSkip FromFlags(bool obj, bool spaces, bool ink, bool edges, bool box_decoration) {
        if (obj && !spaces && !ink && !edges && !box_decoration) {
            return Objects;
        }

        byte flags = 0;
        if (obj) {
            flags |= 1 << 4;
        }
        if (spaces) {
            flags |= 1 << 3;
        }
        if (ink) {
            flags |= 1 << 2;
        }
        if (edges) {
            flags |= 1 << 1;
        }
        if (box_decoration) {
            flags |= 1 << 0;
        }

        return new TextDecorationSkip((byte)((7 << 5) | flags));
    }
}
/// <summary>
/// Exif data lives in one UUID box found by the fixed CLSID. Reading, probing and writing all use
/// that same identifier.
/// </summary>
internal sealed class ExifPackageStorage : Jpeg2000Metadata, IExifHolder {
    private static readonly System.Guid CLSID = new System.Guid("5467704a-6669-4566-7869-662d3e4a5032");

    /// <summary>
    /// Returns null when no box data is found; otherwise it parses the box bytes through ExifCodec
    /// from an in-memory stream.
    /// </summary>
    public GalnoRas.Metadata.Standards.Exif.ExifPackage Exif() {
        GalnoRas.Metadata.Standards.Exif.ExifPackage result = default;
        var data = base.ReadUuidData(CLSID);
        if (null == data)
            return null;
        using (System.IO.Stream stream = new System.IO.MemoryStream(data)) {
            var reader = new ExifCodec(stream);
            var package = reader.ReadPackage();

            result = package;
        }
        return result;
    }

    public byte[] ExifBytes() {
        return null;
    }

    public bool HasExif() {
        return base.FindUuidBox(CLSID) != null;
    }

    public void Clear() {
        _ = base.HasUuidBox(CLSID);
    }

    /// <summary>
    /// Clear runs before writing. The package is then encoded in little-endian byte order and
    /// stored under the CLSID that Exif and HasExif look up.
    /// </summary>
    public void SetExif(GalnoRas.Metadata.Standards.Exif.ExifPackage package) {
        Clear();
        byte[] data = ExifCodec.ToBytes(package, GalnoRas.Metadata.Common.ByteOrder.LittleEndian);
        base.WriteUuidBox(CLSID, data);
    }
}
/// <summary>
/// The type, media and title are held in fields, while the attribute collection carries the other
/// attributes. SyncAttributes must run to copy the fields back into the collection.
/// </summary>
internal sealed class StyleElement : TextValue, IFinalizable {
    public const string TagName = "style";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string styleType;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string media;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string title;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly string[] OtherAttributeNames = {"type", "media", "title"};

    public override string GetTagName() {
        return TagName;
    }

    /// <summary>
    /// A scoped attribute adds Flow to Metadata; with no attributes at all, or none named scoped,
    /// the element is Metadata only.
    /// </summary>
    public override ElementCategory GetNodeType() {
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(attributes) || !attributes.Contains("scoped")) {
            return ElementCategory.Metadata;
        } else {
            return ElementCategory.Metadata | ElementCategory.Flow;
        }
    }

    /// <summary>
    /// Type is always written, even when null. Media and title are removed from the collection when
    /// blank and written otherwise.
    /// </summary>
    public void SyncAttributes() {
        attributes.SetAttribute("type", this.styleType);
        if (TextDirectionHelper.IsWhiteSpaceOnly(this.media)) {
            if (attributes.Contains("media"))
                attributes.Remove("media");
        } else {
            attributes.SetAttribute("media", this.media);
        }

        if (TextDirectionHelper.IsWhiteSpaceOnly(this.title)) {
            if (attributes.Contains("title"))
                attributes.Remove("title");
        } else {
            attributes.SetAttribute("title", this.title);
        }
    }

    /// <summary>
    /// Content and the three fields are copied directly. Only attributes outside the three
    /// field-backed names are copied, so the clone's collection lacks type, media and title until
    /// SyncAttributes runs.
    /// </summary>
    protected internal override CssNodeBase CloneNode() {
        StyleElement clone = new StyleElement();
        clone.content = content;
        clone.styleType = styleType;
        clone.media = media;
        clone.title = title;

        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), OtherAttributeNames);

        return clone;
    }

    public string GetStyleType() {
        return styleType;
    }

    /// <summary>
    /// A blank value falls back to "text/css", whereas blank media or title become null.
    /// </summary>
    public void SetStyleType(string value) {
        if (TextDirectionHelper.IsWhiteSpaceOnly(value)) {
            styleType = "text/css";
            return;
        }
        styleType = value;
    }

    public string GetMedia() {
        return media;
    }

    public void SetMedia(string value) {
        if (TextDirectionHelper.IsWhiteSpaceOnly(value)) {
            media = null;
            return;
        }
        media = value;
    }

    public string GetTitle() {
        return title;
    }

    public void SetTitle(string value) {
        if (TextDirectionHelper.IsWhiteSpaceOnly(value)) {
            title = null;
            return;
        }
        title = value;
    }

    /// <summary>
    /// With null or empty attributes the element keeps null fields. Unlike SetStyleType, a blank
    /// type here leaves styleType null rather than "text/css". The three names go to the fields,
    /// and only the rest are copied.
    /// </summary>
    internal static StyleElement FromAttributes(AttributeCollection2 attributes) {
        StyleElement s = new StyleElement();

        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(attributes)) {
            return s;
        }

        string type = attributes.GetValue("type");
        if (!TextDirectionHelper.IsWhiteSpaceOnly(type)) {
            s.styleType = type;
        }

        string media = attributes.GetValue("media");
        if (!TextDirectionHelper.IsWhiteSpaceOnly(media)) {
            s.media = media;
        }

        string title = attributes.GetValue("title");
        if (!TextDirectionHelper.IsWhiteSpaceOnly(title)) {
            s.title = title;
        }

        AttributeCollection2.CopyExcept(attributes, s.GetAttributes(), OtherAttributeNames);

        return s;
    }
}
/// <summary>
/// Walks every sign option over the pages of a DraneZo document, reports progress and stops early
/// on cancellation.
/// </summary>
internal sealed class PdfSignatureHandler3 : TypeCache<PdfSignatureHandler3>, ISigner {
    public void Sign(SignedDocumentProcessor works) {
        GalnoRas.Signature.Options.SignOptions options = default;

        // Documents that are not DraneZo documents are left unsigned, with no error.
        DraneZo.Document document = works.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as DraneZo.Document;
        if (document == null)
            return;
        // Each option from brwr() is handled in turn; null entries are skipped but still reach the
        // cancellation check.
        foreach (var signOptions in works.GetSignOptions().brwr()) {
            options = signOptions;

            if (options != null) {
                try {
                    // Page indices come from the option, bounded by the page count. The method is
                    // called when a page's Number differs from the option's PageNumber, and a
                    // false progress result stops this option's page loop.
                    foreach (int i in options.GetPageNumbers(document.Pages.Count)) {
                        if (document.Pages[i].Number != options.PageNumber)
                            options.__nd9d569c3bbecd94d441ddc70();

                        if (!works.RaiseProcessProgress())
                            break;
                    }
                } finally {
                    // Runs once more for each non-null option even if the page loop throws or
                    // breaks.
                    options.__nd9d569c3bbecd94d441ddc70();
                }
            }

            // Cancellation is checked only between options, so the current option's page walk
            // finishes first.
            if (works.GetIsCanceled()) {
                break;
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor works, GalnoRas.Signature.Options.SignOptions options) {
    }
}
/// <summary>
/// Maps the integer codes 0 and 1 to their display names for the enum interpreter base.
/// </summary>
internal sealed class WhiteBalancePresets : EnumValueInterpreter3<int> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> names = new System.Collections.Generic.Dictionary<int, string>() {
        {0, "EOS Original"},
        {1, "Neutral"},
    };
}
/// <summary>
/// Narrows the email searcher to embedded objects: it reports EmbeddedImages, lists
/// content.EmbeddedObjects, and wraps each one as a possible watermark.
/// </summary>
internal sealed class EmailEmbeddedImageSearch : EmailSearcher {
    protected override GalnoRas.Watermark.Search.Objects.EmailSearchableObjects GetSearchableObjects() {
        return GalnoRas.Watermark.Search.Objects.EmailSearchableObjects.EmbeddedImages;
    }

    protected override IReadableList<GalnoRas.Watermark.Contents.Email.EmailAttachmentBase> GetAttachments(GalnoRas.Watermark.Contents.Email.EmailContent content) {
        return content.EmbeddedObjects;
    }

    protected override GalnoRas.Watermark.Search.PossibleWatermark SearchAttachment(GalnoRas.Watermark.Contents.Email.EmailContent content, GalnoRas.Watermark.Contents.Email.EmailAttachmentBase searchable) {
        // The cast throws InvalidCastException if an attachment in the list is not an
        // EmailEmbeddedObject.
        return new GalnoRas.Watermark.Search.Watermarks.EmailEmbeddedImagePossibleWatermark(content, (GalnoRas.Watermark.Contents.Email.EmailEmbeddedObject)searchable);
    }
}
/// <summary>
/// Base for nodes that keep a fixed index from construction and write themselves through Visit.
/// </summary>
internal abstract class IndexedNode {
    private readonly int index;

    [MarkerAttribute2(true)]
    public abstract void Visit(PdfWriter writer);

    protected IndexedNode(int res) {
        index = res;
    }

    public int GetIndex() {
        return index;
    }
}
// The vCard data schema: https://tools.ietf.org/html/rfc2426
internal sealed class VCardRecord2 {
    private readonly string givenName;

    private readonly string familyName;

    private readonly string _displayName;

    private readonly string organizationTitle;

    private readonly string organisation;

    private readonly string deliveryAddresses;

    private readonly string emails;
    private readonly string telephones;

    public VCardRecord2(string givenName, string familyName, string displayName, string organizationTitle, string organisation, string deliveryAddresses, string emails, string telephones)
    {
        this.givenName = givenName;
        this.familyName = familyName;
        _displayName = displayName;
        this.organizationTitle = organizationTitle;
        this.organisation = organisation;
        this.deliveryAddresses = deliveryAddresses;
        this.emails = emails;
        this.telephones = telephones;
    }

    public string GetGivenName() {
        return givenName;
    }

    public string GetFamilyName() {
        return familyName;
    }

    public string GetDisplayName() {
        return _displayName;
    }

    public string GetOrganizationTitle() {
        return organizationTitle;
    }

    public string GetOrganization() {
        return organisation;
    }

    public string GetDeliveryAddresses() {
        return deliveryAddresses;
    }

    public string GetEmails() {
        return emails;
    }

    public string GetTelephones() {
        return telephones;
    }

    /// <summary>
    /// One record per contact in input order; an empty list gives an empty result.
    /// </summary>
    public static System.Collections.Generic.List<VCardRecord2> FromContacts(System.Collections.Generic.List<Aspose.Email.PersonalInfo.VCard.VCardContact> vcards) {
        Aspose.Email.PersonalInfo.VCard.VCardContact first = default;
        System.Collections.Generic.List<VCardRecord2> result = new System.Collections.Generic.List<VCardRecord2>();
        foreach (Aspose.Email.PersonalInfo.VCard.VCardContact vcard in vcards)
        {
            first = vcard;
            // A contact without identification info gets "" for given, family and display names;
            // one without an organization gets "" for title and organization.
            string givenName = (null != first.IdentificationInfo) ? first.IdentificationInfo.FullName.GivenName : "";
            // Multi-valued fields are joined with ';' in their listed order, for example two
            // telephone numbers 123 and 456 become "123;456", and none gives "".
            VCardRecord2 vcardContact = new VCardRecord2(
                givenName,
                (null != first.IdentificationInfo) ? first.IdentificationInfo.FullName.FamilyName : "",
                (null != first.IdentificationInfo) ? first.IdentificationInfo.DisplayName : "",
                (null != first.Organization) ? first.Organization.Title : "",
                (null != first.Organization) ? first.Organization.Organization : "",
                string.Join(";", first.DeliveryAddresses.Select((Aspose.Email.PersonalInfo.VCard.VCardDeliveryAddress address) => address.Address).ToArray()),
                string.Join(";", first.Emails.Select((Aspose.Email.PersonalInfo.VCard.VCardEmail email) => email.Address).ToArray()),
                string.Join(";", first.TelephoneNumbers.Select((Aspose.Email.PersonalInfo.VCard.VCardTelephoneNumber phone) => phone.Number).ToArray())
            );
            result.Add(vcardContact);
        }

        return result;
    }
}
/// <summary>
/// Turns a UTF-16 char stream into code points by holding a high surrogate until its low half
/// arrives.
/// </summary>
internal sealed class CodePointReader {
    private readonly CharSource source;

    /// <summary>
    /// Set while a high surrogate waits for its pair. The loop only leaves with it set when the
    /// stream ends, so it can carry over into the next call.
    /// </summary>
    private bool pendingHighSurrogate;

    /// `char` is UTF-16-encoded so can yield surrogates to be joined later
    private char highSurrogate = '0';

    public CodePointReader(CharSource contents) {
        this.source = contents;
    }

    /// <summary>
    /// Returns -1 at end of stream, otherwise one code point. For example 0xD83D followed by 0xDE00
    /// gives 0x1F600, while a low surrogate with no high before it is skipped.
    /// </summary>
    public int ReadCodePoint() {
        while (true) {
            int value = source.ReadChar();
            if (value < 0) {
                // EOS
                return -1;
            }

            char optr = (char) value;

            // A high surrogate is waiting from earlier in this or an earlier call.
            if (pendingHighSurrogate) {
                // completion of pair is stuck at last call

                if (char.IsHighSurrogate(optr)) {
                    // A second high surrogate replaces the waiting one, which is dropped without
                    // output.
                    highSurrogate = optr;

                    continue; // repeat
                } else if (char.IsLowSurrogate(optr)) {
                    pendingHighSurrogate = false;

                    return char.ConvertToUtf32(highSurrogate, optr);
                } else {
                    // A plain char after a high surrogate is returned as is, and the waiting high
                    // surrogate is dropped.
                    pendingHighSurrogate = false;

                    return optr;
                }
            } else {
                if (char.IsHighSurrogate(optr)) {
                    pendingHighSurrogate = true;
                    highSurrogate = optr;

                    continue; // repeat
                } else if (char.IsLowSurrogate(optr)) {
                    // dangling
                    continue; // repeat
                } else {
                    return optr;
                }
            }
        }
    }
}
