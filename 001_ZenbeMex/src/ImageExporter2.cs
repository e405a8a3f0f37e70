/*
 * Holds a layout node, a target size and an enabled flag, and renders that node as an image into a
 * stream; the flag is only stored and returned by IsEnabled and is not read by Save.
 */
using System.Drawing;
using System.IO;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class ImageExporter2
{
	private readonly SizeF size;

	private readonly LayoutNode2 source;

	private readonly bool enabled;

	private readonly ILayoutContext context;

	internal ImageExporter2(LayoutNode2 source, SizeF size, bool enabled, ILayoutContext context)
	{
		this.source = source;
		this.size = size;
		this.enabled = enabled;
		this.context = context;
	}

	internal void Save(Stream stream, BlockKind3 kind)
	{
		// The save format follows the block kind, and 72 dpi makes one output pixel equal one
		// point; anti-aliasing is on and fields are not updated before rendering.
		ImageSaveOptions options = new ImageSaveOptions(FileFormatUtil.ToSaveFormat(kind));
		options.UseGdiEmfRenderer = false;
		options.UseAntiAliasing = true;
		options.Resolution = 72f;
		options.SetUpdateFields(false);
		ShapeImageRenderer.SaveToStream(Source(), Size(), stream, options, context);
	}

	internal SizeF Size()
	{
		return size;
	}

	internal LayoutNode2 Source()
	{
		return source;
	}

	internal bool IsEnabled()
	{
		return enabled;
	}
}
