/*
 * Holds a block whose predefined entry stores a time as seconds since the Unix epoch in an
 * EmfPlusDoubleRecord. A block created from raw bytes writes those bytes back unchanged. Otherwise
 * ReadFields writes a name, a header, the entry count and every entry, padded to alignment.
 * GetFlags gives the body length the writer announces, and SetTimestamp drops the raw bytes so
 * that later writes use the fields.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class TimestampedBlock : ImageHeaderBase
{
	private string chunkName;
	private PrefixedValue chunkHeader;
	private byte[] rawData;
	private string[] entryNames = {StringTable.GetString(1522723049)};
	private Dictionary<string, WmfObjectBase> entries = new Dictionary<string, WmfObjectBase>(1);
	public TimestampedBlock()
	{
		Initialize();
	}

	public TimestampedBlock(byte[] dateModifiedRawData)
	{
		Initialize();
		// Assigned after Initialize because Initialize calls SetTimestamp, which clears rawData;
		// in the other order the bytes would be lost.
		rawData = dateModifiedRawData;
	}

	public DateTime GetTimestamp()
	{
		var secondsSinceEpoch = ((EmfPlusDoubleRecord) entries[StringTable.GetString(1522723049)]).GetWeight();
		var startTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		// A stored value of 86400 seconds gives a time exactly one day after the epoch, in UTC.
		return startTime.AddSeconds(secondsSinceEpoch);
	}

	public void SetTimestamp(DateTime result)
	{
		var o = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		// Subtracting the UTC epoch ignores the kind, so a local DateTime is converted to UTC
		// first.
		var ts = (result.Kind == DateTimeKind.Local ? result.ToUniversalTime() : result) - o;
		double seconds = ts.TotalSeconds;
		((EmfPlusDoubleRecord) entries[StringTable.GetString(1522723049)]).SetWeight(seconds);
		// Once rawData is cleared, GetFlags and ReadFields fall back to the entries, so the new
		// time reaches the output.
		if (rawData != null)
			rawData = null;
	}

	public override int GetVersion()
	{
		return 1668641652;
	}

	public override int GetSignature()
	{
		return 943868237;
	}

	public override int GetFlags()
	{
		if (rawData != null)
			return rawData.Length;

		// Counts 8 and 4 fixed bytes plus the header size, adds each non-null entry's minimum
		// payload plus 2, then rounds up with Alignment.AlignUp.
		var dateModifiedLength = 8 + chunkHeader.GetSize() + 4;
		if (entries != null)
		{
			foreach (var entry in entries)
			{
				if (entry.Value != null)
					dateModifiedLength += entry.Value.GetMinPayloadSize() + 2;
			}
		}

		dateModifiedLength = Alignment.AlignUp(dateModifiedLength);
		return dateModifiedLength;
	}

	public override int GetReserved()
	{
		return 6;
	}

	public override void ReadFields(StreamContainer stream, int bytesPerSample)
	{
		var chunkType = BigEndianConverter.GetBytesBigEndianInt32(GetSignature());
		var lengthChunk = BigEndianConverter.GetBytesBigEndianInt32(GetVersion());
		stream.Write(chunkType);
		stream.Write(lengthChunk);
		// Written as a 64-bit big-endian value; streamPos then marks where the body starts, for
		// the final padding.
		var lengthProperty = BigEndianConverter.GetBytesBigEndianInt64(GetFlags());
		stream.Write(lengthProperty);
		var streamPos = stream.Position;
		if (rawData != null)
		{
			stream.Write(rawData);
			return;
		}

		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(16));
		PsdStrings.WriteUnicodeString(stream, chunkName);
		chunkHeader.WriteTo(stream);
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(entries.Count));
		// Entries named in entryNames are written in that order, then any entry added under
		// another name.
		foreach (var name in entryNames)
		{
			var entry = entries[name];
			entry.WriteRecord(stream);
		}

		foreach (var pair in entries)
		{
			if (Array.IndexOf(entryNames, pair.Key) < 0)
			{
				pair.Value.WriteRecord(stream);
			}
		}

		Alignment.PadToAlignment(stream, streamPos);
	}

	internal void AddEntry(WmfObjectBase dateTag)
	{
		// Entries are keyed by their handler text, so a new entry with an existing name replaces
		// the old one.
		entries[dateTag.GetHandler().GetText()] = dateTag;
	}

	internal object GetEntry(string name)
	{
		// Throws KeyNotFoundException for a name that was never added.
		return entries[name];
	}

	internal void SetNameAndHeader(string name, PrefixedValue header)
	{
		chunkName = name;
		chunkHeader = header;
	}

	private void Initialize()
	{
		chunkName = StringTable.GetString(1523033245);
		chunkHeader = new PrefixedValue(StringTable.GetString(1522883921));
		CreateEntries();
		SetTimestamp(DateTime.UtcNow);
	}

	private void CreateEntries()
	{
		for (int i = 0; i < entryNames.Length; i++)
		{
			var name = entryNames[i];
			entries.Add(name, new EmfPlusDoubleRecord(new PrefixedValue(name)));
		}
	}
}
