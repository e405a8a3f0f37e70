/*
 * Mutable glyph entry that implements IGlyphEntry with a caption, four integer edges and a sort
 * order. Each field has a getter and a setter, some of them under odd names. The copy constructor
 * takes the caption and the four edges from another entry, and ToString builds a readable summary
 * of the fields.
 */
using System;

internal sealed class Segment3 : IGlyphEntry
{
	private CharReader owner;

	protected internal string caption;

	protected internal int leftEdge;

	protected internal int topEdge;

	protected internal int rightEdge;

	protected internal int bottomEdge;

	protected internal int sortOrder;

	public int GetLeftEdge()
	{
		return leftEdge;
	}

	public void __ne5b67a3c0e802cedbc61fbb2(int value)
	{
		leftEdge = value;
	}

	public int __ndb0330e7f318beadead601b8()
	{
		return topEdge;
	}

	public void SetTopEdge(int value)
	{
		topEdge = value;
	}

	public int GetRightEdge()
	{
		return rightEdge;
	}

	public void SetRightEdge(int value)
	{
		rightEdge = value;
	}

	public int GetBottomEdge()
	{
		return bottomEdge;
	}

	public void SetBottomEdge(int value)
	{
		bottomEdge = value;
	}

	public int GetSortOrder()
	{
		return sortOrder;
	}

	public void __nfcac8828cc86e45db2f77b00(int value)
	{
		sortOrder = value;
	}

	public string GetCaption()
	{
		return caption;
	}

	public void SetCaption(string value)
	{
		caption = value;
	}

	public CharReader GetOwner()
	{
		return null;
	}

	public void SetOwner(CharReader value)
	{
		owner = value;
	}

	/// <summary>
	/// The bottom edge part appears only when the value is positive. A null caption is replaced by
	/// a placeholder; otherwise three replacements run in order. The output lists sort order,
	/// caption, left edge, the bottom part, top edge and right edge.
	/// </summary>
	public override string ToString()
	{
		string text = string.Empty;
		if (bottomEdge > 0)
		{
			text = StringDecoder.DecodeString(312692207) + bottomEdge;
		}
		string text2 = GetCaption();
		if (text2 != null)
		{
			text2 = text2.Replace(StringDecoder.DecodeString(312691327), StringDecoder.DecodeString(312691319));
			text2 = text2.Replace(StringDecoder.DecodeString(312691213), StringDecoder.DecodeString(312691205));
			text2 = text2.Replace(StringDecoder.DecodeString(312691227), StringDecoder.DecodeString(312691219));
		}
		else
		{
			text2 = StringDecoder.DecodeString(312692223);
		}
		return StringDecoder.DecodeString(312692111) + GetSortOrder() + StringDecoder.DecodeString(312692100) + text2 + StringDecoder.DecodeString(312692125) + leftEdge + StringDecoder.DecodeString(312691303) + text + StringDecoder.DecodeString(312692183) + topEdge + StringDecoder.DecodeString(312691267) + GetRightEdge() + StringDecoder.DecodeString(312692115);
	}

	/// <summary>
	/// The other edges and the sort order stay 0 and the caption stays null.
	/// </summary>
	public Segment3(int leftEdge)
	{
		this.leftEdge = leftEdge;
	}

	/// <summary>
	/// The sort order is not copied and stays 0, and the owner stays null.
	/// </summary>
	public Segment3(IGlyphEntry source)
	{
		caption = source.GetCaption();
		leftEdge = source.GetLeftEdge();
		topEdge = source.__ndb0330e7f318beadead601b8();
		rightEdge = source.GetRightEdge();
		bottomEdge = source.GetBottomEdge();
	}

	public Segment3(int leftEdge, string caption)
	{
		this.leftEdge = leftEdge;
		this.caption = caption;
	}

	/// <summary>
	/// The top and right edges and the sort order stay 0.
	/// </summary>
	public Segment3(int leftEdge, string caption, int bottomEdge)
	{
		this.leftEdge = leftEdge;
		this.caption = caption;
		this.bottomEdge = bottomEdge;
	}
}
