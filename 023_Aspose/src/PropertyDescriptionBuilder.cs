/*
 * Turns tagged entries into pairs of a name text and a description text. BuildDescriptors walks
 * the id/entry pairs held by the base class and passes each to CreatePair. CreatePair looks the id
 * up in a fixed name table, then formats the entry's value according to the id. An id with no
 * name, or with no formatting case, gives null, and that pair is dropped from the result.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class PropertyDescriptionBuilder : PropertySourceBase
{
	/// <summary>
	/// Only these seven ids can produce a pair.
	/// </summary>
	private Dictionary<int, string> propertyNames = new Dictionary<int, string>
	{
		{ 3, ResourceStrings.GetString(-1405627881) },
		{ 8, ResourceStrings.GetString(-1405627866) },
		{ 10, ResourceStrings.GetString(-1405627844) },
		{ 11, ResourceStrings.GetString(-1405627831) },
		{ 12, ResourceStrings.GetString(-1405627802) },
		{ 17, ResourceStrings.GetString(-1405627779) },
		{ 21, ResourceStrings.GetString(-1405627500) }
	};

	public PropertyDescriptionBuilder(IfdEntry[] entries)
		: base(entries)
	{
	}

	public override TextPair[] BuildDescriptors()
	{
		List<TextPair> list = new List<TextPair>();
		foreach (var value in this.eml)
		{
			TextPair pair = CreatePair(value.Key, value.Value);
			if (pair != null)
			{
				list.Add(pair);
			}
		}

		return list.ToArray();
	}

	private TextPair CreatePair(int id, IfdEntry entry)
	{
		string text = GetName(id);
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}

		string d2 = string.Empty;
		switch (id)
		{
		case 8:
		{
			ListValue ll3 = entry as ListValue;
			List<float> values = new List<float>();
			// The entry must be a ListValue with at least three items, because the format below
			// reads the first three floats.
			Array.ForEach(ll3.v_, delegate(FloatValue item)
			{
				values.Add(item.kqv());
			});
			d2 = string.Format(ResourceStrings.GetString(-1405627474), (object)values[0], (object)values[1], (object)values[2]);
			break;
		}
		case 10:
			// The entry's value is unboxed to int, and 3 selects the first of the two texts.
			d2 = ((int)entry.bliFd() == 3) ? ResourceStrings.GetString(-1405627405) : ResourceStrings.GetString(-1405627418);
			break;
		case 12:
		{
			ListValue ll2 = entry as ListValue;
			d2 = string.Format(ResourceStrings.GetString(-1405627645), (object)ll2.v_[0], (object)ll2.v_[1]);
			break;
		}
		case 11:
		case 17:
		case 21:
		{
			// A null or non-string value is encoded as an empty string, so it yields an empty
			// description rather than failing.
			byte[] bytes = Encoding.GetEncoding(ResourceStrings.GetString(-1405627629)).GetBytes(entry.bliFd() as string ?? string.Empty);
			// Each byte becomes its decimal text, and the texts are joined with a separator taken
			// from the resources.
			d2 = string.Join(ResourceStrings.GetString(-1405744469), Array.ConvertAll(bytes, (byte item) => item.ToString()));
			break;
		}
		default:
			return null;
		}

		return new TextPair(text, d2);
	}

	private string GetName(int id)
	{
		Dictionary<int, string> dictionary = propertyNames;
		if (!dictionary.ContainsKey(id))
		{
			return null;
		}

		return dictionary[id];
	}
}
