/*
 * Serializes GarmenixBookmark nodes: Accepts admits only that type, WriteContent stores two
 * bookmark values under two keys through the source's cache, and CreateNode reads the same two
 * keys back as a string and a PointF.
 */
using System.Drawing;
using Aspose.Rendering;

internal sealed class BookmarkNodeConverter : NodeSerializer
{
	protected override string GetTagName()
	{
		return StringTable.DecodeString(2109716975);
	}

	public override bool Accepts(GarmenixNode node)
	{
		return node is GarmenixBookmark;
	}

	protected override void WriteContent(GarmenixNode node, StreamBackedSource2 source)
	{
		GarmenixBookmark bookmark = node as GarmenixBookmark;
		source.GetCache().ajwz(StringTable.DecodeString(2109505418), bookmark.avos());
		source.GetCache().ajwy(StringTable.DecodeString(2109649717), bookmark.aopr());
	}

	protected override GarmenixNode CreateNode(NodeValueParser parser)
	{
		string title = null;
		PointF position = default(PointF);
		// If either key is missing or fails to parse, null is returned rather than a partly filled
		// bookmark.
		if (parser.TryGetString(StringTable.DecodeString(2109505418), out title) && parser.TryGetPointF(StringTable.DecodeString(2109649717), out position))
		{
			return new GarmenixBookmark(position, title);
		}
		return null;
	}
}
