/*
 * Reads an image one row at a time from a stream and returns each row as a Record, either through
 * plain enumeration or, via EnumerateFrom, clipped to a region and optionally chunk-decoded. Each
 * read fills carryBuffer with raw bytes, unfilters them into one row buffer and swaps the pair, so
 * the row just produced stays available to the next read. Only a sequence built from parts can
 * rewind by reopening its stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed partial class ProfileSequence : IEnumerable<Record>, IEnumerable, IDisposable
{
	private readonly Archive archive;

	private readonly byte[] carryBuffer;

	private readonly List<ImageChunk> parts;

	private readonly Buffer2 buffer;

	/// <summary>
	/// Dispose closes the stream only when this is true; the parts constructor sets it because
	/// Rewind opens the stream itself.
	/// </summary>
	private readonly bool ownsStream;

	private byte[] currentBuffer;

	private byte[] nextBuffer;

	private byte[] recordBuffer;

	private byte[] chunkBuffer;

	private Stream stream;

	/// <summary>
	/// Last row read, kept so a request for the same row index returns it again without reading
	/// further.
	/// </summary>
	private Record? cachedRecord;

	private int position;

	private bool ignoreErrors;

	public ProfileSequence(Archive archive, List<ImageChunk> parts)
		: this(archive)
	{
		this.parts = parts;
		ownsStream = true;
		Rewind();
	}

	/// <summary>
	/// parts stays null here, so Rewind throws NotSupportedException and rows can only be read
	/// forward.
	/// </summary>
	public ProfileSequence(Archive archive, Stream stream, bool ownsStream)
		: this(archive)
	{
		this.stream = stream;
		this.ownsStream = ownsStream;
	}

	private ProfileSequence(Archive archive)
	{
		this.archive = archive;
		int num = archive.d((int)archive.kyg());
		currentBuffer = new byte[num];
		nextBuffer = new byte[num];
		carryBuffer = new byte[num + 1];
		buffer = new Buffer2(carryBuffer);
	}

	public Archive GetArchive()
	{
		return archive;
	}

	public int GetPosition()
	{
		return position;
	}

	private void SetPosition(int value)
	{
		position = value;
	}

	public bool GetIgnoreErrors()
	{
		return ignoreErrors;
	}

	public void SetIgnoreErrors(bool value)
	{
		ignoreErrors = value;
	}

	public void Dispose()
	{
		if (ownsStream && stream != null)
		{
			stream?.Dispose();
			stream = null;
		}
	}

	public IEnumerable<Record> EnumerateFrom(ImageRegion region, bool decodeChunks)
	{
		return new ProfileEnumerator(this, region, decodeChunks);
	}

	public IEnumerator<Record> GetEnumerator()
	{
		Record record;
		// Enumeration resumes at the current position, not at row zero.
		while (TryReadNext(out record))
		{
			yield return record;
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Loops because one Read may return fewer bytes than asked. With errors ignored, an
	/// InvalidDataException counts as a zero read, so a 10-byte request failing after 6 bytes
	/// returns 6.
	/// </summary>
	private int ReadBlock(Stream input, byte[] data, int offset, int count, out bool endOfStream)
	{
		endOfStream = false;
		int num;
		int num2;
		for (num = 0; num < count && !endOfStream; num += num2)
		{
			num2 = 0;
			try
			{
				num2 = input.Read(data, offset + num, count - num);
			}
			catch (InvalidDataException)
			{
				if (!GetIgnoreErrors())
				{
					throw;
				}
			}
			endOfStream = num2 == 0;
		}
		return num;
	}

	private bool TryFindRecord(int index, ImageRegion region, bool decodeChunks, out Record record)
	{
		// Each step receives the previous step's output, so chunk decoding works on the already
		// clipped record.
		if (TryGetRecord(index, out record))
		{
			TryDecodeRecord(record, region, out record);
			TryDecodeChunk(record, region, decodeChunks, out record);
			return true;
		}
		return false;
	}

	private bool TryGetRecord(int index, out Record record)
	{
		if (cachedRecord.HasValue && cachedRecord.Value.d().GetTop() == index)
		{
			record = cachedRecord.Value;
			return true;
		}
		// With position 3 and index 5, rows 3 and 4 are read and dropped, then row 5 is read
		// below; an index already passed and not cached throws.
		while (index > GetPosition())
		{
			TryReadNext(out record);
		}
		if (index == GetPosition())
		{
			return TryReadNext(out record);
		}
		throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405872580));
	}

	private bool TryReadNext(out Record record)
	{
		record = default(Record);
		Archive archive = this.archive;
		if (archive.kyd() != 0 || archive.kxz().iwg())
		{
			throw new InvalidOperationException(ResourceStrings.GetString(-1405872573));
		}
		int num = GetPosition();
		ImageRegion region = archive.kxz();
		region.v(num);
		region.t(1);
		if (num < archive.kxu())
		{
			byte[] array = carryBuffer;
			bool n;
			int num2 = ReadBlock(stream, array, 0, array.Length, out n);
			// A short read leaves stale bytes from the previous fill, so the tail is zeroed: with
			// 101 slots and 60 read, slots 60 to 100 become zero.
			if (num2 != array.Length)
			{
				Array.Clear(array, num2, array.Length - num2);
			}
			ScanlineUnfilter.Unfilter(array, 0, nextBuffer, 0, currentBuffer, Buffer2.d(archive.d()));
			record = new Record(region, currentBuffer);
			cachedRecord = record;
			SwapBuffers();
		}
		// Position never passes archive.kxu(); reaching it closes an owned stream.
		num = (int)Math.Min(num + 1, archive.kxu());
		if (num == archive.kxu())
		{
			Dispose();
		}
		SetPosition(num);
		return record.hvn() != null;
	}

	private void SwapBuffers()
	{
		byte[] array = currentBuffer;
		currentBuffer = nextBuffer;
		nextBuffer = array;
	}

	private bool TryDecodeRecord(Record record, ImageRegion region, out Record result)
	{
		ImageRegion target = ImageRegion.Intersect(record.d(), region);
		byte[] array = recordBuffer;
		int num = archive.d(target.c());
		// A stored buffer of matching size is reused; otherwise a new one is made only when
		// target.c() differs from the record's c(), else the record is returned unchanged.
		if (array?.Length != num)
		{
			array = null;
			if (target.c() != record.d().c())
			{
				array = new byte[num];
				recordBuffer = array;
			}
		}
		result = record;
		bool decoded = array != null;
		if (array != null)
		{
			Buffer2 source = buffer;
			source.XOhJMHiwIQdIUMkiq(record.hvn());
			ArrayHelpers.WriteRegionToStream(source, record.d(), array, target, (long)archive.d());
			result = new Record(target, array);
		}
		return decoded;
	}

	private bool TryDecodeChunk(Record record, ImageRegion region, bool decodeChunks, out Record result)
	{
		ImageRegion target = ImageRegion.Intersect(record.d(), region);
		byte[] array = chunkBuffer;
		int num = ChunkDecoder.d(archive, target.c());
		// A chunk buffer is made only when decoding is requested and the archive supports it. A
		// buffer made earlier is reused on later calls that request decoding.
		if (!(decodeChunks && ChunkDecoder.d(archive)))
		{
			array = null;
		}
		else if (array?.Length != num)
		{
			array = new byte[num];
			chunkBuffer = array;
		}
		result = record;
		if (array != null)
		{
			buffer.XOhJMHiwIQdIUMkiq(record.hvn());
			ChunkDecoder.d(archive, buffer, array);
			result = new Record(record.d(), array);
		}
		return array != null;
	}

	private void ValidateRecordKey(ImageRegion region)
	{
		if (region.iwg())
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405872522), ResourceStrings.GetString(-1405872515) + region);
		}
		if (archive.kxz().d(region))
		{
			int? num = ((!cachedRecord.HasValue) ? ((int?)null) : new int?(cachedRecord.GetValueOrDefault().d().GetTop()));
			int num2 = region.GetTop();
			// A row before position that is not the cached one can only be reached by reopening
			// from row zero.
			if (!(num.GetValueOrDefault() == num2 & num.HasValue) && region.GetTop() < GetPosition())
			{
				Rewind();
			}
			return;
		}
		throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405872522), ResourceStrings.GetString(-1405872515) + region);
	}

	/// <summary>
	/// Closes any owned stream, opens a new one over parts and clears the cache, so reading starts
	/// again at row zero.
	/// </summary>
	private void Rewind()
	{
		if (parts == null)
		{
			throw new NotSupportedException();
		}
		Dispose();
		stream = ImageDataStreamOpener.d(parts);
		cachedRecord = null;
		SetPosition(0);
	}
}
