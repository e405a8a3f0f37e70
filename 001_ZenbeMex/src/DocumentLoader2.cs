/*
 * Loads a stream into the given Document by trying readers in a fixed order: a zip check only in
 * Zip load mode, then FormatLoader, then a binary container bound through BindingContext. IsOpen
 * and GetStream always report nothing open.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Loading;

internal sealed class DocumentLoader2 : IStreamHandle
{
    private readonly LoadOptions loadOptions;
    private readonly FileFormatInfo formatInfo;
    private readonly Stream stream;
    private readonly Document document;

    internal DocumentLoader2(Stream stream, LoadOptions loadOptions, FileFormatInfo formatInfo, Document document)
    {
        this.loadOptions = loadOptions;
        this.formatInfo = formatInfo;
        this.stream = stream;
        this.document = document;
    }

    public void Open()
    {
        // In Zip mode a successful TryLoad ends Open here. In any other mode, or when TryLoad
        // fails, the remaining readers are tried.
        if (loadOptions.GetLoadMode() != LoadMode.Zip || !ZipDocumentChecker.TryLoad(stream, document))
        {
            if (FormatLoader.IsSupported(stream))
            {
                FormatLoader.LoadDocument(stream, document);
                return;
            }
            bool isEncrypted = false;
            BinaryContainer container;
            // A supplied FileFormatInfo provides both the container and the encryption flag.
            // Without one, the raw stream is wrapped and treated as unencrypted.
            if (formatInfo != null)
            {
                container = formatInfo.GetContainer();
                isEncrypted = formatInfo.IsEncrypted;
            }
            else
            {
                container = new BinaryContainer(stream);
            }
            BindingContext context = new BindingContext(container, document, loadOptions, isEncrypted);
            context.Load();
        }
    }

    public bool IsOpen()
    {
        return false;
    }

    public Stream GetStream()
    {
        return null;
    }
}
