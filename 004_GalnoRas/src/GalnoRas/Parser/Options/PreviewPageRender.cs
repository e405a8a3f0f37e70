using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
	/// <summary>
	/// Represents callback for <see cref="PreviewOptions.PreviewPageRendering"/> event.
	/// </summary>
	/// <param name="info">Actual parameters.</param>
	[ComVisible(false)]
	public delegate void PreviewPageRender(PageRenderInfo info);
}
