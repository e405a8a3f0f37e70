/*
 * Token that holds an integer index parsed from text and writes it as a property code only when
 * the index is 0 or 1.
 */
using System;

internal sealed class IndexedTokenValue : NumericFormatBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922802732);
	}

	private int _index = -1;

	public int GetIndex()
	{
		return this._index;
	}

	public void SetIndex(int a)
	{
		this._index = a;
	}

	public override int IndexOf(string str)
	{
		// Drops the first two characters and the last one, so "xy12z" sets the index to 12.
		this._index = int.Parse(str.Substring(2, str.Length - 1 - 2));
		return 0;
	}

	public override void Accept(IDocumentState stream)
	{
		if (this._index == 0 || this._index == 1)
		{
			stream.GetCurrentFrame().WritePropertyCode((PropertyCode)this._index);
		}
	}

	public override string ToString()
	{
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802726).Replace(ResourceStrings2.GetString(-923331296), this._index.ToString());
	}
}
