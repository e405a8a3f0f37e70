/*
 * Writes buffer segments into a memory-mapped file. The constructor requires the registry to
 * supply a selector. It hands the selector a SurrogateSelector built from the registry's non-null
 * surrogates for all streaming contexts, or null when there are none. WriteSegment passes
 * WriteMappedSegment to the stream as a callback. That callback maps the segment's region for
 * writing, writes through a stream over the mapped address and unmaps the view even when an
 * exception occurs. ReserveSegment records writePosition on a segment, grows storage when space
 * runs short and advances writePosition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

internal sealed partial class SerializedStreamWriter<T> : MappedViewBase<T>
{
	private readonly ISurrogateSelector2 selector;

	private readonly long growthMargin;

	private long writePosition;

	public SerializedStreamWriter(MappedFileStream stream, SerializationSurrogateRegistry registry, long growthMargin, long viewSize)
		: base(stream, viewSize)
	{
		if (registry.GetSelector() == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522762920), StringTable.GetString(1522762909));
		}
		this.growthMargin = growthMargin;
		selector = registry.GetSelector();
		if (registry.GetSurrogates() != null && registry.GetSurrogates().Count > 0)
		{
			SurrogateSelector surrogateSelector = new SurrogateSelector();
			StreamingContext context = new StreamingContext(StreamingContextStates.All);
			foreach (KeyValuePair<Type, ISerializationSurrogate> item in registry.GetSurrogates())
			{
				Type surrogateType = item.Key;
				ISerializationSurrogate surrogate = item.Value;
				if (surrogate != null)
				{
					surrogateSelector.AddSurrogate(surrogateType, context, surrogate);
				}
			}
			selector.zcr(surrogateSelector);
		}
		else
		{
			selector.zcr(null);
		}
		writePosition = 0L;
	}

	public override void WriteSegment(int index, BufferSegment<T> segment)
	{
		Callback<MappedFileStream, int, BufferSegment<T>> callback = new Callback<MappedFileStream, int, BufferSegment<T>>(WriteMappedSegment);
		source.arre<int, BufferSegment<T>>(callback, index, segment);
	}

	/// <summary>
	/// Does nothing, because writePosition moves only in ReserveSegment.
	/// </summary>
	public override void SetPosition(long position)
	{
	}

	private void ReserveSegment(TempFileStorage storage, BufferSegment<T> segment, ddi data)
	{
		segment.SetEndOffset(writePosition);
		// For example, size 1000, writePosition 900 and data length 200 leave only 100 bytes free,
		// so the size becomes 1000 + 200 + growthMargin.
		if (storage.GetSize() - writePosition < data.Length)
		{
			storage.SetSize(storage.GetSize() + data.Length + growthMargin);
		}
		writePosition += data.Length;
	}

	private void WriteData(MappedFileStream stream, BufferSegment<T> segment, ddi data)
	{
		nint view = MapRegion(stream, segment.GetEndOffset(), data.Length, MapProtection.Write, out var address);
		data.FdPT519Q4Cyabypb1FDVXE(address);
		NativeMethods.UnmapViewOfFile(view);
	}

	private void WriteMappedSegment(MappedFileStream stream, int index, BufferSegment<T> segment)
	{
		// Maps GetStartOffset() bytes starting at GetEndOffset(); the finally block unmaps the
		// view even if the write throws.
		nint view = MapRegion(stream, segment.GetEndOffset(), segment.GetStartOffset(), MapProtection.Write, out var address);
		try
		{
			using (Stream mapped = new csd(address, segment.GetStartOffset()))
			{
				agsw(mapped, segment, index);
			}
		}
		finally
		{
			NativeMethods.UnmapViewOfFile(view);
		}
	}
}
