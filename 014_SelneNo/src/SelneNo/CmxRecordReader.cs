/*
 * Dispatches index records by numeric tag to the reader methods in recordReaders. With no active
 * page every tag listed in the constructor is registered; otherwise only tag 2 is. Each reader
 * checks a 32-bit signature with MatchesUInt32 and returns quietly on a mismatch. It then reads
 * and clamps an entry count, allocates a one-based table on the context's buffer and walks the
 * entries. An entry's absolute offset is followed by saving the position, seeking there, handing
 * off to the page reader or the metafile callback, and seeking back so the next entry is read in
 * place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.Exceptions.FileFormats.Cmx;
using SelneNo.FileFormats.Cmx;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.Records;

namespace SelneNo;

internal sealed partial class CmxRecordReader : CmxRecordReader2
{
	private readonly RecordReader3 recordReader;

	private readonly CmxColorSerializer colorSerializer;

	private readonly UInt16ListSerializer uint16ListSerializer;

	private readonly CdrOutlineReader outlineReader;

	private readonly EntryWriter2 entryWriter;

	private readonly FieldRecordReader fieldRecordReader;

	private readonly CmxPageReader pageReader;

	private readonly ArrowSpecSerializer arrowSpecSerializer;

	private readonly Action<NestedStreamContext> readMetafileRecord;

	/// <summary>
	/// Absolute stream offsets keyed by object tag, as looked up by TranslateStoredObject.
	/// </summary>
	private Dictionary<ushort, uint> objectOffsets = new Dictionary<ushort, uint>();

	private Dictionary<ushort, Action<NestedStreamContext>> recordReaders = new Dictionary<ushort, Action<NestedStreamContext>>();

	/// <summary>
	/// The metafile callback is invoked by the table and embedded-file readers at each entry's
	/// offset. Dictionary.Add throws on a duplicate key, so each tag can be registered only once;
	/// tag 2 lies outside the conditional set.
	/// </summary>
	public CmxRecordReader(Action<NestedStreamContext> metafileProcedureReadRecord, CmxPage activeCmxPage)
	{
		recordReader = new RecordReader3();
		colorSerializer = new CmxColorSerializer();
		uint16ListSerializer = new UInt16ListSerializer();
		outlineReader = new CdrOutlineReader();
		entryWriter = new EntryWriter2();
		fieldRecordReader = new FieldRecordReader();
		pageReader = new CmxPageReader(activeCmxPage);
		arrowSpecSerializer = new ArrowSpecSerializer();
		readMetafileRecord = metafileProcedureReadRecord;
		if (activeCmxPage == null)
		{
			Dictionary<ushort, Action<NestedStreamContext>> dictionary = recordReaders;
			dictionary.Add(17, ReadPairIndex);
			dictionary.Add(7, ReadRecord7);
			dictionary.Add(21, ReadRecord21);
			dictionary.Add(20, ReadRecord20);
			dictionary.Add(19, ReadRecord19);
			dictionary.Add(16, ReadRecord16);
			dictionary.Add(15, ReadRecord15);
			dictionary.Add(5, ReadTableIndex);
			dictionary.Add(6, ReadRecord6);
			dictionary.Add(8, ReadEmbeddedFileIndex);
			dictionary.Add(4, ReadProcedureIndex);
		}
		recordReaders.Add(2, ReadPageIndex);
	}

	/// <summary>
	/// Does nothing when the tag has no stored offset. Otherwise it positions the active stream at
	/// that offset before the action runs, and it does not restore the position afterwards.
	/// </summary>
	private void TranslateStoredObject(NestedStreamContext inputStreamContainer, ushort objectTypeTag, Dictionary<ushort, uint> objectStorage, Action<NestedStreamContext> translateObjectAction)
	{
		Dictionary<ushort, uint> dictionary = objectStorage;
		if (dictionary.ContainsKey(objectTypeTag))
		{
			NestedStreamContext obj = inputStreamContainer;
			obj.GetActiveStream().Seek(objectStorage[objectTypeTag], SeekOrigin.Begin);
			translateObjectAction(inputStreamContainer);
		}
	}

	private void ReadPairIndex(NestedStreamContext inputStreamContainer)
	{
		if (!MatchesUInt32(inputStreamContainer, 1635020658u))
		{
			return;
		}
		inputStreamContainer.GetActiveStream().Seek(4L, SeekOrigin.Current);
		ushort num2 = inputStreamContainer.GetActiveWriter().ReadUInt16();
		ClampCount(inputStreamContainer, ref num2, 4);
		inputStreamContainer.GetBuffer().SetPairTable(new OneBasedArray<ShortPair>(num2));
		// Each pair is two consecutive uint16 values, stored at indices 1 through the clamped
		// count.
		for (ushort num3 = 1; num3 <= num2; num3++)
		{
			ShortPair obj = new ShortPair();
			obj.SetFirst(inputStreamContainer.GetActiveWriter().ReadUInt16());
			obj.SetSecond(inputStreamContainer.GetActiveWriter().ReadUInt16());
			ShortPair item = obj;
			inputStreamContainer.GetBuffer().GetPairTable()[num3] = item;
		}
	}

	private void ReadTableIndex(NestedStreamContext inputStreamContainer)
	{
		if (!MatchesUInt32(inputStreamContainer, 1819572329u))
		{
			return;
		}
		inputStreamContainer.GetActiveStream().Seek(4L, SeekOrigin.Current);
		ushort num = inputStreamContainer.GetActiveWriter().ReadUInt16();
		long num2 = 0L;
		// In the 32-bit layout a uint16 entry size precedes the type. A size under 4 cannot hold
		// the 4-byte offset, so the whole index is abandoned.
		if (inputStreamContainer.GetActiveWriter().GetByteOrder() == ByteOrderKind.Bits32)
		{
			num2 = inputStreamContainer.GetActiveWriter().ReadUInt16();
			if (num2 < 4)
			{
				return;
			}
		}
		// The size and type are read once and apply to every entry. A type 5 entry holds a uint32
		// absolute offset, type 6 throws, and any other type reads nothing per entry.
		ushort num3 = inputStreamContainer.GetActiveWriter().ReadUInt16();
		ClampCountForVersion(inputStreamContainer, ref num, 4, 4);
		inputStreamContainer.GetBuffer().SetImageTable(new OneBasedArray<List<CmxRasterImage>>(num));
		for (ushort num4 = 1; num4 <= num; num4++)
		{
			switch (num3)
			{
			case 5:
			{
				// The new list is both placed in the slot and made current. Both refer to the same
				// object, so anything later added to the current list is reachable through this
				// slot.
				inputStreamContainer.GetBuffer().SetCurrentImages(new List<CmxRasterImage>());
				inputStreamContainer.GetBuffer().GetImageTable()[num4] = inputStreamContainer.GetBuffer().GetCurrentImages();
				long num5 = inputStreamContainer.GetActiveWriter().ReadUInt32();
				long position = inputStreamContainer.GetActiveStream().Position;
				inputStreamContainer.GetActiveStream().Seek(num5, SeekOrigin.Begin);
				readMetafileRecord.Invoke(inputStreamContainer);
				inputStreamContainer.GetActiveStream().Seek(position, SeekOrigin.Begin);
				break;
			}
			case 6:
				throw new NotSupportedException(StringDecoder.DecodeString(312512220));
			}
			// Skips whatever the entry size covers beyond the 4-byte offset; a size of 10 skips 6
			// more bytes. In the 16-bit layout num2 stays 0, so entries are packed.
			if (num2 > 0)
			{
				inputStreamContainer.GetActiveStream().Seek(num2 - 4, SeekOrigin.Current);
			}
		}
	}

	private void ReadEmbeddedFileIndex(NestedStreamContext inputStreamContainer)
	{
		if (!MatchesUInt32(inputStreamContainer, 1717925993u))
		{
			return;
		}
		inputStreamContainer.GetActiveStream().Seek(4L, SeekOrigin.Current);
		ushort num = inputStreamContainer.GetActiveWriter().ReadUInt16();
		ClampCountForVersion(inputStreamContainer, ref num, 6, 8);
		inputStreamContainer.GetBuffer().SetEmbeddedFileTable(new OneBasedArray<List<CmxRasterImage>>(num));
		for (ushort num2 = 1; num2 <= num; num2++)
		{
			inputStreamContainer.GetBuffer().SetCurrentImages(new List<CmxRasterImage>());
			inputStreamContainer.GetBuffer().GetEmbeddedFileTable()[num2] = inputStreamContainer.GetBuffer().GetCurrentImages();
			int num3 = 0;
			// In the 32-bit layout each entry starts with a uint16 size. That size must be at
			// least 6 to cover the uint32 offset and the uint16 type. A smaller size ends the
			// whole index, leaving the slot just created with an empty list.
			if (inputStreamContainer.GetActiveWriter().GetByteOrder() == ByteOrderKind.Bits32)
			{
				num3 = inputStreamContainer.GetActiveWriter().ReadUInt16();
				if (num3 < 6)
				{
					return;
				}
			}
			uint num4 = inputStreamContainer.GetActiveWriter().ReadUInt32();
			ushort num5 = inputStreamContainer.GetActiveWriter().ReadUInt16();
			long position = inputStreamContainer.GetActiveStream().Position;
			// Only type 17 entries are followed into the metafile callback; other entries keep
			// their empty list.
			if (num5 == 17)
			{
				inputStreamContainer.GetActiveStream().Seek(num4, SeekOrigin.Begin);
				readMetafileRecord.Invoke(inputStreamContainer);
				inputStreamContainer.GetActiveStream().Seek(position, SeekOrigin.Begin);
			}
			if (num3 != 0)
			{
				inputStreamContainer.GetActiveStream().Seek(num3 - 6, SeekOrigin.Current);
			}
		}
	}

	private void ReadProcedureIndex(NestedStreamContext inputStreamContainer)
	{
		if (!MatchesUInt32(inputStreamContainer, 1668315241u))
		{
			return;
		}
		bool flag = inputStreamContainer.GetActiveWriter().GetByteOrder() == ByteOrderKind.Bits16;
		inputStreamContainer.GetActiveStream().Seek(4L, SeekOrigin.Current);
		ushort num = inputStreamContainer.GetActiveWriter().ReadUInt16();
		ClampCount(inputStreamContainer, ref num, 8);
		inputStreamContainer.GetBuffer().SetProcedureTable(new OneBasedArray<CmxProcedure>(num));
		for (ushort num2 = 1; num2 <= num; num2++)
		{
			// Bytes skipped ahead of each uint32 offset: 4 in the 16-bit layout, 6 otherwise.
			inputStreamContainer.GetActiveStream().Seek(flag ? 4 : 6, SeekOrigin.Current);
			uint num3 = inputStreamContainer.GetActiveWriter().ReadUInt32();
			long position = inputStreamContainer.GetActiveStream().Position;
			// An offset past the stream end stops the loop and leaves the remaining slots unset.
			// The seek back goes to where the stream already is.
			if (num3 > inputStreamContainer.GetActiveStream().Length)
			{
				inputStreamContainer.GetActiveStream().Seek(position, SeekOrigin.Begin);
				break;
			}
			inputStreamContainer.GetActiveStream().Seek(num3, SeekOrigin.Begin);
			pageReader.ReadLayer(inputStreamContainer);
			// The slot takes whichever procedure the options hold as current once ReadLayer
			// returns.
			inputStreamContainer.GetBuffer().GetProcedureTable()[num2] = inputStreamContainer.GetOptions().GetCurrentProcedure();
			inputStreamContainer.GetActiveStream().Seek(position, SeekOrigin.Begin);
		}
	}

	private void ReadPageIndex(NestedStreamContext inputStreamContainer)
	{
		if (!MatchesUInt32(inputStreamContainer, 1735424105u))
		{
			return;
		}
		inputStreamContainer.GetActiveStream().Seek(4L, SeekOrigin.Current);
		ushort num = inputStreamContainer.GetActiveWriter().ReadUInt16();
		ClampCountForVersion(inputStreamContainer, ref num, 16, 18);
		for (ushort num2 = 1; num2 <= num; num2++)
		{
			int num3 = 0;
			// In the 32-bit layout each entry starts with a uint16 size of at least 16. That
			// covers the 4-byte offset and the 12 bytes skipped after it; a smaller size ends the
			// index.
			if (inputStreamContainer.GetActiveWriter().GetByteOrder() == ByteOrderKind.Bits32)
			{
				num3 = inputStreamContainer.GetActiveWriter().ReadUInt16();
				if (num3 < 16)
				{
					return;
				}
			}
			uint num4 = inputStreamContainer.GetActiveWriter().ReadUInt32();
			inputStreamContainer.GetActiveStream().Seek(12L, SeekOrigin.Current);
			// uint.MaxValue marks an entry with no page to read.
			if (num4 != uint.MaxValue)
			{
				long position = inputStreamContainer.GetActiveStream().Position;
				inputStreamContainer.GetActiveStream().Seek(num4, SeekOrigin.Begin);
				pageReader.ReadPage(inputStreamContainer);
				inputStreamContainer.GetActiveStream().Seek(position, SeekOrigin.Begin);
			}
			// A size of 20 leaves 4 trailing bytes to skip before the next entry.
			if (num3 != 0)
			{
				inputStreamContainer.GetActiveStream().Seek(num3 - 16, SeekOrigin.Current);
			}
		}
	}
}
