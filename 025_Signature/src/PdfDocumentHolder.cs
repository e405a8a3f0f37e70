/*
 * Keeps one Document, which SetDocument stores and GetDocument2 returns unchanged; finalizing
 * state passes the PdfDocumentLoader singleton to SetPageCounter.
 */
using DraneZo;

/// <summary>
/// Хранит PDF документ
/// </summary>
internal sealed class PdfDocumentHolder : VerifyOptionsHolder
{
    private Document document;

    public PdfDocumentHolder()
    {
    }

    public Document GetDocument2()
    {
        return this.document;
    }

    public void SetDocument(Document value)
    {
        this.document = value;
    }

    internal override void OnFinalizeState()
    {
        this.SetPageCounter(SingletonBase<PdfDocumentLoader>.Instance());
    }
}
