/*
 * Renders IList and IDictionary values as bracketed text, turning a nested object tree into one
 * string. FormatList and FormatDictionary call each other for nested collections, leaf values use
 * ToString, and null values and null top-level collections share one decoded placeholder text.
 */
using System.Collections;
using System.Text;

internal sealed class CollectionFormatter
{
	public static string FormatList(IList list)
	{
		StringBuilder stringBuilder = new StringBuilder();
		// A null list yields only the placeholder; Insert at position 0 on the empty builder has
		// the same effect as Append.
		if (list != null)
		{
			stringBuilder.Append('[');
			for (int i = 0; i < list.Count; i++)
			{
				// The separator goes before every item except the first, so an empty list gives
				// just the two brackets and a one-item list has no separator.
				if (i > 0)
				{
					stringBuilder.Append(StringDecoder.DecodeString(312690111));
				}
				object value = list[i];
				if (value == null)
				{
					stringBuilder.Append(StringDecoder.DecodeString(312692139));
				}
				else if (value is IDictionary)
				{
					stringBuilder.Append(FormatDictionary((IDictionary)value));
				}
				else if (value is IList)
				{
					stringBuilder.Append(FormatList((IList)value));
				}
				else
				{
					stringBuilder.Append(value.ToString());
				}
			}
			stringBuilder.Append(']');
		}
		else
		{
			stringBuilder.Insert(0, StringDecoder.DecodeString(312692139));
		}
		return stringBuilder.ToString();
	}

	public static string FormatDictionary(IDictionary dictionary)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (dictionary != null)
		{
			stringBuilder.Append('{');
			int num = 0;
			foreach (DictionaryEntry item in dictionary)
			{
				if (num > 0)
				{
					stringBuilder.Append(StringDecoder.DecodeString(312690111));
				}
				if (item.Value == null)
				{
					// Every entry uses the same decoded format string, with the key's ToString as
					// argument 0 and the value's rendered text (placeholder, nested rendering or
					// ToString) as argument 1.
					stringBuilder.AppendFormat(StringDecoder.DecodeString(312692158), item.Key.ToString(), StringDecoder.DecodeString(312692139));
				}
				else if (item.Value is IDictionary)
				{
					stringBuilder.AppendFormat(StringDecoder.DecodeString(312692158), item.Key.ToString(), FormatDictionary((IDictionary)item.Value));
				}
				else if (item.Value is IList)
				{
					stringBuilder.AppendFormat(StringDecoder.DecodeString(312692158), item.Key.ToString(), FormatList((IList)item.Value));
				}
				else
				{
					stringBuilder.AppendFormat(StringDecoder.DecodeString(312692158), item.Key.ToString(), item.Value.ToString());
				}
				num++;
			}
			stringBuilder.Append('}');
		}
		else
		{
			stringBuilder.Insert(0, StringDecoder.DecodeString(312692139));
		}
		return stringBuilder.ToString();
	}
}
