/// <summary>
/// Collects several independent helpers: an X.509 authority key identifier, a CSS list-style-type
/// parser, an overflow keyword value, per-field state flags, a conversion catalog, a stream-backed
/// document and an RSA cipher. AuthorityKeyIdentifier can be read from a sequence of implicitly
/// tagged fields 0 to 2, built from a public key whose bytes are hashed with Sha1Hasher, or built
/// from given identifier, issuer and serial values. Its GetContent writes back only the fields that
/// are set, each under the same tag number it was read from. StreamDocument's deserializing
/// constructor reads the extension and then the content in the same order that WriteSourceKind
/// writes them. RsaCipher has to be configured before FilterBytes, which otherwise throws.
/// </summary>
internal class AuthorityKeyIdentifier : AsnEncodable {
    internal readonly DerOctets2 KeyIdentifier;
    internal readonly GeneralNames CertIssuer;
    internal readonly OctetStringWrapper CertSerialNumber;
    protected internal AuthorityKeyIdentifier(EncodableSequence sequence) {
        // Each element is cast to Asn1TaggedObject, so any untagged element fails the cast. An
        // empty sequence leaves all three fields null. A repeated tag overwrites the value read
        // earlier.
        foreach (Asn1TaggedObject tagged in sequence) {
            // The value returned by Size() picks the field: 0 is the key identifier, 1 the issuer
            // names and 2 the serial number. The false argument reads each one as implicitly
            // tagged, which matches the false flag that GetContent writes.
            switch (tagged.Size()) {
            case 0:
                KeyIdentifier = DerOctets2.GetInstance(tagged, false);
                break;
            case 1:
                CertIssuer = GeneralNames.GetInstance(tagged, false);
                break;
            case 2:
                CertSerialNumber = OctetStringWrapper.GetInstance(tagged, false);
                break;
            // Any other tag number rejects the whole sequence, so nothing partly built is
            // returned.
            default:
                throw new System.ArgumentException("illegal tag");
            }
        }
    }
    public AuthorityKeyIdentifier(KeyParameterPair2 publicKeyInfo) {
        // The key identifier is a hash of the public key's bytes. The result buffer is sized from
        // the hasher's GetPosition before writing, and ReadBytes then fills it from offset 0.
        IByteStream digest = new Sha1Hasher();
        byte[] result = new byte[digest.GetPosition()];
        byte[] keyBytes = publicKeyInfo.GetSecond().GetBytes();
        digest.WriteBytes(keyBytes, 0, keyBytes.Length);
        digest.ReadBytes(result, 0);
        KeyIdentifier = new BinaryPartWriter(result);
    }
    public AuthorityKeyIdentifier(KeyParameterPair2 publicKeyInfo, GeneralNames name, BigNumber serialNumber) {
        IByteStream digest = new Sha1Hasher();
        byte[] result = new byte[digest.GetPosition()];
        byte[] keyBytes = publicKeyInfo.GetSecond().GetBytes();
        digest.WriteBytes(keyBytes, 0, keyBytes.Length);
        digest.ReadBytes(result, 0);
        KeyIdentifier = new BinaryPartWriter(result);
        CertIssuer = name;
        CertSerialNumber = new OctetStringWrapper(serialNumber);
    }
    /// <summary>
    /// The result has no key identifier and names the certificate only by issuer and serial. The
    /// issuer is rebuilt from the content of name rather than stored as given.
    /// </summary>
    public AuthorityKeyIdentifier(GeneralNames name, BigNumber serialNumber) {
        KeyIdentifier = null;
        CertIssuer = GeneralNames.GetInstance((object)name.GetContent());
        CertSerialNumber = new OctetStringWrapper(serialNumber);
    }
    public AuthorityKeyIdentifier(byte[] keyIdentifier) {
        KeyIdentifier = new BinaryPartWriter(keyIdentifier);
        CertIssuer = null;
        CertSerialNumber = null;
    }
    public AuthorityKeyIdentifier(byte[] keyIdentifier, GeneralNames name, BigNumber serialNumber) {
        KeyIdentifier = new BinaryPartWriter(keyIdentifier);
        CertIssuer = GeneralNames.GetInstance((object)name.GetContent());
        CertSerialNumber = new OctetStringWrapper(serialNumber);
    }
    public static AuthorityKeyIdentifier GetInstance(Asn1TaggedObject obj, bool explicitly) {
        // The tagged object is first turned into a sequence, using the explicit or implicit
        // reading chosen by the caller, and is then dispatched through the object overload.
        return GetInstance((object)EncodableSequence.FromParser(obj, explicitly));
    }
    /// <summary>
    /// An existing instance is returned as is. A sequence is parsed. A ScopeKey is first unwrapped
    /// with ParseExtension and the result is passed through this method again.
    /// </summary>
    public static AuthorityKeyIdentifier GetInstance(object obj) {
        if (obj is AuthorityKeyIdentifier) {
            return (AuthorityKeyIdentifier)obj;
        }
        if (obj is EncodableSequence) {
            return new AuthorityKeyIdentifier((EncodableSequence)obj);
        }
        if (obj is ScopeKey) {
            return GetInstance((object)ScopeKey.ParseExtension((ScopeKey)obj));
        }
        throw new System.ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }
    public byte[] GetKeyIdentifier() {
        // Returns null when the identifier is absent rather than an empty array, so callers can
        // tell the two cases apart.
        if (KeyIdentifier == null) {
            return null;
        }
        return KeyIdentifier.GetEncoded();
    }
    public GeneralNames GetCertIssuer() {
        return CertIssuer;
    }
    public BigNumber GetCertSerialNumber() {
        if (CertSerialNumber == null) {
            return null;
        }
        return CertSerialNumber.ToBigInteger();
    }
    public override PdfObject GetContent() {
        // Fields are added in tag order 0, 1, 2 and null fields are left out. For example, an
        // identifier built only from a byte array encodes as a sequence holding a single entry
        // with tag 0.
        ItemList items = new ItemList(new AsnEncodable[0]);
        if (KeyIdentifier != null) {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 0, (AsnEncodable)KeyIdentifier) });
        }
        if (CertIssuer != null) {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 1, (AsnEncodable)CertIssuer) });
        }
        if (CertSerialNumber != null) {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 2, (AsnEncodable)CertSerialNumber) });
        }
        return new DerSequence(items);
    }
    public override string ToString() {
        return string.Concat((object)"AuthorityKeyIdentifier: KeyID(", (object)GetKeyIdentifier(), (object)")");
    }
}

