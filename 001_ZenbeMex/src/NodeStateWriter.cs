/*
 * Emits blocks through the writer's Emitter for a marker or for a node. Nothing is written unless
 * the text from anjs() passes StringHelper.IsValid. The name passed to cbsk depends on whether
 * kind is ChangeKind.bofr, and the marker variant also adds a hex payload built from a color-table
 * index and a style value.
 */
using ZenbeMex;

internal static class NodeStateWriter
{
	internal static void WriteFieldBlock(RtfDocumentWriter4 writer, MoveMarkerBase marker, ChangeKind kind)
	{
		Emitter emitter = writer.GetRtfWriter();
		if (StringHelper.IsValid(marker.anjs()))
		{
			emitter.cbsq();
			string name = ((kind == ChangeKind.bofr) ? StringTable2.Lookup(-2076640172) : StringTable2.Lookup(-2076640165));
			emitter.cbsk(name);
			// When anjz() is true, two extra named values are written, and the second is ankb()
			// plus one.
			if (marker.anjz())
			{
				emitter.cbsk(StringTable2.Lookup(-2076622115), marker.anka());
				emitter.cbsk(StringTable2.Lookup(-2076622131), marker.ankb() + 1);
			}
			emitter.cbso(marker.anjs());
			emitter.cbsn();
			// The color index comes from the writer's color table for anjq() and is narrowed to
			// short.
			short colorIndex = (short)writer.GetColorTable().bojv(marker.anjq());
			int styleValue = PropertyHelper.ango(marker.anjr());
			emitter.cbso(BuildHexPayload(colorIndex, styleValue));
			emitter.cbsr();
		}
	}

	internal static void WriteFieldNode(RtfDocumentWriter4 writer, NodeBase4 node, ChangeKind kind)
	{
		// The text comes from the bookmark found by id eeix() in the node's document, and anjs()
		// is called on that result directly.
		string text = NodeFinder.FindBookmarkById(node.Document, node.eeix()).anjs();
		Emitter emitter = writer.GetRtfWriter();
		if (StringHelper.IsValid(text))
		{
			emitter.cbsq();
			string name = ((kind == ChangeKind.bofr) ? StringTable2.Lookup(-2076640138) : StringTable2.Lookup(-2076640187));
			emitter.cbsk(name);
			emitter.cbso(text);
			emitter.cbsr();
		}
	}

	/// <summary>
	/// Packs two bytes of colorIndex and then four bytes of styleValue, low byte first. For
	/// example, colorIndex 3 with styleValue 0x01020304 gives 03 00 04 03 02 01, which is passed to
	/// StringHelper.brpr.
	/// </summary>
	private static string BuildHexPayload(short colorIndex, int styleValue)
	{
		byte[] array = new byte[6];
		for (int i = 0; i < 2; i++)
		{
			array[i] = (byte)colorIndex;
			colorIndex >>= 8;
		}
		for (int j = 0; j < 4; j++)
		{
			array[2 + j] = (byte)styleValue;
			styleValue >>= 8;
		}
		return StringHelper.brpr(array);
	}
}
