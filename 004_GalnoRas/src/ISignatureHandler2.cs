using DraneZo;
using DraneZo.Facades;

/// <summary>
/// Holds an DraneZo document and a PdfContentEditor, each of which can be replaced.
/// </summary>
internal interface ISignatureHandler2
{
	Document PdfDocument();

	void PdfDocument(Document value);

	PdfContentEditor GetContentEditor();

	void SetContentEditor(PdfContentEditor value);
}
