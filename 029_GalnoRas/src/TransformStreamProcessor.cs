/*
 * Loads each page from the source stream, lets the replacer produce a new encoder for that page
 * number, saves it to the destination, and disposes both encoders.
 */
using System.IO;

internal sealed class TransformStreamProcessor : PageStreamRenderer
{
	readonly INodeReplacer replacer;

	public TransformStreamProcessor(IPageRenderer renderer, INodeReplacer replacer)
		: base(renderer)
	{
		this.replacer = replacer;
	}

	protected override void WritePage(int pageNumber, Stream source, Stream destination)
	{
		using (BitmapEncoder original = BitmapEncoder.Load(source))
		{
			using (BitmapEncoder replaced = this.replacer.ReplaceNode(pageNumber, original))
			{
				replaced.Save(destination);
			}
		}
	}
}
