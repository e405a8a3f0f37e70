/*
 * Writes the fields of each multileader line and node, and the style's attachments, in a fixed
 * order.
 */
using System;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MLeaderLineWriter : MLeaderContextEntity
{
    protected override void OnLeaderLine(CadMLeaderLine line)
    {
        WriteSmallInt(line.LeaderType);
        WriteColor(line.Color);
        WriteInteger(line.Weight);
        WriteDouble(line.ArrowSize);
        WriteInteger(line.Flags);
    }

    protected override void OnLeaderNode(CadMLeaderNode node)
    {
        // A null Attribute271 is written as 0, so it looks the same as an explicit 0 in the
        // output.
        short? attribute = node.Attribute271;
        WriteSmallInt(attribute ?? 0);
    }

    protected override void WriteAttachments()
    {
        // The top attachment is written before the bottom one.
        WriteSmallInt(contextData.StyleTopAttachment);
        WriteSmallInt(contextData.StyleBottomAttachment);
    }
}
