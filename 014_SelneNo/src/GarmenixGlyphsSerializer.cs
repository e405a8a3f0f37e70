/*
 * Maps GarmenixGlyphs nodes to and from named values. WriteContent emits the glyph settings, and
 * CreateNode rebuilds a node from a GarmenixNodeReader or returns null when required values are
 * missing. Every name comes from StringTable. Each optional value is written only when present and
 * applied only when it reads back successfully, so both sides must use the same keys.
 */
using System.Drawing;
using System.IO;
using Aspose.Rendering;

internal sealed class GarmenixGlyphsSerializer : NodeSerializerBase
{
	public GarmenixGlyphsSerializer()
	{
	}

	protected override string GetElementName()
	{
		return StringTable.GetString(1522550417);
	}

	public override bool CanWrite(GarmenixNode node)
	{
		return node is GarmenixGlyphs;
	}

	protected override void WriteContent(GarmenixNode node, LazyStreamReader writer)
	{
		GarmenixGlyphs garmenixGlyphs = node as GarmenixGlyphs;
		// The first four values, including the optional akwu value that CreateNode reads back as a
		// matrix, go through aylc; the rest go through ayla.
		writer.Reader().aylc(StringTable.GetString(1522550404), garmenixGlyphs.dprc());
		writer.Reader().aylc(StringTable.GetString(1522549105), garmenixGlyphs.dprr());
		writer.Reader().aylc(StringTable.GetString(1522549089), (int)garmenixGlyphs.dpqt());
		if (garmenixGlyphs.akwu() != null)
		{
			writer.Reader().aylc(StringTable.GetString(1522549910), garmenixGlyphs.akwu());
		}
		writer.Reader().ayla(StringTable.GetString(1522740218), garmenixGlyphs.dpqv());
		writer.Reader().ayla(StringTable.GetString(1522739171), garmenixGlyphs.dprf());
		writer.Reader().ayla(StringTable.GetString(1522890353), garmenixGlyphs.qni());
		writer.Reader().ayla(StringTable.GetString(1522694524), garmenixGlyphs.dprk());
		if (garmenixGlyphs.dpqx() != null)
		{
			writer.Reader().ayla(StringTable.GetString(1522912036), garmenixGlyphs.dpqx());
		}
		if (garmenixGlyphs.dpra() != null)
		{
			writer.Reader().ayla(StringTable.GetString(1522549081), garmenixGlyphs.dpra());
		}
		if (garmenixGlyphs.akww() != null)
		{
			writer.Reader().ayla(StringTable.GetString(1522912089), (GarmenixNode)garmenixGlyphs.akww());
		}
		if (garmenixGlyphs.dprp() != null)
		{
			writer.Reader().ayla(StringTable.GetString(1522912066), garmenixGlyphs.dprp());
		}
		if (garmenixGlyphs.dpsd() != null)
		{
			// Channel data is serialized into a memory buffer and written as raw bytes; CreateNode
			// parses them back with ChannelData.ReadFrom.
			MemoryStream memoryStream = new MemoryStream();
			garmenixGlyphs.dpsd().WriteTo(memoryStream);
			writer.Reader().ayla(StringTable.GetString(1522549071), memoryStream.ToArray());
		}
		// dprz is written only when it holds a string; any other object is dropped.
		if (garmenixGlyphs.dprz() != null && garmenixGlyphs.dprz() is string)
		{
			writer.Reader().ayla(StringTable.GetString(1522549053), (string)garmenixGlyphs.dprz());
		}
		// The boolean is stored as one of two StringTable strings, and CreateNode treats only the
		// first, compared after ToLower, as true.
		writer.Reader().ayla(StringTable.GetString(1522549031), garmenixGlyphs.dpsb() ? StringTable.GetString(1522945741) : StringTable.GetString(1522691573));
	}

	protected override GarmenixNode CreateNode(GarmenixNodeReader reader)
	{
		TextFont font;
		PointF origin;
		string text;
		SizeF size;
		float fontSize;
		// Font, origin, text, size and font size are required and are read in this order; the
		// first failure short-circuits the rest and the method returns null.
		if (reader.TryReadFont(StringTable.GetString(1522740218), out font) && reader.cxel(StringTable.GetString(1522739171), out origin) && reader.TryReadStringOrEmpty(StringTable.GetString(1522890353), out text) && reader.cxem(StringTable.GetString(1522694524), out size) && reader.cxeb(StringTable.GetString(1522549105), out fontSize))
		{
			GarmenixGlyphs garmenixGlyphs;
			// Both hex colors must read successfully for the color constructor to be used;
			// otherwise the node is built from a brush, a pen or both, and with neither the method
			// returns null.
			if (reader.TryReadHexColor(StringTable.GetString(1522729989), out ArgbColor foreground) && reader.TryReadHexColor(StringTable.GetString(1522549023), out ArgbColor background))
			{
				garmenixGlyphs = new GarmenixGlyphs(font, foreground, background, origin, text, size, fontSize);
			}
			else
			{
				reader.TryReadBrush(StringTable.GetString(1522912036), out BrushBase brush);
				reader.TryReadPen(StringTable.GetString(1522549081), out PenStyle2 pen);
				if (brush == null && pen == null)
				{
					return null;
				}
				garmenixGlyphs = new GarmenixGlyphs(font, brush, pen, origin, text, size, fontSize);
			}
			int renderingMode;
			// The rendering mode travels as an int, matching the (int) cast in WriteContent.
			if (reader.TryReadInt32(StringTable.GetString(1522549089), out renderingMode))
			{
				garmenixGlyphs.dpqu((Aspose.Rendering.Garmenix.TextRenderingMode)renderingMode);
			}
			Transform2D transform;
			if (reader.TryReadMatrix(StringTable.GetString(1522549910), out transform))
			{
				garmenixGlyphs.dprh(transform);
			}
			GarmenixPath clipPath;
			if (reader.TryReadPath(StringTable.GetString(1522912089), out clipPath))
			{
				garmenixGlyphs.dpri(clipPath);
			}
			PageLink link;
			if (reader.TryReadShape(StringTable.GetString(1522912066), out link))
			{
				garmenixGlyphs.dprq(link);
			}
			byte[] channelBytes;
			if (reader.TryReadBytes(StringTable.GetString(1522549071), out channelBytes))
			{
				ChannelData channelData = new ChannelData();
				channelData.ReadFrom(new MemoryStream(channelBytes));
				// Empty channel data is not attached, so a node reloaded from an empty block has
				// no channel data set.
				if (!channelData.IsEmpty())
				{
					garmenixGlyphs.dpse(channelData);
				}
			}
			string tag;
			if (reader.TryReadStringOrEmpty(StringTable.GetString(1522549053), out tag))
			{
				garmenixGlyphs.dpsa(tag);
			}
			string flagText;
			if (reader.TryReadStringOrEmpty(StringTable.GetString(1522549031), out flagText))
			{
				garmenixGlyphs.dpsc(StringTable.GetString(1522945741).Equals(flagText.ToLower()));
			}
			return garmenixGlyphs;
		}
		return null;
	}
}
