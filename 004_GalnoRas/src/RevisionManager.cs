/*
 * Lists, accepts or rejects all revisions of a word document; each call fetches the document
 * through LoadWordDocument, and listing maps revisions through one RevisionConverter per manager.
 */
using GalnoRas.Metadata.Formats.Document;

internal sealed class RevisionManager
{
    private readonly DocumentContext document;
    private readonly RevisionConverter converter;

    public RevisionManager(DocumentContext document)
    {
        this.document = document;
        this.converter = new RevisionConverter();
    }
    
    public WordProcessingRevision[] GetRevisions()
    {
        return converter.ConvertToRevisions(document.LoadWordDocument().Revisions);
    }

    public void AcceptAll()
    {
        document.LoadWordDocument().Revisions.AcceptAll();
    }
    
    public void RejectAll()
    {
        document.LoadWordDocument().Revisions.RejectAll();
    }
}
