/*
 * Binds a filter to a digest so that a message can be sealed with signing parameters or checked
 * against key data. Initialize chooses the direction from its parameter objects and builds the
 * cipher state. Write feeds message bytes into the digest, and then ReadAll seals or Verify checks
 * what has accumulated; both then call Reset. Reset restarts the digest with a fixed prefix, so
 * every message is hashed after the same header. Initialize must run before ReadAll, Verify,
 * GetLength or Reset.
 */
using System;

internal sealed class EncryptionEnvelope : IStreamBuffer2
{
  private readonly ValueKind6 filter;
  private readonly bool deterministic;
  private byte[] identifier;
  private SignatureParams signingParameters;
  private ProtectionKeyData keyData;
  /// <summary>
  /// Created once and reused for every message; Reset refills it with the prefix instead of
  /// replacing it.
  /// </summary>
  private readonly BitStreamDigest digest = BlockCipherState.NewHashState();
  private BlockCipherState state;

  /// <summary>
  /// Rejects a null filter and one whose GetAlternateKey is set; e decides whether signing runs
  /// without a random source.
  /// </summary>
  public EncryptionEnvelope(ValueKind6 d, bool e)
  {
    if (d == null)
    {
      throw new ArgumentNullException("legacyFilter");
    }
    if (d.GetAlternateKey() != null)
    {
      throw new ArgumentException("A cloned filter is not appropriate to use for encryption.", "legacyFilter");
    }
    this.filter = d;
    this.deterministic = e;
  }

  public string DisplayName()
  {
    return this.filter.GetName();
  }

  /// <summary>
  /// Wrappers are removed in a fixed order. An outer BufferedByteSource supplies the optional
  /// identifier, then, for signing, a WrappedSource supplies the random options. What remains must
  /// be SignatureParams when d is true or ProtectionKeyData when false, otherwise the cast throws.
  /// </summary>
  public void Initialize(bool d, ICipherParameters2 e)
  {
    byte[] id = null;
    BufferedByteSource n = e as BufferedByteSource;
    if (n != null)
    {
      // The limit keeps the length inside the single byte that Reset writes for it.
      if (n.GetLength() > 255)
        throw new ArgumentOutOfRangeException("id", "ID length is longer than allowed. Please specify ID with length less than 255 bytes.");
      id = n.GetData();
      e = n.GetInner();
    }
    // A missing identifier becomes an empty array, so Reset writes a length byte of 0.
    this.identifier = id ?? Array.Empty<byte>();
    if (d)
    {
      RandomSource random = null;
      WrappedSource wrapped = e as WrappedSource;
      if (wrapped != null)
      {
        random = wrapped.GetOptions();
        e = wrapped.GetInnerSource();
      }
      this.signingParameters = (SignatureParams) e;
      this.keyData = null;
      // In deterministic mode no random source is passed even when one was supplied; otherwise the
      // supplied one, possibly null, goes through ObjectFactory.EnsureDefault.
      RandomSource v = this.deterministic ? null : ObjectFactory.EnsureDefault(random);
      this.state = this.CreateState(this.signingParameters.dbzg(), v);
    }
    else
    {
      this.signingParameters = null;
      this.keyData = (ProtectionKeyData) e;
      this.state = this.CreateState(this.keyData.dbzg(), null);
    }
    // Starts the first message with the prefix.
    this.Reset();
  }

  public void Write(byte d)
  {
    this.digest.WriteByte(d);
  }

  public void Write(byte[] d, int e, int x)
  {
    this.digest.Write(d, e, x);
  }

  public int GetLength()
  {
    return this.state.GetExtent();
  }

  public byte[] ReadAll()
  {
    if (this.signingParameters == null)
    {
      throw new InvalidOperationException(
        "This method is being called on an DraneZo.PdfPublicEncryptionHandler128RC4 object constructed with an DraneZo.PdfCipherParameters12RC4 object; therefore this function can not be called.");
    }
    // The output buffer is sized from the cipher state, and the digest is reset afterwards so the
    // next message can be sealed.
    byte[] n = new byte[this.state.GetExtent()];
    this.state.Seal(this.digest, n, n.Length, this.signingParameters.aqvm, this.signingParameters.aqvn, this.signingParameters.aqvr, this.signingParameters.aqvp, this.signingParameters.aqvq,
      false);
    this.Reset();
    return n;
  }

  public bool Verify(byte[] d)
  {
    if (this.keyData == null)
    {
      throw new InvalidOperationException(
        "This method is being called on an PdfPublicEncryptionHandler128RC4 object constructed with an PdfUserEncryptionHandler128RC4 object; therefore this function can not be called.");
    }
    // The digest is reset whatever the verification result.
    bool t = this.state.Verify(this.digest, d, d.Length, this.keyData.Key, this.keyData.Verifier);
    this.Reset();
    return t;
  }

  /// <summary>
  /// Each message's digest input starts with the direction's prefix absorbed through the state,
  /// then a 0 byte, one length byte and the identifier bytes; e.g. a 3-byte id adds 0, 3 and those
  /// three bytes.
  /// </summary>
  public void Reset()
  {
    this.digest.Close();
    byte[] message = this.signingParameters != null ? this.signingParameters.aqvo : this.keyData.avbl();
    this.state.Absorb(this.digest, message);
    this.digest.WriteByte(0);
    this.digest.WriteByte((byte) this.identifier.Length);
    this.digest.Write(this.identifier, 0, this.identifier.Length);
  }

  /// <summary>
  /// The parameter set's descriptor must match the filter's descriptor, so both sides use the same
  /// algorithm; that provider then builds the state from e.
  /// </summary>
  private BlockCipherState CreateState(ValueKind6 d, RandomSource e)
  {
    KeyProvider n = d.GetDescriptor();
    if (d.GetDescriptor() != this.filter.GetDescriptor())
    {
      throw new ArgumentException(
        "The hash algorithm that this object was configured to run on from the parameterSet does not equal the hash algorithm it is being told to work on. This should not be possible.",
        "filterConfiguration");
    }
    return n.bqyx(e);
  }
}
