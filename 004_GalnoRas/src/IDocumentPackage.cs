/// <summary>
/// Package contract: loaded from an IContextHolder, with getters and setters for cipher-suite data,
/// compression tags, a flag and a property dictionary, plus root, writer, reader and transform
/// accessors.
/// </summary>
internal interface IDocumentPackage
{
    void Load(IContextHolder p0);

    CipherSuiteId[] Data();

    CompressionMethod4[] Tags();

    System.Collections.IDictionary Properties();

    void SetDataBytes(byte[] p0);

    void SetDataItem(CipherSuiteId p0);

    void SetTag(CompressionMethod4 p0);

    void SetFlag(bool p0);

    void SetProperties(System.Collections.IDictionary p0);

    IStreamWriter2 Root();

    IWriter Writer();

    IStreamTransform3 Reader();

    IByteTransform Transform();
}
