/*
 * Encrypts a document and wraps the result in a PartReader, keyed either by a password or by a key
 * node. Both paths send the loader's output through a cipher into memory, build kryptoSave through
 * ValueWrapper3.cnbx with a context callback, and pack the chain, the data and the optional cpjf
 * collection into a ContentPart. Each failure type is rethrown as a MailMergeException with its
 * own message.
 */
using System;
using System.IO;

/// <summary>
/// Provides methods to encrypt the document.
/// </summary>
internal sealed partial class DocumentSaver2 : DocumentSaverBase {
  /// <summary>
  /// Constructs a new instance.
  /// </summary>
  public DocumentSaver2() { }

  /// <summary>
  /// Constructs a new instance.
  /// </summary>
  /// <param name="random">Random source.</param>
  public DocumentSaver2(RandomSource3 random) 
    : base(random) { }

  /// <summary>
  /// Writes the document encrypted with keys from the given generator.
  /// </summary>
  /// <param name="loader">Source of the document data.</param>
  /// <param name="password">Password.</param>
  /// <param name="generator">Key generator.</param>
  private PartReader SaveEncrypted(IStreamLoader loader, string password, KeyGeneratorBase generator)
  {
    // The context is bound into the delegate given to ValueWrapper3.cnbx, so its key must be
    // assigned before that call.
    var context = new SaveContext();
    context.owner = this;
    // It is declared outside the try so that the chain set by cpjh reaches the PackageDescriptor
    // built after error handling. If cpjh fails, the method throws, so the chain is never used
    // unset.
    CertificateChain chain = null;
    ByteSource2 infoData;
    try
    {
      // One salt feeds both the derived key and the cpjh node, so both come from the same
      // generator output.
      byte[] salt = generator.bkkp();
      context.key = ByteDecoder.dbyj(password, salt);
      NodeBase2 node = cpjh(password, salt);
      ICipherParameters parameters;
      chain = cpjh(password, context.key, node, out parameters);
      IStreamCodec codec = ExportFactory.bltt(password);
      // The codec is initialised with true and with parameters combined with cpje before any data
      // is written through it.
      codec.Process(true, (ICipherParameters)new CipherParameters2(parameters, cpje));

      var infoStream = new MemoryStream();
      // The using block ends before ToArray reads infoStream, so anything the cipher stream writes
      // on disposal is included.
      using (var cipherStream = new CipherOutputStream(infoStream, null, codec))
        loader.ReadInto(cipherStream);

      infoData = new ByteArraySource(infoStream.ToArray());
    }
    catch (RenderException2 ex)
    {
      // SaveToStream uses the same three message ids, so both save paths report the same failure
      // in the same way. The original exception is kept as the inner exception.
      throw new MailMergeException(StringTable2.Lookup(-2077970652), ex);
    }
    catch (CryptoException2 ex)
    {
      throw new MailMergeException(StringTable2.Lookup(-2077970618), ex);
    }
    catch (IOException ex)
    {
      throw new MailMergeException(StringTable2.Lookup(-2077970592), ex);
    }

    ValueWrapper3 kryptoSave;
    try
    {
      // This second stage has its own handlers for crypto and unsupported-feature errors.
      kryptoSave = ValueWrapper3.cnbx<IConverter2>(cpjd, new Func<IConverter2, NodeBase2>(context.aoxh));
    }
    catch (CryptoException2 ex)
    {
      throw new MailMergeException(StringTable2.Lookup(-2077970511), ex);
    }
    catch (UnsupportedFeatureException ex)
    {
      throw new MailMergeException(StringTable2.Lookup(-2077970486), ex);
    }

    var dataInputStream = new PackageDescriptor(BuiltInStyles.TitleStyle, chain, infoData);
    Asn1Collection dirFix = null;
    if (cpjf != null)
    {
      // A new empty dictionary is passed on every save. When cpjf is null, dirFix stays null.
      dirFix = FugSequence.FromCollection((System.Collections.Generic.IReadOnlyCollection<NodeBase2>)cpjf.aala(new System.Collections.Generic.Dictionary<ContextKey, object>()));
    }
    ShapeWrapInfo wrapInput = new ShapeWrapInfo((ValuePair5)null, (Asn1Collection)kryptoSave, dataInputStream, dirFix);
    return new PartReader(new ContentPart(BuiltInStyles.HeadingStyle, (NodeBase2)wrapInput));
  }

