internal sealed partial class ObjectParser : TokenParserBase
{
  /// <summary>
  /// Optional, and null when the single-argument constructor is used.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly ICharSource charSource;

  public ObjectParser(System.IO.TextReader reader)
    : this(reader, (ICharSource) null)
  {
  }

  public ObjectParser(System.IO.TextReader reader, ICharSource charSource)
    : base(reader)
  {
    this.charSource = charSource;
  }

  /// <summary>
  /// Reads one token and dispatches on its type name; a null token gives null.
  /// </summary>
  public object ReadObject()
  {
    ContextValue token = this.ReadToken();
    if (token == null)
      return (object) null;
    // The prefix test runs before the exact-name checks, so a prefixed type name never reaches
    // them.
    if (TypeNameFormatter2.HasPrefix(token.GetTypeName(), StringTable2.Lookup(-2077775932)))
      return (object) this.ReadPrefixedObject(token);
    string typeName = token.GetTypeName();
    if (typeName == StringTable2.Lookup(-2077775894))
      return (object) this.ReadRecord(token);
    if (typeName == StringTable2.Lookup(-2077776359))
      return (object) this.ReadKeyParameters(token);
    // Several branches accept either of two type names for the same reader.
    if (typeName == StringTable2.Lookup(-2077776683) || typeName == StringTable2.Lookup(-2077776372))
      return (object) this.ReadEncryptedDocument(token);
    if (typeName == StringTable2.Lookup(-2077776829) || typeName == StringTable2.Lookup(-2077776338))
      return (object) this.ReadContentItem(token);
    if (typeName == StringTable2.Lookup(-2076847367) || typeName == StringTable2.Lookup(-2077776297))
      return (object) this.ReadContentPart(token);
    if (typeName == StringTable2.Lookup(-2077776740))
      return (object) this.ReadCertificate(token);
    if (typeName == StringTable2.Lookup(-2077776755))
      return (object) this.ReadSecurity(token);
    // An unrecognised type name throws IOException with the name appended to the message.
    throw new System.IO.IOException(StringTable2.Lookup(-2077776307) + token.GetTypeName());
  }

  private CipherBase4 ReadKeyParameters(ContextValue token)
  {
    // The token content must convert to a ValuePair, whose two parts go to KeyParameters2 with a
    // false flag.
    ValuePair pair = ValuePair.FromObject((object) token.GetContent());
    return (CipherBase4) new KeyParameters2(false, pair.GetFirst(), pair.GetSecond());
  }

  private CipherBase4 ReadRecord(ContextValue token) => RecordFactory2.CreateRecord(token.GetContent());

  private ContentItem2 ReadContentItem(ContextValue token)
  {
    // Construction failures are rethrown as ObjectParseException carrying the exception's full
    // text rather than as an inner exception; ReadCertificate and ReadEncryptedDocument do the
    // same with the same message.
    try
    {
      return new ContentItem2(token.GetContent());
    }
    catch (System.Exception ex)
    {
      throw new ObjectParseException(StringTable2.Lookup(-2077776279) + ex.ToString());
    }
  }

  private CertificateInfo ReadCertificate(ContextValue token)
  {
    try
    {
      return new CertificateInfo(token.GetContent());
    }
    catch (System.Exception ex)
    {
      throw new ObjectParseException(StringTable2.Lookup(-2077776279) + ex.ToString());
    }
  }

  private EncryptedDocument ReadEncryptedDocument(ContextValue token)
  {
    try
    {
      return new EncryptedDocument(token.GetContent());
    }
    catch (System.Exception ex)
    {
      throw new ObjectParseException(StringTable2.Lookup(-2077776279) + ex.ToString());
    }
  }

  /// <summary>
  /// ReadSecurity and ReadRecord do not wrap, so their exceptions reach the caller unchanged.
  /// </summary>
  private DocumentSecurity ReadSecurity(ContextValue token) => new DocumentSecurity(token.GetContent());

  private ContentPart ReadContentPart(ContextValue token)
  {
    // Uses a different message prefix from the other wrapping readers.
    try
    {
      return ContentPart.FromObject((object) token.GetContent());
    }
    catch (System.Exception ex)
    {
      throw new ObjectParseException(StringTable2.Lookup(-2077776236) + ex.ToString());
    }
  }
}
