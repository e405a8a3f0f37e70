/*
 * Groups several independent helpers: a versioned binary header that round-trips through a stream,
 * a static two-way integer map, a text-frame format copier, a single-entry gzip container reader
 * and a table of object identifier constants. FileHeader's stream constructor and Save must handle
 * the same fields in the same order, and the stream constructor rejects any version other than the
 * one the first constructor stamps. GzipContainer rewinds its input, keeps one GzipArchive for its
 * lifetime and returns that archive's opened content for every item request until ReleaseResources
 * clears it. The other types share no state with these, and their tables are filled once by static
 * initialization.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Aspose.Zip.Gzip;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

/// <summary>
/// Holds a version string, four integers and a RecordKind2 value. Every setter is private, so a
/// header cannot change after either constructor has run.
/// </summary>
internal sealed class FileHeader
{
  /// <summary>
  /// Equals "24.10" after construction, because the first constructor sets it and the stream
  /// constructor throws on any other value.
  /// </summary>
  private string version;
  private int major;
  private int minor;
  private int build;
  private int revision;
  /// <summary>
  /// Stored as a RecordKind2 but serialized as its integer value through a varint.
  /// </summary>
  private RecordKind2 payload;

  /// <summary>
  /// Builds a header for writing. The version is fixed here rather than taken from the caller, so
  /// every header built this way passes the check in the stream constructor.
  /// </summary>
  public FileHeader(int major, int minor, int build, int revision, RecordKind2 payload)
  {
    this.SetVersion("24.10");
    this.SetMajor(major);
    this.SetMinor(minor);
    this.SetBuild(build);
    this.SetRevision(revision);
    this.SetPayload(payload);
  }

  /// <summary>
  /// Reads a header in exactly the order Save writes it: version string, major, minor, build,
  /// revision, then payload. Adding or reordering a field on one side without the other shifts
  /// every later read.
  /// </summary>
  public FileHeader(Stream a)
  {
    this.SetVersion(BinarySerializer.ReadString(a));
    // The check runs before any varint is read, so a mismatched stream fails after consuming only
    // the string. For example, a stored "24.9" throws with the message "Version mismatch: expected
    // 24.10 but was 24.9".
    if (this.GetVersion() != "24.10")
      throw new Exception("Version mismatch: expected 24.10 but was " + this.GetVersion());
    this.SetMajor(BinarySerializer.ReadVarInt(a));
    this.SetMinor(BinarySerializer.ReadVarInt(a));
    this.SetBuild(BinarySerializer.ReadVarInt(a));
    this.SetRevision(BinarySerializer.ReadVarInt(a));
    // The varint is cast directly to RecordKind2, so the stored integer becomes the enum value
    // whether or not a named member has that number.
    this.SetPayload((RecordKind2) BinarySerializer.ReadVarInt(a));
  }

  public string GetVersion()
  {
    return this.version;
  }

  private void SetVersion(string a)
  {
    this.version = a;
  }

  public int GetMajor()
  {
    return this.major;
  }

  private void SetMajor(int a)
  {
    this.major = a;
  }

  public int GetMinor()
  {
    return this.minor;
  }

  private void SetMinor(int a)
  {
    this.minor = a;
  }

  public int GetBuild()
  {
    return this.build;
  }

  private void SetBuild(int a)
  {
    this.build = a;
  }

  public int GetRevision()
  {
    return this.revision;
  }

  private void SetRevision(int a)
  {
    this.revision = a;
  }

  public RecordKind2 GetPayload()
  {
    return this.payload;
  }

  private void SetPayload(RecordKind2 a)
  {
    this.payload = a;
  }

  /// <summary>
  /// Writes the header to the stream's current position, mirroring the read order of the stream
  /// constructor. Save followed by a read from the same position yields equal fields.
  /// </summary>
  public void Save(Stream a)
  {
    BinarySerializer.Write(this.GetVersion(), a);
    BinarySerializer.WriteVarInt(this.GetMajor(), a);
    BinarySerializer.WriteVarInt(this.GetMinor(), a);
    BinarySerializer.WriteVarInt(this.GetBuild(), a);
    BinarySerializer.WriteVarInt(this.GetRevision(), a);
    BinarySerializer.WriteVarInt((int) this.GetPayload(), a);
  }
}

/// <summary>
/// Adds no members beyond a static table shared by all instances, so every instance sees the same
/// mapping.
/// </summary>
internal sealed class SymbolEncodingMap : CharacterClass
{
  private static readonly IntDictionary map = new IntDictionary();

  /// <summary>
  /// Runs once, before the type's first use, and fills the map in both directions for codes 32
  /// through 255. That adds 224 pairs, or 448 entries.
  /// </summary>
  static SymbolEncodingMap()
  {
    // The forward keys (32 to 255) and the shifted keys (61472 to 61695) do not overlap, so no key
    // is added twice.
    for (int index = 32; index <= 255; ++index)
    {
      // Adds the pair in both directions. For example, index 65 adds 65 mapped to 61505 and 61505
      // mapped back to 65, so a lookup in either direction returns the other code.
      SymbolEncodingMap.map.Add(index, index + 61440);
      SymbolEncodingMap.map.Add(index + 61440, index);
    }
  }
}

internal static partial class TextFrameFormatCopier
{
  /// <summary>
  /// Stores both formats in one FormatPair, then hands ten of its instance methods to
  /// BoolArrays.RunSafely, one call each, in the order listed.
  /// </summary>
  internal static void CopyFormat(Aspose.Slides.ITextFrameFormat source, Aspose.Slides.ITextFrameFormat target)
  {
    TextFrameFormatCopier.FormatPair pair = new TextFrameFormatCopier.FormatPair();
    pair.Source = source;
    pair.Target = target;
    // The actions are instance methods of the pair, so they can see the Source and Target assigned
    // just above. The assignments must therefore come before the first call.
    BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.btbq));
    BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.btbr));
    BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.btbs));
    BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.btbt));
    BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.btbu));
    BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.btbv));
    BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.btbw));
    BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.btbx));
    BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.btby));
    BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.btbz));
  }

  private sealed partial class FormatPair
  {
    /// <summary>
    /// Set by CopyFormat before any action runs. These are plain public fields, so the actions read
    /// whatever values CopyFormat stored.
    /// </summary>
    public Aspose.Slides.ITextFrameFormat Source;
    public Aspose.Slides.ITextFrameFormat Target;
  }
}

/// <summary>
/// Exposes the content of a single GzipArchive as an archive with exactly one item.
/// </summary>
internal sealed class GzipContainer : ArchiveReader
{
  /// <summary>
  /// Kept hidden from debugger variable windows. The field is null after ReleaseResources has run
  /// with disposing set to true.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private GzipArchive archive;

  /// <summary>
  /// Rewinds the stream before the archive is built, so the archive starts at byte 0 even if the
  /// caller has already read from the stream. The stream must therefore support setting Position.
  /// </summary>
  public GzipContainer(Stream stream, LoadOptions options, ContainerContext context)
    : base(context)
  {
    stream.Position = 0L;
    this.archive = new GzipArchive(PassThroughStreams.ReturnStream(stream), false);
    // Passes the new archive, true and an empty string to the shared SampleWriter instance that
    // LazySingleton supplies.
    LazySingleton<SampleWriter>.GetInstance().ProcessString<GzipArchive>(this.archive, true, "");
  }

  /// <summary>
  /// Disposes the archive only when called with disposing set to true. Setting the field to null
  /// afterwards makes any later call return at the first check, so the archive is disposed at most
  /// once.
  /// </summary>
  protected override void ReleaseResources(bool disposing)
  {
    if (!disposing || this.archive == null)
      return;
    this.archive.Dispose();
    this.archive = null;
  }

  /// <summary>
  /// Always reports one item, named "filename" at offset 0, with this container as its stream
  /// source.
  /// </summary>
  protected override IList<ContainerItem> LoadItems() => new ContainerItem[1]
  {
    new ContainerItem((IContainerStream) this, "filename", 0L, null)
  };

  /// <summary>
  /// Ignores the requested path and opens the archive, so every path yields the content of the
  /// single entry. The call relies on the archive field not yet being cleared by ReleaseResources.
  /// </summary>
  protected override Stream __nabc096e588dfdff4658cd2f2(string path)
  {
    return this.archive.Open();
  }
}

/// <summary>
/// Holds object identifiers built from dotted-number strings, one static field each. The fields are
/// created once, in textual order, when the type is first used.
/// </summary>
internal abstract class ObjectIdentifiers5
{
  public static readonly ObjectIdentifier RsaEncryption = new ObjectIdentifier("1.2.840.113549.1.1.1");
  public static readonly ObjectIdentifier Md2WithRsaEncryption = new ObjectIdentifier("1.2.840.113549.1.1.2");
  public static readonly ObjectIdentifier Md4WithRsaEncryption = new ObjectIdentifier("1.2.840.113549.1.1.3");
  public static readonly ObjectIdentifier Md5WithRsaEncryption = new ObjectIdentifier("1.2.840.113549.1.1.4");
  public static readonly ObjectIdentifier Sha1WithRsaEncryption = new ObjectIdentifier("1.2.840.113549.1.1.5");
  public static readonly ObjectIdentifier RsaOaep = new ObjectIdentifier("1.2.840.113549.1.1.6");
  public static readonly ObjectIdentifier RsaesOaep = new ObjectIdentifier("1.2.840.113549.1.1.7");
  public static readonly ObjectIdentifier MaskGenFunction1 = new ObjectIdentifier("1.2.840.113549.1.1.8");
  public static readonly ObjectIdentifier PSpecified = new ObjectIdentifier("1.2.840.113549.1.1.9");
  public static readonly ObjectIdentifier RsaSsaPss = new ObjectIdentifier("1.2.840.113549.1.1.10");
  public static readonly ObjectIdentifier Sha256WithRsaEncryption = new ObjectIdentifier("1.2.840.113549.1.1.11");
  public static readonly ObjectIdentifier Sha384WithRsaEncryption = new ObjectIdentifier("1.2.840.113549.1.1.12");
  public static readonly ObjectIdentifier Sha512WithRsaEncryption = new ObjectIdentifier("1.2.840.113549.1.1.13");
  public static readonly ObjectIdentifier Sha224WithRsaEncryption = new ObjectIdentifier("1.2.840.113549.1.1.14");
  public static readonly ObjectIdentifier DiffieHellman = new ObjectIdentifier("1.2.840.113549.1.3.1");
  public static readonly ObjectIdentifier PbeWithMd2AndDesCbc = new ObjectIdentifier("1.2.840.113549.1.5.1");
  public static readonly ObjectIdentifier PbeWithMd5AndRc2Cbc = new ObjectIdentifier("1.2.840.113549.1.5.4");
  public static readonly ObjectIdentifier PbeWithMd5AndDesCbc = new ObjectIdentifier("1.2.840.113549.1.5.3");
  public static readonly ObjectIdentifier PbeWithSha1AndDesCbc = new ObjectIdentifier("1.2.840.113549.1.5.6");
  public static readonly ObjectIdentifier PbeWithSha1AndRc2Cbc = new ObjectIdentifier("1.2.840.113549.1.5.10");
  public static readonly ObjectIdentifier PbeWithSha1And3KeyTripleDesCbc = new ObjectIdentifier("1.2.840.113549.1.5.11");
  public static readonly ObjectIdentifier PbeWithSha1And40BitRc4 = new ObjectIdentifier("1.2.840.113549.1.5.13");
  public static readonly ObjectIdentifier PbeWithSha1And128BitRc4 = new ObjectIdentifier("1.2.840.113549.1.5.12");
  public static readonly ObjectIdentifier DesEde3Cbc = new ObjectIdentifier("1.2.840.113549.3.7");
  public static readonly ObjectIdentifier RC2Cbc = new ObjectIdentifier("1.2.840.113549.3.2");
  public static readonly ObjectIdentifier Md2 = new ObjectIdentifier("1.2.840.113549.2.2");
  public static readonly ObjectIdentifier Md4 = new ObjectIdentifier("1.2.840.113549.2.4");
  public static readonly ObjectIdentifier Md5 = new ObjectIdentifier("1.2.840.113549.2.5");
  public static readonly ObjectIdentifier HmacSha1 = new ObjectIdentifier("1.2.840.113549.2.7");
  public static readonly ObjectIdentifier HmacSha224 = new ObjectIdentifier("1.2.840.113549.2.8");
  public static readonly ObjectIdentifier HmacSha256 = new ObjectIdentifier("1.2.840.113549.2.9");
  public static readonly ObjectIdentifier HmacSha384 = new ObjectIdentifier("1.2.840.113549.2.10");
  public static readonly ObjectIdentifier HmacSha512 = new ObjectIdentifier("1.2.840.113549.2.11");
  public static readonly ObjectIdentifier Data = new ObjectIdentifier("1.2.840.113549.1.7.1");
  public static readonly ObjectIdentifier SignedData = new ObjectIdentifier("1.2.840.113549.1.7.2");
  public static readonly ObjectIdentifier EnvelopedData = new ObjectIdentifier("1.2.840.113549.1.7.3");
  public static readonly ObjectIdentifier SignedAndEnvelopedData = new ObjectIdentifier("1.2.840.113549.1.7.4");
  public static readonly ObjectIdentifier DigestedData = new ObjectIdentifier("1.2.840.113549.1.7.5");
  public static readonly ObjectIdentifier EncryptedData = new ObjectIdentifier("1.2.840.113549.1.7.6");
  public static readonly ObjectIdentifier EmailAddress = new ObjectIdentifier("1.2.840.113549.1.9.1");
  public static readonly ObjectIdentifier UnstructuredName = new ObjectIdentifier("1.2.840.113549.1.9.2");
  public static readonly ObjectIdentifier ContentType = new ObjectIdentifier("1.2.840.113549.1.9.3");
  public static readonly ObjectIdentifier MessageDigest = new ObjectIdentifier("1.2.840.113549.1.9.4");
  public static readonly ObjectIdentifier SigningTime = new ObjectIdentifier("1.2.840.113549.1.9.5");
  public static readonly ObjectIdentifier CounterSignature = new ObjectIdentifier("1.2.840.113549.1.9.6");
  public static readonly ObjectIdentifier ChallengePassword = new ObjectIdentifier("1.2.840.113549.1.9.7");
  public static readonly ObjectIdentifier UnstructuredAddress = new ObjectIdentifier("1.2.840.113549.1.9.8");
  public static readonly ObjectIdentifier ExtendedCertificateAttributes = new ObjectIdentifier("1.2.840.113549.1.9.9");
  public static readonly ObjectIdentifier SigningDescription = new ObjectIdentifier("1.2.840.113549.1.9.13");
  public static readonly ObjectIdentifier ExtensionRequest = new ObjectIdentifier("1.2.840.113549.1.9.14");
  public static readonly ObjectIdentifier SmimeCapabilities = new ObjectIdentifier("1.2.840.113549.1.9.15");
  public static readonly ObjectIdentifier FriendlyName = new ObjectIdentifier("1.2.840.113549.1.9.20");
  public static readonly ObjectIdentifier LocalKeyId = new ObjectIdentifier("1.2.840.113549.1.9.21");
  /// <summary>
  /// X509Certificate and X509CertType are built from the same string but are separate instances.
  /// Whether they compare equal depends on how ObjectIdentifier defines equality.
  /// </summary>
  public static readonly ObjectIdentifier X509Certificate = new ObjectIdentifier("1.2.840.113549.1.9.22.1");
  public static readonly ObjectIdentifier X509CertType = new ObjectIdentifier("1.2.840.113549.1.9.22.1");
  public static readonly ObjectIdentifier SdsiCertificate = new ObjectIdentifier("1.2.840.113549.1.9.22.2");
  public static readonly ObjectIdentifier X509Crl = new ObjectIdentifier("1.2.840.113549.1.9.23.1");
  public static readonly ObjectIdentifier PwriKek = new ObjectIdentifier("1.2.840.113549.1.9.16.3.9");
  public static readonly ObjectIdentifier PreferSignedData = new ObjectIdentifier("1.2.840.113549.1.9.15.1");
  public static readonly ObjectIdentifier CannotDecryptAny = new ObjectIdentifier("1.2.840.113549.1.9.15.2");
  public static readonly ObjectIdentifier SmimeCapabilityTripleDes = new ObjectIdentifier("1.2.840.113549.1.9.15.3");
  public static readonly ObjectIdentifier ReceiptRequest = new ObjectIdentifier("1.2.840.113549.1.9.16.2.1");
  public static readonly ObjectIdentifier AuthData = new ObjectIdentifier("1.2.840.113549.1.9.16.1.2");
  public static readonly ObjectIdentifier TstInfo = new ObjectIdentifier("1.2.840.113549.1.9.16.1.4");
  public static readonly ObjectIdentifier CompressedData = new ObjectIdentifier("1.2.840.113549.1.9.16.1.9");
  public static readonly ObjectIdentifier AuthEnvelopedData = new ObjectIdentifier("1.2.840.113549.1.9.16.1.23");
  public static readonly ObjectIdentifier TimestampedData = new ObjectIdentifier("1.2.840.113549.1.9.16.1.31");
  public static readonly ObjectIdentifier ProofOfOrigin = new ObjectIdentifier("1.2.840.113549.1.9.16.6.1");
  public static readonly ObjectIdentifier ProofOfReceipt = new ObjectIdentifier("1.2.840.113549.1.9.16.6.2");
  public static readonly ObjectIdentifier ProofOfDelivery = new ObjectIdentifier("1.2.840.113549.1.9.16.6.3");
  public static readonly ObjectIdentifier ProofOfSender = new ObjectIdentifier("1.2.840.113549.1.9.16.6.4");
  public static readonly ObjectIdentifier ContentReference = new ObjectIdentifier("1.2.840.113549.1.9.16.6.5");
  public static readonly ObjectIdentifier ProofOfCreation = new ObjectIdentifier("1.2.840.113549.1.9.16.6.6");
  public static readonly ObjectIdentifier ContentHintAttribute = new ObjectIdentifier("1.2.840.113549.1.9.16.2.4");
  public static readonly ObjectIdentifier MsgSigDigest = new ObjectIdentifier("1.2.840.113549.1.9.16.2.5");
  public static readonly ObjectIdentifier ContentReferenceId = new ObjectIdentifier("1.2.840.113549.1.9.16.2.10");
  public static readonly ObjectIdentifier ContentEncryptionAlgorithm = new ObjectIdentifier("1.2.840.113549.1.9.16.2.11");
  public static readonly ObjectIdentifier SecurityLabel = new ObjectIdentifier("1.2.840.113549.1.9.16.2.12");
  public static readonly ObjectIdentifier CmsAlgorithmProtection = new ObjectIdentifier("1.2.840.113549.1.9.16.2.47");
  public static readonly ObjectIdentifier ContentHints = new ObjectIdentifier("1.2.840.113549.1.9.16.2.7");
  public static readonly ObjectIdentifier SmimeSignatureChecking = new ObjectIdentifier("1.2.840.113549.1.9.16.2.14");
  public static readonly ObjectIdentifier SigPolicyId = new ObjectIdentifier("1.2.840.113549.1.9.16.2.15");
  public static readonly ObjectIdentifier Rc4Key = new ObjectIdentifier("1.2.840.113549.1.9.16.2.16");
  public static readonly ObjectIdentifier SmimeOid17 = new ObjectIdentifier("1.2.840.113549.1.9.16.2.17");
  public static readonly ObjectIdentifier DesKey = new ObjectIdentifier("1.2.840.113549.1.9.16.2.18");
  public static readonly ObjectIdentifier TripleDesKey = new ObjectIdentifier("1.2.840.113549.1.9.16.2.19");
  public static readonly ObjectIdentifier CertTypes = new ObjectIdentifier("1.2.840.113549.1.9.16.2.20");
  public static readonly ObjectIdentifier CertTypeCert = new ObjectIdentifier("1.2.840.113549.1.9.16.2.21");
  public static readonly ObjectIdentifier CrlTypes = new ObjectIdentifier("1.2.840.113549.1.9.16.2.22");
  public static readonly ObjectIdentifier KeyEncapsulation = new ObjectIdentifier("1.2.840.113549.1.9.16.2.23");
  public static readonly ObjectIdentifier SmimeOid24 = new ObjectIdentifier("1.2.840.113549.1.9.16.2.24");
  public static readonly ObjectIdentifier SmimeOid25 = new ObjectIdentifier("1.2.840.113549.1.9.16.2.25");
  public static readonly ObjectIdentifier SmimeOid26 = new ObjectIdentifier("1.2.840.113549.1.9.16.2.26");
  public static readonly ObjectIdentifier SmimeOid27 = new ObjectIdentifier("1.2.840.113549.1.9.16.2.27");
  /// <summary>
  /// These four alias fields reuse the instances of earlier fields instead of creating new ones, so
  /// reference comparison treats each alias and its source as the same object. They must stay below
  /// their sources, because static initializers run in textual order and an alias placed above its
  /// source would be null.
  /// </summary>
  public static readonly ObjectIdentifier Rc2KeyAlias = ObjectIdentifiers5.SigPolicyId;
  public static readonly ObjectIdentifier Rc4KeyAlias = ObjectIdentifiers5.Rc4Key;
  public static readonly ObjectIdentifier SmimeOid17Alias = ObjectIdentifiers5.SmimeOid17;
  public static readonly ObjectIdentifier TripleDesKeyAlias = ObjectIdentifiers5.TripleDesKey;
  public static readonly ObjectIdentifier SmimeKeyOne = new ObjectIdentifier("1.2.840.113549.1.9.16.5.1");
  public static readonly ObjectIdentifier SmimeKeyTwo = new ObjectIdentifier("1.2.840.113549.1.9.16.5.2");
  /// <summary>
  /// The six bag identifiers differ only in their last number, 1 through 6.
  /// </summary>
  public static readonly ObjectIdentifier Pkcs12Bag1 = new ObjectIdentifier("1.2.840.113549.1.12.10.1.1");
  public static readonly ObjectIdentifier Pkcs12Bag2 = new ObjectIdentifier("1.2.840.113549.1.12.10.1.2");
  public static readonly ObjectIdentifier Pkcs12Bag3 = new ObjectIdentifier("1.2.840.113549.1.12.10.1.3");
  public static readonly ObjectIdentifier Pkcs12Bag4 = new ObjectIdentifier("1.2.840.113549.1.12.10.1.4");
  public static readonly ObjectIdentifier Pkcs12Bag5 = new ObjectIdentifier("1.2.840.113549.1.12.10.1.5");
  public static readonly ObjectIdentifier Pkcs12Bag6 = new ObjectIdentifier("1.2.840.113549.1.12.10.1.6");
  /// <summary>
  /// The six identifiers from here through Pkcs12Des3PbeAlt differ only in their last number, 1
  /// through 6.
  /// </summary>
  public static readonly ObjectIdentifier Pkcs12Rc4Pbe = new ObjectIdentifier("1.2.840.113549.1.12.1.1");
  public static readonly ObjectIdentifier Pkcs12Rc4Pbe40 = new ObjectIdentifier("1.2.840.113549.1.12.1.2");
  public static readonly ObjectIdentifier Pkcs12Rc2Pbe = new ObjectIdentifier("1.2.840.113549.1.12.1.3");
  public static readonly ObjectIdentifier Pkcs12Rc2Pbe40 = new ObjectIdentifier("1.2.840.113549.1.12.1.4");
  public static readonly ObjectIdentifier Pkcs12Des3Pbe = new ObjectIdentifier("1.2.840.113549.1.12.1.5");
  public static readonly ObjectIdentifier Pkcs12Des3PbeAlt = new ObjectIdentifier("1.2.840.113549.1.12.1.6");
  public static readonly ObjectIdentifier ContentTypeAlt = new ObjectIdentifier("1.2.840.113549.1.9.16.3.6");
  public static readonly ObjectIdentifier SmimeSigningAlt = new ObjectIdentifier("1.2.840.113549.1.9.16.3.7");
}
