/*
 * Parses a binary image held in a byte array. A fixed-layout header is read from offset 0, and an
 * index table starting at byte 128 lists the tagged records. Each public entry point requires a
 * non-null array of at least 128 bytes, wraps it in a DataReader and delegates to the private
 * readers. Read runs the header reader and then the record reader on the same DataReader. Index
 * entries that share a low key part share one record, which is read only once.
 */
using System;
using System.Collections.Generic;

namespace ZenbeMex.Internal
{
	internal sealed class ImageReader
	{
		public ImageReader()
		{
		}

		public ParseResult Read(byte[] data)
		{
			ArgumentChecks2.eprv<byte[]>(data, StringTable2.Lookup(-2076845571));
			// The 128-byte minimum covers the area before the index, because the index count is
			// read at offset 128.
			ArgumentChecks2.eprv(data.Length >= 128, StringTable2.Lookup(-2076845571), StringTable2.Lookup(-2077861692));
			DataReader reader = new DataReader(data);
			ImageHeader header = this.ReadHeader(reader);
			KeyBase[] records = this.ReadRecords(reader);
			return new ParseResult(header, records);
		}

		public ImageHeader ReadHeader(byte[] data)
		{
			ArgumentChecks2.eprv<byte[]>(data, StringTable2.Lookup(-2076845571));
			ArgumentChecks2.eprv(data.Length >= 128, StringTable2.Lookup(-2076845571), StringTable2.Lookup(-2077861061));
			DataReader reader = new DataReader(data);
			return this.ReadHeader(reader);
		}

		public KeyBase[] ReadIndex(byte[] data)
		{
			ArgumentChecks2.eprv<byte[]>(data, StringTable2.Lookup(-2076845571));
			ArgumentChecks2.eprv(data.Length >= 128, StringTable2.Lookup(-2076845571), StringTable2.Lookup(-2077861692));
			DataReader reader = new DataReader(data);
			return this.ReadRecords(reader);
		}

		private ImageHeader ReadHeader(DataReader reader)
		{
			// Seeking to 0 lets the header be read whatever position the reader was left at.
			// Fields are read strictly in sequence, so reordering these calls would shift every
			// later field.
			reader.SeekTo(0);
			ImageHeader header = new ImageHeader();
			header.dwby(reader.aylo());
			header.dwby(reader.ReadAsciiString(4));
			header.dwby(reader.ReadPackedVersion());
			header.dwby((nsg)reader.aylo());
			header.dwby((CodecId)reader.aylo());
			header.dwce((CodecId)reader.aylo());
			header.dwby(reader.ReadDateTime());
			header.dwce(reader.ReadAsciiString(4));
			header.dwby((ql)reader.aylo());
			header.dwby((gqv)reader.aykw());
			header.dwce(reader.aylo());
			header.dwcj(reader.aylo());
			header.dwby((gei)reader.aylq());
			header.dwby((StepState)reader.aylo());
			header.dwby(reader.ReadVector3());
			header.dwcj(reader.ReadAsciiString(4));
			header.dwby(reader.ReadInt4());
			return header;
		}

		private KeyBase[] ReadRecords(DataReader reader)
		{
			TripleKey[] entries = this.ReadEntries(reader);
			// The cache is keyed by the entry's low part. A second entry with the same low part
			// reuses the first record object instead of re-reading it, and that shared object
			// receives each entry's owner in turn.
			Dictionary<uint, KeyBase> cache = new Dictionary<uint, KeyBase>();
			List<KeyBase> list = new List<KeyBase>(entries.Length);
			foreach (TripleKey entry in entries)
			{
				KeyBase record;
				if (cache.ContainsKey(entry.GetLowPart()))
				{
					record = cache[entry.GetLowPart()];
				}
				else
				{
					try
					{
						record = reader.ReadTaggedElement(entry);
					}
					catch
					{
						// An element that fails to read is dropped from the result and is not
						// cached, so a later entry with the same low part tries the read again.
						continue;
					}
					cache.Add(entry.GetLowPart(), record);
				}
				record.aodn(entry.GetOwner());
				list.Add(record);
			}
			return list.ToArray();
		}

		private TripleKey[] ReadEntries(DataReader reader)
		{
			reader.SeekTo(128);
			uint count = (uint)reader.aylo();
			// A count above 100 makes the index come back empty instead of throwing.
			if (count > 100U)
			{
				return Array.Empty<TripleKey>();
			}
			List<TripleKey> list = new List<TripleKey>((int)count);
			for (int i = 0; i < (int)count; i++)
			{
				uint tag = (uint)reader.aylo();
				uint offset = (uint)reader.aylo();
				uint length = (uint)reader.aylo();
				// The three values are read before this check, so skipping an entry keeps later
				// entries aligned. For example, with 1000 bytes, offset 999 with length 871 is
				// kept, but length 872 (not below 1000 - 128) is skipped.
				if ((long)offset < reader.GetLength() && (long)length < reader.GetLength() - 128L)
				{
					list.Add(new TripleKey((ChunkTag)tag, offset, length));
				}
			}
			return list.ToArray();
		}
	}
}
