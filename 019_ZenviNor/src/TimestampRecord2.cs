/*
 * Holds a chunk made of a page name, a page-size name and keyed ContainerSegment entries, seeded
 * with one ScaleRecord that stores a time as seconds since the Unix epoch. Writing either replays
 * rawData as given or serialises the header and entries, default keys first and entries added
 * through AddEntry after, then pads the stream. Setting the time drops rawData, so later writes
 * are built from the fields.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class TimestampRecord2 : ChunkDescriptor {
	private string pageName;

	private CadName pageSize;

	private byte[] rawData;

	private string[] keys = new string[1] { ResourceStrings2.GetString(-923666873) };

	private Dictionary<string, ContainerSegment> entries = new Dictionary<string, ContainerSegment>(1);

	public TimestampRecord2() {
		Initialize();
	}

	public TimestampRecord2(byte[] data) {
		Initialize();
		rawData = data;
	}

	public DateTime GetTimestamp() {
		// The first key's entry must still be a ScaleRecord for this cast to succeed.
		double num = ((ScaleRecord)entries[keys[0]]).GetScale();
		DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		return dateTime.AddSeconds(num);
	}

	public void SetTimestamp(DateTime value) {
		DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Local times are converted to UTC, and Unspecified ones are taken as UTC; e.g. a UTC time
		// 90 seconds past the epoch stores 90.
		TimeSpan timeSpan = (value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : value) - dateTime;
		double totalSeconds = timeSpan.TotalSeconds;
		((ScaleRecord)entries[keys[0]]).SetScale(totalSeconds);
		if (rawData != null) {
			rawData = null;
		}
	}

	public override int GetSize() {
		return 1668641652;
	}

	public override int GetId() {
		return 943868237;
	}

	public override int GetCrc() {
		if (rawData != null) {
			return rawData.Length;
		}
		// Without rawData, the size is 12 fixed bytes plus the page-size name and, for each
		// non-null entry, its record count plus 2, then aligned by StreamPaddingHelper.
		int num = 8 + pageSize.GetSize() + 4;
		if (entries != null) {
			foreach (KeyValuePair<string, ContainerSegment> item in entries) {
				if (item.Value != null) {
					num += item.Value.GetRecordCount() + 2;
				}
			}
		}
		num = StreamPaddingHelper.Align(num);
		return num;
	}

	public override int GetFlags() {
		return 6;
	}

	public override void WriteBody(StreamContainer stream, int size) {
		byte[] value = BigEndianConverter.Int32ToBigEndianBytes(GetId());
		byte[] value2 = BigEndianConverter.Int32ToBigEndianBytes(GetSize());
		stream.Write(value);
		stream.Write(value2);
		// The 32-bit value from GetCrc is written here as a 64-bit big-endian field.
		byte[] value3 = BigEndianConverter.Int64ToBigEndianBytes(GetCrc());
		stream.Write(value3);
		// Taken after the fixed header and handed to PadStream once the body is written.
		long position = stream.Position;
		if (rawData != null) {
			stream.Write(rawData);
			return;
		}
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(16));
		PsdStreamHelper.WriteLengthPrefixedUnicode(stream, pageName);
		pageSize.WriteTo(stream);
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(entries.Count));
		string[] array = keys;
		// Default keys go first in array order, and other entries follow in the dictionary's
		// enumeration order.
		foreach (string key in array) {
			entries[key].Load(stream);
		}
		foreach (KeyValuePair<string, ContainerSegment> item in entries) {
			if (Array.IndexOf(array, item.Key) < 0) {
				item.Value.Load(stream);
			}
		}
		StreamPaddingHelper.PadStream(stream, position);
	}

	internal void AddEntry(ContainerSegment item) {
		// Entries are keyed by their header string, so an item whose key already exists replaces
		// the earlier one.
		entries[item.GetHeader().GetString2()] = item;
	}

	internal object GetEntry(string name) {
		return entries[name];
	}

	internal void SetHeader(string pageName, CadName pageSize) {
		this.pageName = pageName;
		this.pageSize = pageSize;
	}

	private void Initialize() {
		pageName = ResourceStrings2.GetString(-923292694);
		pageSize = new CadName(ResourceStrings2.GetString(-923666857));
		CreateEntries();
		SetTimestamp(DateTime.UtcNow);
	}

	private void CreateEntries() {
		for (int i = 0; i < keys.Length; i++) {
			string text = keys[i];
			entries.Add(text, (ContainerSegment)new ScaleRecord(new CadName(text)));
		}
	}
}
