/// <summary>
/// PdfViewRenderer that forwards the requested page numbers and output stream unchanged to the held
/// WordsPageRenderer's SaveAsPdf.
/// </summary>
internal sealed class SlidesStreamWriter : PdfViewRenderer {
	private readonly WordsPageRenderer renderer;

	private WordsPageRenderer GetRenderer() {
		return renderer;
	}

	#region Methods

	protected internal override void RenderPages(int[] pageNumbers, System.IO.Stream output) {
		GetRenderer().SaveAsPdf(pageNumbers, output);
	}
	#endregion
}
