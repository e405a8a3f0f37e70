/*
 * Stores byte arrays under integer indices, where each distinct content gets one index, and writes
 * them out as base64 child elements. GetOrAddIndex hashes the data and compares bytes to find an
 * existing entry, or else appends a new entry under the next free index. AddEntry stores an entry
 * under a given index and moves the counter past it, so later new indices don't collide with it.
 * GetBlob searches by index. WriteEntries emits every entry in insertion order, but only when the
 * source is a LazyPackageReader.
 */
using System;
using System.Collections.Generic;

internal sealed class ByteBlobTable
{
	/// <summary>
	/// Used only by WriteEntries, as the output target when it is a LazyPackageReader.
	/// </summary>
	private IValueSource2 m_source;
	/// <summary>
	/// Kept in insertion order, and both lookups scan it linearly.
	/// </summary>
	private List<BlobEntry> m_entries = new List<BlobEntry>();
	/// <summary>
	/// Indices from GetOrAddIndex start at 1. AddEntry advances this counter past any index it loads.
	/// </summary>
	private int m_nextIndex = 1;
	public ByteBlobTable(IValueSource2 source)
	{
		m_source = source;
	}
	public void AddEntry(int index, byte[] data)
	{
		m_entries.Add(new BlobEntry(index, data));
		// For example, AddEntry(5, ...) on a new table sets the counter to 6, and a later
		// AddEntry(2, ...) leaves it at 6.
		if (index >= m_nextIndex)
		{
			m_nextIndex = index + 1;
		}
	}
	/// <summary>
	/// Matching compares hashes and then bytes, so only equal data reuses the existing index.
	/// </summary>
	public int GetOrAddIndex(byte[] data)
	{
		if (TryFind(data, out BlobEntry entry))
		{
			return entry.GetIndex();
		}
		// The post-increment hands out the current counter value, then advances it for the next
		// new blob.
		int index = m_nextIndex++;
		entry = new BlobEntry(index, data);
		m_entries.Add(entry);
		int result = entry.GetIndex();
		return result;
	}
	public byte[] GetBlob(int index)
	{
		if (TryFind(index, out BlobEntry entry))
		{
			return entry.GetData();
		}
		throw new ArgumentException(string.Format(StringDecoder.DecodeString(312809457), index));
	}
	private bool TryFind(byte[] data, out BlobEntry found)
	{
		found = null;
		int hash = ComputeHash(data);
		foreach (BlobEntry entry in m_entries)
		{
			// The cached hash rejects most entries cheaply before the full byte comparison.
			if (entry.GetHash() == hash && ArrayHelper.ArrayEquals(entry.GetData(), data))
			{
				found = entry;
				return true;
			}
		}
		return false;
	}
	private bool TryFind(int index, out BlobEntry found)
	{
		found = null;
		foreach (BlobEntry entry in m_entries)
		{
			// If AddEntry stored the same index twice, the earliest entry wins.
			if (entry.GetIndex() == index)
			{
				found = entry;
				return true;
			}
		}
		return false;
	}
	private static int ComputeHash(byte[] data)
	{
		return GuidHelper.ParseGuid(data).GetHashCode();
	}
	internal void WriteEntries()
	{
		string encoded;
		LazyPackageReader reader;
		reader = m_source as LazyPackageReader;
		if (reader != null)
		{
			// With no entries, not even the wrapper element is written.
			if (m_entries.Count > 0)
			{
				reader.GetLazyReader().WriteStartElement(StringDecoder.DecodeString(312900049));
				foreach (BlobEntry entry in m_entries)
				{
					reader.GetLazyReader().WriteStartElement(StringDecoder.DecodeString(312890280));
					reader.GetLazyReader().WriteAttributeString(StringDecoder.DecodeString(312649519), entry.GetIndex());
					encoded = Convert.ToBase64String(entry.GetData());
					reader.GetLazyReader().WriteString(encoded);
					reader.GetLazyReader().WriteEndElement();
				}
				reader.GetLazyReader().WriteEndElement();
			}
		}
	}
	private sealed class BlobEntry
	{
		private readonly int m_index;
		private readonly int m_hash;
		private readonly byte[] m_data;
		public BlobEntry(int index, byte[] data)
		{
			m_index = index;
			m_data = data;
			// With null data the hash stays 0.
			if (data != null)
			{
				m_hash = ByteBlobTable.ComputeHash(data);
			}
		}
		public int GetHash()
		{
			return this.m_hash;
		}
		public int GetIndex()
		{
			return this.m_index;
		}
		public byte[] GetData()
		{
			return this.m_data;
		}
	}
}
