/*
 * Supplies the leader line, leader node and extra context fields read by MLeaderContextDataReader,
 * each in a fixed stream order.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MLeaderEntityHandler2 : MLeaderContextDataReader
{
	protected override void ReadLeaderLine(CadMLeaderLine line)
	{
		line.LeaderType = ReadShort();
		line.Color = ReadColorIndex();
		line.Weight = ReadInt();
		line.ArrowSize = ReadDoubleField();
		line.Flags = ReadInt();
	}

	protected override void ReadLeaderNode(CadMLeaderNode node)
	{
		node.Attribute271 = ReadShort();
	}

	/// <summary>
	/// Two style attachment values follow the shared context fields.
	/// </summary>
	protected override void ReadExtraFields()
	{
		GetContextData().StyleTopAttachment = ReadShort();
		GetContextData().StyleBottomAttachment = ReadShort();
	}
}
