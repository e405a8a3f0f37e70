/// <summary>
/// Builds encryption context data from a protection source.
/// </summary>
internal sealed class EncryptionContextBuilder {
  private ProtectionSource source;
  private int firstValue;
  private int secondValue;
  private RandomSource3 random;

  public EncryptionContextBuilder() { }

  /// <summary>
  /// Initialize reads both counter values from the item, so it must run before BuildContext.
  /// </summary>
  private void Initialize(CountedItem item) {
    source = (ProtectionSource)(object) item;
    random = item.GetSource();
    firstValue = source.epak().cdrl();
    secondValue = source.epak().cdrn();
  }

  private QueryPair BuildContext() {
    KeyDeriver3 keyDeriver = source.epak().cdrp();
    byte[] infoEncr = new byte[keyDeriver.ehbd()];
    byte[] infoPlain = new byte[keyDeriver.ehbe()];

    // The key deriver fills the plain and encrypted buffers using the random source. Their sizes
    // come from the deriver itself.
    keyDeriver.ehbd(infoPlain, infoEncr, random);

    BinaryBlobContent commonStream = new BinaryBlobContent(source.epak(), infoPlain);
    BinaryPayload3 encryption = new BinaryPayload3(source.epak(), infoEncr);

    return new QueryPair(commonStream, encryption);
  }

  /// <summary>
  /// Initializes the builder from the given item.
  /// </summary>
  /// <param name="item">The item.</param>
  public void Start(CountedItem item) {
    Initialize(item);
  }

  /// <summary>
  /// Generates the encryption context.
  /// </summary>
  public QueryPair GetEncryptionContext() {
    return BuildContext();
  }

}
