/*
 * Fills the given multileader context data from a bit stream. It reads a count-prefixed list of
 * nodes, each holding count-prefixed breaks and leader lines, then the content scale, base point,
 * text sizes, the four attachment and alignment shorts, and an MText bit. The two empty virtual
 * hooks let subclasses read extra fields: one after each line's index, one after each node's
 * lines.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal class ContextDataReader : BitStreamReader
{
	protected CadMLeaderContextData ContextData;

	public ContextDataReader(CadMLeaderContextData A_0, DimensionData A_1)
		: base(A_1)
	{
		ContextData = A_0;
	}

	public override void ReadBody()
	{
		int num = ReadInt();
		for (int i = 0; i < num; i++)
		{
			CadMLeaderNode cadMLeaderNode = new CadMLeaderNode();
			ContextData.Nodes.Add(cadMLeaderNode);
			cadMLeaderNode.HasSetLastLeaderLinePoint = ReadBit();
			cadMLeaderNode.HasSetDoglegVector = ReadBit();
			// Both points are always read, whatever the two flags just read say.
			Read3DPointInto(cadMLeaderNode.LastLeaderLinePoint);
			Read3DPointInto(cadMLeaderNode.DoglegVector);
			int num2 = ReadInt();
			for (int j = 0; j < num2; j++)
			{
				CadMLeaderContextBreak cadMLeaderContextBreak = new CadMLeaderContextBreak();
				Read3DPointInto(cadMLeaderContextBreak.StartPoint);
				Read3DPointInto(cadMLeaderContextBreak.EndPoint);
				cadMLeaderNode.Breaks.Add(cadMLeaderContextBreak);
			}
			// The first break's start and end point objects are also assigned to the node's own
			// break fields. With zero breaks those fields are left as they were.
			if (cadMLeaderNode.Breaks.Count > 0)
			{
				cadMLeaderNode.BreakStartPoint = cadMLeaderNode.Breaks[0].StartPoint;
				cadMLeaderNode.BreakEndPoint = cadMLeaderNode.Breaks[0].EndPoint;
			}
			cadMLeaderNode.BranchIndex = ReadInt();
			cadMLeaderNode.DogLegLength = ReadDoubleField();
			int num3 = ReadInt();
			for (int k = 0; k < num3; k++)
			{
				CadMLeaderLine cadMLeaderLine = new CadMLeaderLine();
				cadMLeaderNode.Lines.Add(cadMLeaderLine);
				int num4 = ReadInt();
				for (int l = 0; l < num4; l++)
				{
					Cad3DPoint item = new Cad3DPoint();
					Read3DPointInto(item);
					cadMLeaderLine.LeaderPoints.Add(item);
				}
				int num5 = ReadInt();
				for (int m = 0; m < num5; m++)
				{
					CadMLeaderContextBreakInfo item5 = new CadMLeaderContextBreakInfo();
					cadMLeaderLine.BreakInfos.Add(item5);
					item5.SegmentIndex = ReadInt();
					int num6 = ReadInt();
					for (int n = 0; n < num6; n++)
					{
						CadMLeaderContextBreak cadMLeaderContextBreak2 = new CadMLeaderContextBreak();
						Read3DPointInto(cadMLeaderContextBreak2.StartPoint);
						Read3DPointInto(cadMLeaderContextBreak2.EndPoint);
						item5.Breaks.Add(cadMLeaderContextBreak2);
					}
				}
				// Only when the first break info has at least one break are its segment index and
				// first break points copied to the line. A first info with zero breaks leaves them
				// unset, even if later infos have breaks.
				if (cadMLeaderLine.BreakInfos.Count > 0 && cadMLeaderLine.BreakInfos[0].Breaks.Count > 0)
				{
					cadMLeaderLine.BreakPointIndex = cadMLeaderLine.BreakInfos[0].SegmentIndex;
					cadMLeaderLine.BreakStartPoint = cadMLeaderLine.BreakInfos[0].Breaks[0].StartPoint;
					cadMLeaderLine.BreakEndPoint = cadMLeaderLine.BreakInfos[0].Breaks[0].EndPoint;
				}
				cadMLeaderLine.LeaderLineIndex = ReadInt();
				// The hook runs right after the line index, so a subclass reads its extra fields
				// from that stream position, before the next line starts.
				ReadLeaderLine(cadMLeaderLine);
			}
			if (cadMLeaderNode.Lines.Count > 0)
			{
				// The first line becomes the node's single LeaderLine. With zero lines it stays as
				// it was; the same rule applies to LeaderNode below.
				cadMLeaderNode.LeaderLine = cadMLeaderNode.Lines[0];
			}
			ReadLeaderNode(cadMLeaderNode);
		}
		if (ContextData.Nodes.Count > 0)
		{
			ContextData.LeaderNode = ContextData.Nodes[0];
		}
		ContextData.ContentScale = ReadDoubleField();
		Read3DPointInto(ContextData.BasePoint);
		ContextData.TextHeight = ReadDoubleField();
		ContextData.ArrowHeadSize = ReadDoubleField();
		ContextData.TextLandingGap = ReadDoubleField();
		ContextData.TextLeftAttachmentType = ReadShort();
		ContextData.TextRightAttachmentType = ReadShort();
		ContextData.TextAngleType = ReadShort();
		ContextData.TextAlignmentType = ReadShort();
		ContextData.HasMText = ReadBit();
	}

	protected virtual void ReadLeaderLine(CadMLeaderLine A_0)
	{
	}

	protected virtual void ReadLeaderNode(CadMLeaderNode A_0)
	{
	}
}
