using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ByteArrayRegistry
{
	private readonly ItemLocatorBase locator;

	private readonly List<Entry> records = new List<Entry>();

	private int emfRecordId = 1;

	public ByteArrayRegistry(ItemLocatorBase locator)
	{
		this.locator = locator;
	}

	public void Add(int id, byte[] buffer)
	{
		// Caller-supplied ids do not advance the counter, so they may clash with generated ones.
		records.Add(new Entry(id, buffer));
	}

	/// <summary>
	/// Returns the id of a buffer whose content is already registered; otherwise assigns the
	/// next id starting at 1.
	/// </summary>
	public int GetOrAddId(byte[] buffer)
	{
		if (!TryToFindRecord(buffer, out var result))
		{
			int num = emfRecordId;
			emfRecordId = num + 1;
			result = new Entry(num, buffer);
			records.Add(result);
		}
		return result.GetId();
	}

	public byte[] GetData(int id)
	{
		if (TryToFindRecord(id, out var record))
		{
			return record.GetData();
		}
		throw new ArgumentException($"Record with {id} id is absent");
	}

	/// <summary>
	/// Matching is by hash of the content and then by the content itself, so the first equal record wins.
	/// </summary>
	private bool TryToFindRecord(byte[] buffer, out Entry result)
	{
		int emfRecordHashCode = GetEmfRecordHashCode(buffer);
		foreach (Entry record in records)
		{
			if (record.GetHash() == emfRecordHashCode && record.GetData().SequenceEqual(buffer))
			{
				result = record;
				return true;
			}
		}
		result = null;
		return false;
	}

	private bool TryToFindRecord(int id, out Entry result)
	{
		foreach (Entry record in records)
		{
			if (record.GetId() == id)
			{
				result = record;
				return true;
			}
		}
		result = null;
		return false;
	}

	private static int GetEmfRecordHashCode(byte[] buffer)
	{
		return GuidHasher.ComputeGuid(buffer).GetHashCode();
	}

	internal void WriteToDocument()
	{
		// Writes nothing when empty or when the locator is not stream-backed.
		if (records.Count == 0 || !(locator is StreamBackedSource2 source))
		{
			return;
		}
		source.GetCache().ajwy("records");
		foreach (Entry record in records)
		{
			source.GetCache().ajwy("record");
			source.GetCache().ajwz("id", record.GetId());
			// Each record is written as an element with an id attribute and Base64 content, all
			// inside one records element.
			string base64String = Convert.ToBase64String(record.GetData());
			source.GetCache().ajxa(base64String);
			source.GetCache().ajwy();
		}
		source.GetCache().ajwy();
	}
}
