using GalnoRas.Signature.Domain;

internal sealed class DocumentInfoProvider3 : TypeCache<DocumentInfoProvider3>, IDocumentInfoProvider
{
    public IDocumentInfo GetDocumentInfo(DocumentInfoProcess process)
    {
        ISignatureHost host = process.GetDocument().Content as ISignatureHost;

        DocumentInfo docInfo = process.NewDocumentInfo(host.Count);
        foreach (IImageFrame frame in host.Pages)
        {
            // The arguments go height, index, then width. A frame 600 wide is passed as
            // 600.
            docInfo.AddPage(frame.Height, frame.Index, frame.Width);
        }

        return docInfo;
    }
}
