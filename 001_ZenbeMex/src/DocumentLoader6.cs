/// <summary>
/// Loads a stream into the target Document. The container comes from the format info when one is
/// given; otherwise Open rewinds the stream and builds a BinaryContainer over it. DocumentLoader3
/// then produces a session, which krh applies to the document. IsOpen always reports false and
/// GetStream returns null.
/// </summary>
internal sealed class DocumentLoader6 : IStreamHandle
{
    private readonly System.IO.Stream stream;

    private readonly ZenbeMex.Document document;

    private BinaryContainer container;

    internal DocumentLoader6(System.IO.Stream input, ZenbeMex.Loading.LoadOptions loadOptions, ZenbeMex.FileFormatInfo formatInfo, ZenbeMex.Document target)
    {
        stream = input;
        document = target;
        if (formatInfo != null)
        {
            container = formatInfo.ffwa();
        }
    }

    public void Open()
    {
        if (container == null)
        {
            stream.Position = 0L;
            container = new BinaryContainer(stream);
        }
        SessionContext2 session = new DocumentLoader3(container).Load();
        new krh(document).ckpl(session);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsOpen()
    {
        return false;
    }

    public System.IO.Stream GetStream()
    {
        return null;
    }
}