  /// <summary>
  /// Writes the document encrypted with the password.
  /// </summary>
  /// <param name="loader">Source of the document data.</param>
  /// <param name="password">Password.</param>
  public PartReader SaveToPath(IStreamLoader loader, string password)
  {
    try {
      var encryptionInfo = NameRegistry2.CreateFromName(password);
      // The only difference from SaveToPathWithCode is the count: here it comes from
      // encryptionInfo.bkkm(), not from the caller.
      encryptionInfo.bkkn(new CountedItem(cpje, encryptionInfo.bkkm()));

      return SaveEncrypted(loader, password, encryptionInfo);
    } catch (RenderException2 ex) {
      // SaveEncrypted turns its guarded failures into MailMergeException itself. This catch wraps
      // a RenderException2 thrown outside those handlers.
      throw new MailMergeException(StringTable2.Lookup(-2077970452), ex);
    }
  }

  /// <summary>
  /// Writes the document encrypted with the key of the given node.
  /// </summary>
  /// <param name="loader">Source of the document data.</param>
  /// <param name="node">Node providing the key.</param>
  public PartReader SaveToStream(IStreamLoader loader, IStyledNode node)

  {
    var context = new StreamSaveContext();
    context.owner = this;
    ByteSource2 infoData;
    try
    {
      // The descriptor is cast through object to KeyParameter. A descriptor of another type throws
      // InvalidCastException, which none of these catches handle.
      context.source = (KeyParameter)(object) node.GetDescriptor();

      var infoStream = new MemoryStream();
      using (var dataStream = ((IStreamFactory) node).CreateWriter(infoStream).cmue())
        loader.ReadInto(dataStream);

      infoData = new ByteArraySource(infoStream.ToArray());
    }
    catch (RenderException2 ex)
    {
      throw new MailMergeException(StringTable2.Lookup(-2077970652), ex);
    }
    catch (CryptoException2 ex)
    {
      throw new MailMergeException(StringTable2.Lookup(-2077970618), ex);
    }
    catch (IOException ex)
    {
      throw new MailMergeException(StringTable2.Lookup(-2077970592), ex);
    }

    ValueWrapper3 kryptoSave;
    try
    {
      kryptoSave = ValueWrapper3.cnbx<IConverter2>(cpjd, new Func<IConverter2, NodeBase2>(context.aoxk));
    }
    catch (CryptoException2 ex)
    {
      throw new MailMergeException(StringTable2.Lookup(-2077970511), ex);
    }
    catch (UnsupportedFeatureException ex)
    {
      throw new MailMergeException(StringTable2.Lookup(-2077970486), ex);
    }


    // In this path the chain comes from the node's GetCipher, not from cpjh.
    var dataInputStream = new PackageDescriptor(BuiltInStyles.TitleStyle, (CertificateChain)((IStreamFactory)node).GetCipher(), infoData);
    Asn1Collection dirFix = null;
    if (cpjf != null)
    {
      dirFix = FugSequence.FromCollection((System.Collections.Generic.IReadOnlyCollection<NodeBase2>)cpjf.aala(new System.Collections.Generic.Dictionary<ContextKey, object>()));
    }
    ShapeWrapInfo wrapInput = new ShapeWrapInfo((ValuePair5)null, (Asn1Collection)kryptoSave, dataInputStream, dirFix);
    return new PartReader(new ContentPart(BuiltInStyles.HeadingStyle, (NodeBase2)wrapInput));
  }

  /// <summary>
  /// Writes the document encrypted with the password and the given code.
  /// </summary>
  /// <param name="loader">Source of the document data.</param>
  /// <param name="password">Password.</param>
  /// <param name="code">Code passed to the key generator.</param>
  public PartReader SaveToPathWithCode(IStreamLoader loader, string password, int code)
  {
    try
    {
      var encryptionInfo = NameRegistry2.CreateFromName(password);
      // The caller's code replaces the bkkm() value used by SaveToPath.
      encryptionInfo.bkkn(new CountedItem(cpje, code));

      return SaveEncrypted(loader, password, encryptionInfo);
    }
    catch (RenderException2 ex)
    {
      throw new MailMergeException(StringTable2.Lookup(-2077970452), ex);
    }
  }

  private sealed partial class SaveContext {
    public KeyParameter key;
    public DocumentSaver2 owner;
  }

  private sealed partial class StreamSaveContext {
    public KeyParameter source;
    public DocumentSaver2 owner;
  }

}
