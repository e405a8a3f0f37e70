/*
 * Reads a group shape only when the current element has the expected name and returns null
 * otherwise.
 */
using ZenbeMex.Drawing;

internal sealed class GroupShapeReader : ParserBase2
{
	private GroupShapeReader()
	{
	}

	internal static GroupShape ReadGroupShape(DocumentLoader5 loader)
	{
		TokenReader3 reader = loader.CurrentContext();
		if (reader.aavj() != StringTable.cgza(1247597308))
		{
			return null;
		}
		// Children with the matching name are each built, so the last one wins, and null is
		// returned if none appears. Other children are skipped through csnu.
		GroupShape result = null;
		while (reader.aaux(StringTable.cgza(1247597308)))
		{
			if (reader.aavj() == StringTable.cgza(1247249991))
			{
				result = GroupShapeBuilder.CreateGroupShapeWithLock(loader);
			}
			else
			{
				ParserBase2.csnu(reader);
			}
		}
		return result;
	}
}