internal abstract class DocumentTagNode : TextParagraphBase {
    /// <summary>
    /// Goes up two levels: the direct parent must be a StructuredDocumentTagTitle, otherwise the
    /// cast throws, and that title's parent is returned as the tag.
    /// </summary>
    internal ZenbeMex.Markup.StructuredDocumentTag GetParentTag() {
        return (ZenbeMex.Markup.StructuredDocumentTag)(object)((StructuredDocumentTagTitle)(object)base.ParentNode).GetParentNode();
    }
}

internal static class ListStyleTypeParser {
    /// <summary>
    /// Reads one component value and returns null for end of input, for simple or function blocks
    /// and for any token that is neither a string nor a known identifier. An unknown content type
    /// reaches the throw at the end instead.
    /// </summary>
    internal static ListStyleType2 ParseListStyleType(CssValueParser3 parser) {
        ComponentValue2 value = parser.Next();
        if (value == null) {
            return null;
        }
        switch (value.GetContentType()) {
        default:
            break;
        case ComponentValue2.ContentType2.SimpleBlock:
            return null;
        case ComponentValue2.ContentType2.FunctionBlock:
            return null;
        case ComponentValue2.ContentType2.PreservedToken:
            string keyword;
            ITokenProvider token = value.GetToken();
            // A quoted string becomes a custom marker string taken from the token's label.
            if (token.ValueKind() == CssTokenKind.StringToken) {
                return ListStyleType2.FromCustomString(((QuotedString)(object)token).GetLabel());
            }
            if (token.ValueKind() == CssTokenKind.IdentToken) {
                keyword = ((IdentifierToken)(object)token).GetLabel();
                ListStyleType2.ListStyleKeyword listKeyword = ListStyleType2.ListStyleKeyword.FromName(keyword);
                // Automatic is treated as "no list keyword matched", so the identifier falls
                // through to the CSS-wide checks below. These checks ignore case, so "NONE" gives
                // ListStyleType2.None unless FromName matches it first.
                if (listKeyword != ListStyleType2.ListStyleKeyword.Automatic) {
                    return ListStyleType2.FromKeyword(listKeyword);
                }
                if (string.Equals(keyword, "none", System.StringComparison.OrdinalIgnoreCase)) {
                    return ListStyleType2.None;
                }
                if (string.Equals(keyword, "inherit", System.StringComparison.OrdinalIgnoreCase)) {
                    return ListStyleType2.Inherit;
                }
                if (string.Equals(keyword, "initial", System.StringComparison.OrdinalIgnoreCase)) {
                    return ListStyleType2.Initial;
                }
                if (string.Equals(keyword, "unset", System.StringComparison.OrdinalIgnoreCase)) {
                    return ListStyleType2.Unset;
                }
            }
            return null;
        }
        throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the '{2}' enumeration in the '{3}'", new object[]{value.GetContentType(), (int)value.GetContentType(), "ComponentValue.ContentType", "ListRecognizer.TryParseListStyleType"}));
    }
}

