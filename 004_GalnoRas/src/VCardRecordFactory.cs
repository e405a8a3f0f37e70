/*
 * Maps vCard property names to the content types their values may take and retypes record arrays
 * to match. Names listed in the table with a single type get an array of that record type. Names
 * with several types keep the array they came in, and unknown names fall back to text.
 */
using GalnoRas.Metadata.Formats.BusinessCard;
using System;
using System.Collections.Generic;

internal static class VCardRecordFactory
{
	private static readonly VCardContentType[] DefaultContentTypes = new VCardContentType[] { VCardContentType.Text };

	private static readonly Dictionary<string, VCardContentType[]> ContentTypesByName = new Dictionary<string, VCardContentType[]>
	{
		{ "PHOTO", new VCardContentType[] { VCardContentType.Binary, VCardContentType.Text } },
		{ "BDAY", new VCardContentType[] { VCardContentType.DateTime, VCardContentType.Text } },
		{ "ANNIVERSARY", new VCardContentType[] { VCardContentType.DateTime, VCardContentType.Text } },
		{ "LOGO", new VCardContentType[] { VCardContentType.Binary, VCardContentType.Text } },
		{ "AGENT", new VCardContentType[] { VCardContentType.Agent, VCardContentType.Text } },
		{ "SOUND", new VCardContentType[] { VCardContentType.Binary, VCardContentType.Text } },
		{ "KEY", new VCardContentType[] { VCardContentType.Binary, VCardContentType.Text } },
		{ "REV", new VCardContentType[] { VCardContentType.DateTime } }
	};

	public static VCardRecord[] ResizeRecords(string name, VCardRecord[] records)
	{
		VCardRecord[] result;
		// For example, "REV" yields VCardDateTimeRecord[], "PHOTO" yields Custom and keeps records
		// unchanged, and a name absent from the table, such as "FN", yields VCardTextRecord[].
		switch (GetSingleContentType(name))
		{
			case VCardContentType.Text:
				result = new VCardTextRecord[records.Length];
				break;
			case VCardContentType.DateTime:
				result = new VCardDateTimeRecord[records.Length];
				break;
			case VCardContentType.Binary:
				result = new VCardBinaryRecord[records.Length];
				break;
			case VCardContentType.Agent:
				result = new VCardAgentRecord[records.Length];
				break;
			default:
				result = records;
				break;
		}
		if (result != records)
		{
			// Copies only when a new array was made; Array.Copy throws InvalidCastException if an
			// element is not of the new element type.
			Array.Copy(records, result, records.Length);
		}
		return result;
	}

	public static VCardContentType[] GetContentTypes(string name)
	{
		VCardContentType[] types;
		if (ContentTypesByName.TryGetValue(name, out types))
		{
			return types;
		}
		return DefaultContentTypes;
	}

	private static VCardContentType GetSingleContentType(string name)
	{
		VCardContentType[] types;
		// The lookup uses the dictionary's default case-sensitive comparer, so "rev" is not found
		// and is treated as text.
		if (!ContentTypesByName.TryGetValue(name, out types))
		{
			return VCardContentType.Text;
		}
		if (types.Length == 1)
		{
			return types[0];
		}
		return VCardContentType.Custom;
	}
}
