/*
 * Writes and reads the Canvas element for GarmenixCanvas nodes. WriteContent emits each of three
 * optional values under the names Opacity, ClipPath and AlphaMask only when it is non-null, then a
 * nested document through ComponentSerializer. CreateNode reads the same names back with TryRead
 * calls, so anything absent from the input stays unset on the new node.
 */
using Aspose.Rendering;

internal sealed class CanvasNodeSerializer : NodeSerializerBase
{
	public CanvasNodeSerializer()
	{
	}
	[System.Runtime.CompilerServices.SpecialName]
	protected override string GetElementName()
	{
		return "Canvas";
	}
	public override bool CanWrite(GarmenixNode node)
	{
		return node as GarmenixCanvas != null;
	}
	protected override void WriteContent(GarmenixNode node, LazyStreamReader context)
	{
		// Relies on CanWrite having accepted the node; any other node type yields null here.
		GarmenixCanvas garmenixCanvas = node as GarmenixCanvas;
		if (garmenixCanvas.akwu() != null)
		{
			context.Reader().aylc("Opacity", garmenixCanvas.akwu());
		}
		if (garmenixCanvas.akww() != null)
		{
			context.Reader().ayla("ClipPath", garmenixCanvas.akww());
		}
		if (garmenixCanvas.sgi() != null)
		{
			context.Reader().ayla("AlphaMask", garmenixCanvas.sgi());
		}
		if (garmenixCanvas.akwy() != null)
		{
			ComponentSerializer.WriteDocument(context, garmenixCanvas.akwy());
		}
	}
	protected override GarmenixNode CreateNode(GarmenixNodeReader reader)
	{
		GarmenixCanvas garmenixCanvas = new GarmenixCanvas();
		Transform2D transform;
		FilterGraph filters;
		if (reader.TryReadMatrix("Opacity", out transform))
		{
			garmenixCanvas.akwv(transform);
		}
		GarmenixPath clipPath;
		if (reader.TryReadPath("ClipPath", out clipPath))
		{
			garmenixCanvas.akwx(clipPath);
		}
		PageLink alphaMask;
		if (reader.TryReadShape("AlphaMask", out alphaMask))
		{
			garmenixCanvas.sgj(alphaMask);
		}
		filters = ComponentSerializer.ReadDocument(reader);
		if (filters != null)
		{
			garmenixCanvas.akwz(filters);
		}
		return garmenixCanvas;
	}
}