internal static class VCardParameterNames {
    /// <summary>
    /// The eight parameter names in a fixed order.
    /// </summary>
    public static readonly string[] Names = new string[]{"VALUE", "PREF", "ALTID", "TYPE", "MEDIATYPE", "ENCODING", "CHARSET", "LANGUAGE"};
}

internal struct OverflowMode : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<OverflowMode> {
    public const string Name = "overflow";
    /// <summary>
    /// Holds the keyword as 0 to 6, in the order of the static instances below.
    /// default(OverflowMode) therefore has value 0 and equals Visible.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;
    private OverflowMode(byte value) {
        this.value = value;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OverflowMode Visible = new OverflowMode(0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OverflowMode Hidden = new OverflowMode(1);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OverflowMode Scroll = new OverflowMode(2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OverflowMode Auto = new OverflowMode(3);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OverflowMode Inherit = new OverflowMode(4);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OverflowMode Initial = new OverflowMode(5);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OverflowMode Unset = new OverflowMode(6);
    [System.Runtime.CompilerServices.SpecialName]
    public string Version() {
        return Name;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsDeprecated() {
        return false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public ValueKind Origin() {
        return ValueKind.Default;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool HashKey() {
        return value == 0;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsStable() {
        if (value < 4) {
            return false;
        }
        return value <= 6;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string Revision() {
        switch (value) {
        default:
            break;
        case 0:
            return "visible";
        case 1:
            return "hidden";
        case 2:
            return "scroll";
        case 3:
            return "auto";
        case 4:
            return "inherit";
        case 5:
            return "initial";
        case 6:
            return "unset";
        }
        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", (object)value));
    }
    public string Serialize(FormatOptions options) {
        return CssWriter.WriteDeclaration(Name, Revision(), options);
    }
    public void Serialize(FormatOptions options, System.IO.TextWriter writer) {
        CssWriter.WriteDeclaration(Name, Revision(), options, writer);
    }
    public bool Equals(OverflowMode other) {
        return value == other.value;
    }
    /// <summary>
    /// Boxes the argument and compares through Equals(object), so only another OverflowMode with
    /// the same byte is equal.
    /// </summary>
    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other) {
        return Equals((object)other);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (!(obj is OverflowMode)) {
            return false;
        }
        return Equals((OverflowMode)obj);
    }
    public override int GetHashCode() {
        return value.GetHashCode();
    }
    public static bool operator ==(OverflowMode left, OverflowMode right) {
        return left.Equals(right);
    }
    public static bool operator !=(OverflowMode left, OverflowMode right) {
        return !left.Equals(right);
    }
    /// <summary>
    /// Recognises only the four overflow keywords, ignoring case. "inherit", "initial", "unset" and
    /// anything else give an empty Nullable, not a value.
    /// </summary>
    public static System.Nullable<OverflowMode> TryFromKeyword(string keyword) {
        if ("visible".Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<OverflowMode>(Visible);
        }
        if ("auto".Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<OverflowMode>(Auto);
        }
        if ("hidden".Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<OverflowMode>(Hidden);
        }
        if ("scroll".Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<OverflowMode>(Scroll);
        }
        return default(System.Nullable<OverflowMode>);
    }
}

internal sealed class FieldState {
    private RecordFilter markupKind;
    private MetafileOption contentKind;
    private readonly IFontProvider source;
    private bool isHidden;
    private bool isCached;
    /// <summary>
    /// Enabled and active start true, while hidden and cached start false.
    /// </summary>
    private bool isEnabled = true;
    private bool isActive = true;
    public FieldState(IFontProvider source) {
        this.source = source;
    }
    public MetafileOption GetContentKind() {
        return contentKind;
    }
    public void SetContentKind(MetafileOption value) {
        contentKind = value;
    }
    public RecordFilter GetMarkupKind() {
        return markupKind;
    }
    public void SetMarkupKind(RecordFilter value) {
        markupKind = value;
    }
    public bool GetIsEnabled() {
        return isEnabled;
    }
    public void SetIsEnabled(bool value) {
        isEnabled = value;
    }
    public bool GetIsActive() {
        return isActive;
    }
    public void SetIsActive(bool value) {
        isActive = value;
    }
    public bool GetIsHidden() {
        return isHidden;
    }
    public void SetIsHidden(bool value) {
        isHidden = value;
    }
    public IFontProvider GetSource() {
        return source;
    }
    internal bool IsContentKindAllowed() {
        // Both None and Default count as allowed. For example, any other MetafileOption value
        // gives false.
        if (GetContentKind() == MetafileOption.None) {
            return true;
        }
        return GetContentKind() == MetafileOption.Default;
    }
    internal bool IsContentKindNone() {
        return GetContentKind() == MetafileOption.None;
    }
    internal bool IsMarkupKindAllowed() {
        // Follows the same rule as IsContentKindAllowed, but for the markup kind: None or Default.
        if (GetMarkupKind() == RecordFilter.None) {
            return true;
        }
        return GetMarkupKind() == RecordFilter.Default;
    }
    internal bool IsMarkupKindNone() {
        return GetMarkupKind() == RecordFilter.None;
    }
    public bool GetIsCached() {
        return isCached;
    }
    public void SetIsCached(bool value) {
        isCached = value;
    }
    internal FieldState Clone() {
        // The copy is shallow, so the clone shares the same IFontProvider source object while its
        // flags can change on their own.
        return (FieldState)MemberwiseClone();
    }
}

internal sealed class ConversionCatalog : ConversionPipeline3 {
    /// <summary>
    /// Pairs every project-management file type as a source with the PDF file types given by
    /// CreateExcludingEnumerable over PdfFileType.ExcludedTargetTypes.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.GetAll<GalnoRas.Conversion.FileTypes.ProjectManagementFileType>(), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PdfFileType>(GalnoRas.Conversion.FileTypes.PdfFileType.ExcludedTargetTypes));
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets() {
        // Yields no targets.
        yield break;
    }
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetConverters() {
        // Yields a single ConverterAdapter built from the current converter settings.
        yield return new ConverterAdapter(GetConverterSettings());
    }
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems() {
        return ConverterPipeline.CreateSteps(GetConverterSettings());
    }
}

internal sealed class StreamDocument : CachedDocument {
    /// <summary>
    /// The extension includes its leading period, as checked in the constructor.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string extension;
    /// <summary>
    /// Wraps the caller's stream or the deserialized memory stream.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly PositionTrackingStream stream;
    public StreamDocument(string name, System.DateTime modificationDate, string extension, System.IO.Stream stream) : base(name, modificationDate) {
        // For example, ".pdf" passes both checks, "." fails the length check and "pdf" fails the
        // period check. The stream is checked for null only after the extension.
        if (extension.Length < 2) {
            throw new System.ArgumentException("The extension must be at least 2 characters length.");
        }
        if (extension[0] != '.') {
            throw new System.ArgumentException("The extension must start with the period character '.'");
        }
        ArgumentGuard3.ThrowIfNull((object)stream, "stream");
        this.extension = extension;
        this.stream = new PositionTrackingStream(stream);
    }
    /// <summary>
    /// Reads in the same order that WriteSourceKind writes: the base data, then the extension
    /// string, then the content, which is copied into a MemoryStream.
    /// </summary>
    public StreamDocument(System.IO.Stream input) : base(input) {
        extension = BinarySerializer.ReadString(input);
        System.IO.MemoryStream content = BinarySerializer.ReadMemoryStream(input);
        stream = new PositionTrackingStream(content);
    }
    public override GalnoRas.Search.Common.DocumentSourceKind DocumentSourceKind {
        get {
            return GalnoRas.Search.Common.DocumentSourceKind.Stream;
        }
    }
    public override bool IsLazy {
        get {
            return false;
        }
    }
    public override string Extension {
        get {
            return extension;
        }
    }
    internal override GalnoRas.Search.Common.Document LoadDocument() {
        // A stream-backed document is not loaded or prepared through these paths. Its content is
        // reached through GetContentStream.
        throw new System.NotSupportedException();
    }
    internal override void Prepare() {
        throw new System.NotSupportedException();
    }
    public PositionTrackingStream GetContentStream() {
        return stream;
    }
    internal override void WriteSourceKind(System.IO.Stream output) {
        // The limit is 1073741824 bytes (1024 × 1024 × 1024). It is checked before anything is
        // written, so a stream that is too long leaves output untouched.
        if (stream.Length > 1073741824L) {
            throw new System.ArgumentException("Serialization of streams longer than 1 gigabyte is not supported.");
        }
        base.WriteSourceKind(output);
        BinarySerializer.Write(extension, output);
        BinarySerializer.WriteStream((System.IO.Stream)stream, output);
    }
}

internal sealed class RsaCipher : IStreamFilter {
    private RsaPublicKey key;
    private RandomSource2 random;
    /// <summary>
    /// Does the modular arithmetic itself, while this class adds the key checks and blinding around
    /// it.
    /// </summary>
    private readonly RsaEngine core = new RsaEngine();
    public RsaCipher() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string Filter() {
        return "RSA";
    }
    public void Configure(bool forEncryption, ICipherParameters parameters) {
        // The engine is set up first with the full parameters. The key and the random source are
        // then taken from the same parameters.
        core.Init(forEncryption, parameters);
        // A RandomPair carries the key and a caller-chosen random source. Plain parameters are
        // cast to the key directly and get a new RandomSource2.
        if (parameters is RandomPair) {
            RandomPair pair = (RandomPair)parameters;
            key = (RsaPublicKey)pair.GetPrimaryRandom();
            random = pair.GetSecondaryRandom();
            return;
        }
        key = (RsaPublicKey)parameters;
        random = new RandomSource2();
    }
    public int Offset() {
        return core.GetInputBlockSize();
    }
    public int GetOutputSize() {
        return core.GetOutputBlockSize();
    }
    public byte[] FilterBytes(byte[] input, int offset, int length) {
        // Configure sets the key, so calling this before Configure fails here.
        if (key == null) {
            throw new System.InvalidOperationException("RSA engine not initialised");
        }
        BigNumber modulus;
        BigNumber data = core.ConvertInput(input, offset, length);
        BigNumber result;
        // Blinding is used only for a CRT private key that also carries its public exponent. Other
        // keys are processed directly.
        if (key is RsaCrtPrivateKey) {
            RsaCrtPrivateKey privateKey = (RsaCrtPrivateKey)key;
            BigNumber exponent = privateKey.GetPublicExponent();
            if (exponent != null) {
                modulus = privateKey.GetModulus();
                // The input is multiplied by blinding^e before the private operation and the
                // result by blinding^-1 afterwards, which cancels out because (r^e·m)^d = r·m^d
                // mod n. With n=33, e=3, d=7, m=4 and r=2: the blinded input is 8·4 mod 33 = 32,
                // and 32^7 mod 33 = 32. Since 2^-1 mod 33 = 17, the result is 32·17 mod 33 = 16,
                // which equals 4^7 mod 33.
                BigNumber blinding = BigNumberHelper.RandomBetween(BigNumber.One, modulus.Subtract(BigNumber.One), random);
                BigNumber blindedInput = blinding.ModPow(exponent, modulus).Multiply(data).Mod(modulus);
                BigNumber blindedResult = core.ProcessBlock(blindedInput);
                BigNumber blindingInverse = blinding.ModInverse(modulus);
                result = blindedResult.Multiply(blindingInverse).Mod(modulus);
            } else {
                result = core.ProcessBlock(data);
            }
        } else {
            result = core.ProcessBlock(data);
        }
        // Converts the resulting number back to output bytes through the engine.
        return core.QuavaLioutput(result);
    }
}
