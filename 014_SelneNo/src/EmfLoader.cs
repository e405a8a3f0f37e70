/*
 * Reads EMF records from a stream. CanLoadMeta peeks the first record and checks for a valid
 * header, and LoadMetaImage builds an EmfImage holding that header. ReadRecords calls
 * BeginRecords, reads records under the container's lock until IsAtEnd, then calls Reset.
 * BeginRecords throws unless Reset followed the previous pass. The header's record count limits
 * reading, but it is extended when a scan finds more records before an EOF record.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.CoreExceptions.ImageFormats;
internal sealed class EmfLoader : MetaImageLoader
{
	private readonly BinaryReader reader;
	private EmfPlusObjectState objectState;
	private readonly StreamContainer container;
	private readonly bool throwOnError;
	private bool endOfData;
	/// <summary>
	/// Stays null until an EOF record is peeked or the scan in IsAtEnd has run.
	/// </summary>
	private bool? endRecordFound;

	internal bool skippedUnsupported;

	private int recordCount = -1;
	private int recordsRead = -1;

	public EmfLoader(StreamContainer streamContainer, bool strict = false)
		: base(streamContainer.Stream)
	{
		reader = new BinaryReader(azed);

		container = streamContainer;
		throwOnError = strict;
	}

	public bool IsAtEnd()
	{
		if (endOfData)
		{
			return true;
		}
		// When the counted records are used up and no EOF has been seen, the scan runs once. For
		// example, a header count of 10 with 3 more records up to EOF raises recordCount to 13.
		if (recordsRead.Equals(recordCount) && !endRecordFound.HasValue)
		{
			int records;
			bool flag = CountRemainingRecords(out records);
			if (flag)
			{
				recordCount += records;
			}
			endRecordFound = flag;
		}
		if (!recordsRead.Equals(recordCount))
		{
			return endOfData;
		}
		return true;
	}

	public override bool CanLoadMeta(LoadOptions options)
	{
		EmfRecord emfRecord = PeekRecord();
		if (emfRecord.Type == EmfRecordType.EMR_HEADER)
		{
			EmfMetafileHeader emfMetafileHeader = EmfHeaderCodec.TryReadLegacyHeader(emfRecord, reader);
			if (emfMetafileHeader != null)
			{
				return emfMetafileHeader.EmfHeader.Valid;
			}
			return false;
		}
		return false;
	}

	public override MetaImage LoadMetaImage()
	{
		EmfImage emfImage = new EmfImage();
		emfImage.djxr(container);
		EmfImage emfImage2 = emfImage;
		EmfMetafileHeader emfMetafileHeader = EmfHeaderCodec.ReadMetafileHeader(EmfRecordHandler2.ReadRecordHeader(reader), reader);
		if (emfMetafileHeader != null && emfMetafileHeader.EmfHeader.Valid)
		{
			emfImage2.Records.Add(emfMetafileHeader);
			emfImage2.Header = emfMetafileHeader;
		}
		return emfImage2;
	}

	public void ReadRecords(EmfImage image)
	{
		BeginRecords(image.Header, true);
		EmfMetafileHeader header = image.Header;
		if (header != null && header.EmfHeader.Valid)
		{
			MetaObjectList records = image.Records;
			lock (container.SyncRoot)
			{
				while (!IsAtEnd())
				{
					EmfRecord emfRecord = ReadNextRecord();
					if (emfRecord != null)
					{
						records.Add(emfRecord);
					}
				}
			}
		}
		Reset();
	}

	public void BeginRecords(EmfMetafileHeader header, bool skipHeader)
	{
		if (recordCount > -1)
		{
			throw new EmfException(StringTable.GetString(1522681671));
		}
		if (header == null || !header.EmfHeader.Valid)
		{
			return;
		}
		objectState = new EmfPlusObjectState();
		recordCount = header.EmfHeader.Records;
		recordsRead = 0;
		StreamContainer streamContainer = container;
		streamContainer.SeekBegin();
		EmfRecord emfRecord = PeekRecord();
		// A skipped header counts as one record read.
		if (skipHeader && emfRecord?.Type == EmfRecordType.EMR_HEADER)
		{
			streamContainer.Seek(emfRecord.Size, SelneNo.SeekOrigin.Begin);
			recordsRead++;
			return;
		}
		streamContainer.SeekBegin();
	}

	/// <summary>
	/// Remembers the start, reads the header and body, then seeks to start plus size (capped at the
	/// stream length). The next read therefore starts on a record boundary however much the handler
	/// consumed. It returns null when the handler fails or declines.
	/// </summary>
	public EmfRecord ReadNextRecord()
	{
		if (IsAtEnd())
		{
			return null;
		}
		Stream stream = azed;
		long position = stream.Position;
		EmfRecord emfRecord = PeekRecord();
		if (emfRecord == null)
		{
			return null;
		}
		EmfRecord record;
		if (TryReadRecordBody(emfRecord, out record))
		{
			recordsRead++;
		}
		// A size of zero or less has already made HasBytes mark the end, because size-8 is
		// negative.
		if (emfRecord.Size > 0)
		{
			stream.Seek(System.Math.Min(position + emfRecord.Size, stream.Length), System.IO.SeekOrigin.Begin);
		}
		return record;
	}

	public void Reset()
	{
		recordCount = -1;
		recordsRead = -1;
		objectState = null;
	}

	/// <summary>
	/// Counts records up to and including EOF and stops on a missing header or a non-positive size.
	/// The stream position is restored afterwards.
	/// </summary>
	private bool CountRemainingRecords(out int count)
	{
		bool flag = false;
		count = 0;
		Stream stream = azed;
		long position = stream.Position;
		long length = stream.Length;
		long position2 = position;
		while (!flag)
		{
			EmfRecord emfRecord = PeekRecord();
			if (emfRecord == null || emfRecord.Size <= 0)
			{
				break;
			}
			stream.Seek(System.Math.Min(length, position2 += emfRecord.Size), System.IO.SeekOrigin.Begin);
			flag = emfRecord.Type == EmfRecordType.EMR_EOF;
			count++;
		}
		stream.Seek(position, System.IO.SeekOrigin.Begin);
		return flag;
	}

	/// <summary>
	/// Sets endOfData as a side effect, so one short read ends the whole pass.
	/// </summary>
	private bool HasBytes(int count)
	{
		if (count < 0)
		{
			endOfData = true;
			return false;
		}
		endOfData = azed.Position + count > azed.Length;
		return !endOfData;
	}

	private EmfRecord PeekRecord()
	{
		EmfRecord emfRecord = null;
		if (HasBytes(8))
		{
			emfRecord = EmfRecordHandler2.ReadRecordHeader(reader);
			if (emfRecord.Type == EmfRecordType.EMR_EOF)
			{
				endRecordFound = true;
			}
		}
		return emfRecord;
	}

	/// <summary>
	/// Returns true whenever the body bytes exist, even if the handler fails, so recordsRead still
	/// advances. Exceptions are rethrown only in strict mode.
	/// </summary>
	private bool TryReadRecordBody(EmfRecord record, out EmfRecord result)
	{
		result = null;
		if (!HasBytes(record.Size - 8))
		{
			return false;
		}
		EmfRecordHandler2 handler = RecordHandlerRegistry.GetRecordHandler(record.Type);
		try
		{
			if (handler.ReadRecord(ref record, reader, objectState))
			{
				result = record;
			}
		}
		catch
		{
			if (throwOnError)
			{
				throw;
			}
			if (handler is EmfRecordHandler)
			{
				skippedUnsupported = true;
			}
		}
		return true;
	}
}
