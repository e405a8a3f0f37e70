/*
 * Renders IList and IDictionary values as bracketed text, recursing into nested lists and
 * dictionaries. FormatList and FormatDictionary call each other for nested values. The separator,
 * the null marker and the key-value format all come from StringTable, so a null collection or null
 * element prints that same marker.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

internal sealed class CollectionFormatter
{
	public CollectionFormatter()
	{
	}

	public static string FormatList(System.Collections.IList list)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (list != null)
		{
			stringBuilder.Append('[');
			for (int i = 0; i < list.Count; i++)
			{
				// The separator goes before every item except the first, so the text never ends
				// with one.
				if (i > 0)
				{
					stringBuilder.Append(StringTable.GetString(1522931808));
				}

				object item = list[i];
				if (item == null)
				{
					stringBuilder.Append(StringTable.GetString(1522930163));
				}
				else if (item is System.Collections.IDictionary)
				{
					stringBuilder.Append(CollectionFormatter.FormatDictionary((System.Collections.IDictionary)item));
				}
				else if (item is System.Collections.IList)
				{
					stringBuilder.Append(CollectionFormatter.FormatList((System.Collections.IList)item));
				}
				else
				{
					stringBuilder.Append(item.ToString());
				}
			}

			stringBuilder.Append(']');
		}
		else
		{
			// A null list produces only the null marker, with no brackets.
			stringBuilder.Insert(0, StringTable.GetString(1522930163));
		}

		return stringBuilder.ToString();
	}

	public static string FormatDictionary(System.Collections.IDictionary dictionary)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (dictionary != null)
		{
			stringBuilder.Append('{');
			int count = 0;
			// Entries appear in the dictionary's own enumeration order; count only decides whether
			// a separator is needed.
			foreach (System.Collections.DictionaryEntry dictionaryEntry in dictionary)
			{
				if (count > 0)
				{
					stringBuilder.Append(StringTable.GetString(1522931808));
				}

				if (dictionaryEntry.Value is System.Collections.IDictionary)
				{
					stringBuilder.AppendFormat(StringTable.GetString(1522930148), dictionaryEntry.Key.ToString(), CollectionFormatter.FormatDictionary((System.Collections.IDictionary)dictionaryEntry.Value));
				}
				else if (dictionaryEntry.Value is System.Collections.IList)
				{
					stringBuilder.AppendFormat(StringTable.GetString(1522930148), dictionaryEntry.Key.ToString(), CollectionFormatter.FormatList((System.Collections.IList)dictionaryEntry.Value));
				}
				else
				{
					// Every entry uses the same format string, with the key text and the value
					// text as its two arguments.
					string valueText = dictionaryEntry.Value == null ? StringTable.GetString(1522930163) : dictionaryEntry.Value.ToString();
					stringBuilder.AppendFormat(StringTable.GetString(1522930148), dictionaryEntry.Key.ToString(), valueText);
				}

				count++;
			}

			stringBuilder.Append('}');
		}
		else
		{
			stringBuilder.Insert(0, StringTable.GetString(1522930163));
		}

		return stringBuilder.ToString();
	}
}
