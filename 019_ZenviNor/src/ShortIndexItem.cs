/*
 * A numeric format item that carries an index. IndexOf parses the index from the text, Accept
 * writes the item's data at that index only when it is within 0..32767, and ToString replaces a
 * placeholder in a resource string with the index after the TextSeparator prefix.
 */
using System;
using System.Text;
internal sealed class ShortIndexItem : NumericFormatBase
{
	private int index;

	public override string GetName()
	{
		return ResourceStrings2.GetString(-922796881);
	}

	public int GetIndex()
	{
		ShortIndexItem obj = this;
		return obj.index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public override int IndexOf(string v)
	{
		int num = 2;
		// The first two characters and the last one are skipped, so xy42z parses as 42;
		// non-numeric text throws from int.Parse.
		index = int.Parse(v.Substring(num, v.Length - 1 - num));
		return index;
	}

	public override void Accept(IDocumentState v)
	{
		ShortIndexItem obj = this;
		if (obj.index < 0 || index > 32767)
		{
			return;
		}
		IDocumentState obj2 = v;
		obj2.WriteBytes(GetData(), index, false);
	}

	public override string ToString()
	{
		string stringFormat = NumericFormatBase.TextSeparator;
		string text = ResourceStrings2.GetString(-922796875);
		string oldValue = ResourceStrings2.GetString(-923331296);
		string text2 = new StringBuilder(stringFormat + text.Replace(oldValue, index.ToString())).ToString();
		return text2;
	}
}
