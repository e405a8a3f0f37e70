/*
 * Record holding a page number parsed from command text; Accept pushes document state when the
 * number is zero and pops it otherwise.
 */
using System;

internal sealed class PageNumberTag : NamedRecordBase2
{
	private int pageNumber;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922802597);
	}

	public int GetPageNumber()
	{
		return pageNumber;
	}

	public void SetPageNumber(int leftEdge)
	{
		pageNumber = leftEdge;
	}

	public override int IndexOf(string commandString)
	{
		// Drops the first two characters and the last one, so "xx12;" yields "12". Empty text
		// keeps the previous number, and non-numeric text makes int.Parse throw.
		string text = commandString.Substring(2, commandString.Length - 1 - 2);
		if (text.Length > 0)
		{
			pageNumber = int.Parse(text);
		}
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		if (pageNumber == 0)
		{
			state.Push();
			return;
		}
		try
		{
			state.Pop();
		}
		catch (ArgumentOutOfRangeException)
		{
		}
	}

	public override string ToString()
	{
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802655).Replace(ResourceStrings2.GetString(-923331296), pageNumber.ToString());
	}
}
