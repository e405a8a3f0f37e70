/*
 * An IFieldProcessor node with fixed answers. All Is queries return false except IsVisible, which
 * returns true, and IsMarked, which reports the flag set through SetMarked. NodeType is
 * Position2.None and both field accessors return null. NodeText, ChildNodeType, DisplayText,
 * BookmarkValue, Position and CountStyledRuns always throw InvalidOperationException. isMarked is
 * its only mutable state, and it starts false.
 */
using System;

using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class PlaceholderNode3 : IFieldProcessor
{
	public PlaceholderNode3()
	{
	}

	public bool IsBookmarkStart()
	{
		return false;
	}

	public bool IsBookmarkEnd()
	{
		return false;
	}

	public bool IsSpecial()
	{
		return false;
	}

	public bool IsComposite()
	{
		return false;
	}

	public bool IsLeaf()
	{
		return false;
	}

	public bool IsRemovable()
	{
		return false;
	}

	public bool IsVisible()
	{
		return true;
	}

	public string NodeText()
	{
		throw new InvalidOperationException();
	}

	public Position2 ChildNodeType()
	{
		throw new InvalidOperationException();
	}

	public Position2 NodeType()
	{
		return Position2.None;
	}

	public string DisplayText()
	{
		throw new InvalidOperationException();
	}

	public Bookmark BookmarkValue()
	{
		throw new InvalidOperationException();
	}

	public int Position()
	{
		throw new InvalidOperationException();
	}

	public int CountStyledRuns(Paragraph d, Style e)
	{
		throw new InvalidOperationException();
	}

	public ZenbeMex.Fields.FieldEnd EndField()
	{
		return null;
	}

	public ZenbeMex.Fields.FieldStart StartField()
	{
		return null;
	}

	public bool IsMarked()
	{
		return isMarked;
	}

	public void SetMarked(bool d)
	{
		isMarked = d;
	}

	public bool IsHidden()
	{
		return false;
	}

	private bool isMarked;
}
