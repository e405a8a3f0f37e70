/*
 * Helpers over lists of IfdEntry. They select entries by FieldKind2, find or append a ByteEntry,
 * and read or rewrite the records held in an entry's byte payload through RecordSerializer4.
 * GetEntries and SetEntries both read through ReadRecords, which treats a null payload as an empty
 * record list, and both filter or convert records through CodeFilters.
 */
using System;
using System.Collections.Generic;

internal static class ElementHelpers
{
	/// <summary>
	/// Returns a new list, in input order, of every entry whose lal() equals id; an empty source
	/// gives an empty list.
	/// </summary>
	public static List<IfdEntry> FindByKind(IEnumerable<IfdEntry> streams, FieldKind2 id)
	{
		if (streams == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405852178));
		}
		List<IfdEntry> list = new List<IfdEntry>();
		foreach (IfdEntry stream in streams)
		{
			if (stream.lal() == id)
			{
				list.Add(stream);
			}
		}
		return list;
	}

	public static ByteEntry GetOrAddItem(List<IfdEntry> streams, FieldKind2 id)
	{
		if (streams == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405852171));
		}
		// Only a ByteEntry of this kind is reused, so repeated calls with one id add at most one
		// entry; an entry of the same kind that is not a ByteEntry does not stop a new one being
		// added.
		ByteEntry adminSummaryInfo = FindFirstByKind<ByteEntry>(streams, id);
		if (adminSummaryInfo != null)
		{
			return adminSummaryInfo;
		}
		adminSummaryInfo = new ByteEntry(id);
		streams.Add(adminSummaryInfo);
		return adminSummaryInfo;
	}

	public static List<ContentItem> GetEntries(IfdEntry stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405852168));
		}
		List<ContentItem> list = new List<ContentItem>();
		foreach (EncodedRecord item in ReadRecords(stream))
		{
			if (CodeFilters.IsDataCode(item.d()))
			{
				list.Add(RecordCodec.Decode(item));
			}
		}
		return list;
	}

	public static void SetEntries(IfdEntry stream, IEnumerable<ContentItem> properties)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405852401));
		}
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405852398));
		}
		// Existing records are converted through CodeFilters before the new properties are
		// appended, and the whole list is then serialized back into the entry.
		List<EncodedRecord> list = ReadRecords(stream);
		list = CodeFilters.ConvertAll(list);
		list.AddRange(CodeFilters.ConvertAll(properties));
		stream.bliFd(RecordSerializer4.SerializeAll(list));
	}

	public static T FindFirstByKind<T>(IEnumerable<IfdEntry> streams, FieldKind2 id) where T : IfdEntry
	{
		if (streams == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405852391));
		}
		foreach (IfdEntry stream in streams)
		{
			if (stream is T && stream.lal() == id)
			{
				return (T)stream;
			}
		}
		return default(T);
	}

	private static List<EncodedRecord> ReadRecords(IfdEntry stream)
	{
		if (stream.bliFd() == null)
		{
			return new List<EncodedRecord>();
		}
		return RecordSerializer4.Deserialize((byte[])stream.bliFd());
	}
}
