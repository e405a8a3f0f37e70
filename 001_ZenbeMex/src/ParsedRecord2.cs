/*
 * Parses a byte array into a name, a value and an index. The record is valid only for the two
 * handled formats, and only when the first field, if present, matches a fixed looked-up string.
 */
using System.Collections.Specialized;

internal sealed class ParsedRecord2 {
	private readonly bool isValid;

	private readonly string name;

	private readonly string value;

	private readonly int index;

	internal ParsedRecord2(byte[] webRequestResult)
	{
		isValid = false;
		if (webRequestResult == null)
		{
			return;
		}
		StringCollection stringCollection = ImageCodecHelper.ReadMetadataBlock(webRequestResult);
		ImageFormat3 format = ImageCodecHelper.DetectFormat(webRequestResult);
		int index;
		switch (format)
		{
		case ImageFormat3.YES:
			// The YES layout needs more than four fields: field 3 is replaced by the numeric code
			// of its first character, and field 4 is dropped.
			if (stringCollection.Count > 4)
			{
				char c = stringCollection[3][0];
				stringCollection[3] = string.Format(StringTable2.Lookup(-2076934277), (int)c);
				stringCollection.RemoveAt(4);
				break;
			}
			return;
		case ImageFormat3.NULL:
			// With 5 or 3 fields, fields 1 and 2 are joined into one; other counts continue
			// unchanged.
			if (stringCollection.Count != 5 && stringCollection.Count != 3)
			{
				break;
			}
			stringCollection[1] += stringCollection[2];
			stringCollection.RemoveAt(2);
			break;
		default:
			return;
		}
		if (stringCollection.Count > 0 && stringCollection[0] != StringTable2.Lookup(-2076916914))
		{
			return;
		}
		// Missing trailing fields leave name, value or index at their defaults.
		if (stringCollection.Count > 1)
		{
			name = stringCollection[1];
		}
		if (stringCollection.Count > 2)
		{
			value = stringCollection[2];
		}
		if (stringCollection.Count > 3)
		{
			index = NumberFormatter3.dxhi(stringCollection[3]);
			this.index = index;
		}
		isValid = true;
	}

	internal bool IsValid()
	{
		return isValid;
	}

	internal string GetName()
	{
		return name;
	}

	internal string GetValue()
	{
		return value;
	}

	internal int GetIndex()
	{
		return index;
	}
}
