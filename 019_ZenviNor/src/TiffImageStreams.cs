/*
 * Opens a JPEG embedded in a TIFF and owns the resulting streams and decoded reader. Open first
 * decodes from the given offset. If that fails with missing scan data and no SOS offsets were
 * recorded, it copies the TIFF strips into a scan stream, separating them with restart markers. It
 * then inserts that stream into the primary stream's content and decodes the result instead.
 * Dispose releases the thumbnail stream, then the primary stream, then the reader, and Open calls
 * it itself on any failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Tiff.FileManagement;

/// <summary>
/// Holds the streams and the reader of a JPEG image stored in a TIFF file
/// </summary>
internal sealed partial class TiffImageStreams : IDisposable
{
	/// <summary>
	/// Views the TIFF data from the JPEG offset onward; the first decode attempt reads from it.
	/// </summary>
	private StreamContainer primaryStream;
	/// <summary>
	/// Set only when the strip-based rebuild is used; otherwise it stays null.
	/// </summary>
	private StreamContainer thumbnailStream;

	public JpegImage GetReader()
	{
		return Reader2;
	}

	public void SetReader(JpegImage value)
	{
		Reader2 = value;
	}

	public StreamContainer GetPrimaryStream()
	{
		return primaryStream;
	}

	public void SetPrimaryStream(StreamContainer value)
	{
		primaryStream = value;
	}

	public StreamContainer GetThumbnailStream()
	{
		return thumbnailStream;
	}

	public void SetThumbnailStream(StreamContainer value)
	{
		thumbnailStream = value;
	}

	public static TiffImageStreams Open(TiffTagSet tags, TiffStreamReader streamReader, long offset)
	{
		TiffImageStreams streams = new TiffImageStreams();
		JpegLoader3 loader = new JpegLoader3();
		// The outer catch also sees the rethrow from the inner catch, so a failed Open disposes
		// everything it created before propagating the error.
		try
		{
			streams.SetPrimaryStream(streamReader.ToStreamContainer(offset));
			try
			{
				streams.SetReader((JpegImage)loader.ReadShape(streams.GetPrimaryStream(), null));
				return streams;
			}
			catch (FrameworkException ex)
			{
				// Only a MissingScanData segment error triggers the rebuild; any other error is
				// rethrown unchanged.
				SegmentException segmentException = ex.InnerException as SegmentException;
				if (segmentException != null && segmentException.GetErrorKind() == SegmentException.ErrorKind.MissingScanData)
				{
					Dictionary<JpegMarker, List<int>> markerOffsets = loader.GetMarkerOffsets();
					List<int> scanOffsets = JpegLoader3.FindMarkerOffsets(JpegMarker.SOS, markerOffsets);
					if (scanOffsets == null || scanOffsets.Count == 0)
					{
						// Passes the exception's tables along so their sampling factors can size
						// the restart interval.
						streams.SetThumbnailStream(BuildStripStream(streams.GetPrimaryStream(), JpegMarker.SOS, segmentException.GetTables(), tags, streamReader));
						if (streams.GetThumbnailStream() != null)
						{
							// A new loader decodes the rebuilt stream. If BuildStripStream
							// returned null, control falls through to the rethrow.
							streams.SetReader((JpegImage)new JpegLoader3().ReadShape(streams.GetThumbnailStream(), null));
							return streams;
						}
					}
				}

				// throw; rethrows the original exception with its stack trace intact.
				throw;
			}
		}
		catch
		{
			streams.Dispose();
			throw;
		}
	}

	/// <summary>
	/// Each member is set to null after disposal, so a second Dispose call does nothing.
	/// </summary>
	public void Dispose()
	{
		if (GetThumbnailStream() != null)
		{
			GetThumbnailStream().Dispose();
			SetThumbnailStream(null);
		}

		if (GetPrimaryStream() != null)
		{
			GetPrimaryStream().Dispose();
			SetPrimaryStream(null);
		}

		if (GetReader() != null)
		{
			GetReader().Dispose();
			SetReader(null);
		}
	}

	/// <summary>
	/// Returns null unless the marker is SOS and the tags give a nonzero JPEG offset and length
	/// plus strip offsets and byte counts.
	/// </summary>
	private static StreamContainer BuildStripStream(StreamContainer source, JpegMarker marker, PngHeader3[] tables, TiffTagSet tags, TiffStreamReader streamReader)
	{
		CompositeStream result = null;
		if (marker == JpegMarker.SOS
			&& tags.GetJpegOffset() != 0
			&& tags.GetJpegLength() != 0
			&& tags.GetStripOffsets() != null
			&& tags.GetStripByteCounts() != null)
		{
			StreamContainer scanStream = new StreamContainer(new MemoryStream(), true);
			try
			{
			TiffDataWriter writer = new TiffDataWriter(scanStream);
			// The largest sampling factors set the block size. With no tables, both stay 1 and
			// blocks are 8x8.
			int maxHorizontal = 1;
			int maxVertical = 1;
			if (tables != null)
			{
				foreach (PngHeader3 table in tables)
				{
					maxHorizontal = Math.Max((int)table.GetPairHigh(), maxHorizontal);
					maxVertical = Math.Max((int)table.GetPairLow(), maxVertical);
				}
			}

			// Example: width 100 with maxHorizontal 2 gives ceil(100/16)=7 blocks per row. Sixteen
			// rows per strip with maxVertical 2 gives 1 block row. Without a restart interval tag,
			// the interval is therefore 7.
			int blocksPerRow = IntMath2.CeilDivide(tags.GetWidth(), maxHorizontal * 8);
			int blockRows = IntMath2.CeilDivide(tags.GetRowsPerStrip2(), maxVertical * 8);
			int restartInterval = tags.GetRestartInterval() == 0 ? blocksPerRow * blockRows : tags.GetRestartInterval();

			// Writes a JPEG DRI segment: marker FF DD, length 4, then the two-byte restart
			// interval.
			writer.Write(new byte[] { 255, 221 });
			writer.WriteUShort(4);
			writer.WriteUShort((ushort)restartInterval);

			// These are RST0 through RST7 (FF D0 to FF D7), used in turn between strips.
			List<byte[]> restartMarkers = new List<byte[]>();
			restartMarkers.Add(new byte[] { 255, 208 });
			restartMarkers.Add(new byte[] { 255, 209 });
			restartMarkers.Add(new byte[] { 255, 210 });
			restartMarkers.Add(new byte[] { 255, 211 });
			restartMarkers.Add(new byte[] { 255, 212 });
			restartMarkers.Add(new byte[] { 255, 213 });
			restartMarkers.Add(new byte[] { 255, 214 });
			restartMarkers.Add(new byte[] { 255, 215 });

			uint[] stripOffsets = tags.GetStripOffsets();
			uint[] stripByteCounts = tags.GetStripByteCounts();
			int markerIndex = 0;
			int stripCount = stripOffsets.Length;
			using (StreamContainer input = streamReader.ToStreamContainer(0L))
			for (int i = 0; i < stripCount; i++)
			{
				// Rejects a strip that has no byte count entry or whose range falls outside the
				// input. Checking the offset first keeps available - offset from going negative,
				// and the int.MaxValue check guards the cast below.
				long available = input.Length;
				if (i >= stripByteCounts.Length
					|| stripOffsets[i] > available
					|| stripByteCounts[i] > available - stripOffsets[i]
					|| stripByteCounts[i] > int.MaxValue)
				{
					throw new FrameworkException(
						string.Format(ResourceStrings2.GetString(-923663059), 0, i < stripByteCounts.Length ? stripByteCounts[i] : 0u),
						new ImageLoadException(ResourceStrings2.GetString(-923662622)));
				}

				long stripOffset = stripOffsets[i];
				int stripLength = (int)stripByteCounts[i];
				byte[] buffer = new byte[stripLength];
				// Setting Position and calling Read both happen under SyncRoot, so they run as one
				// step for any code that locks the same root. A short read throws.
				lock (input.SyncRoot)
				{
					input.Position = stripOffset;
					int read = input.Read(buffer, 0, stripLength);
					if (stripLength != read)
					{
						throw new FrameworkException(
							string.Format(ResourceStrings2.GetString(-923663059), read, stripLength),
							new ImageLoadException(ResourceStrings2.GetString(-923662622)));
					}
				}

				writer.Write(buffer);
				// No marker follows the last strip, so N strips get N-1 markers.
				if (i != stripCount - 1)
				{
					writer.Write(restartMarkers[markerIndex]);
				}

				// The index cycles through 0 to 7, so the ninth strip is followed by RST0 again.
				markerIndex = markerIndex == 7 ? 0 : markerIndex + 1;
			}
			}
			catch
			{
				// The scan stream is not yet owned by the composite stream, so it is released
				// here when a strip is rejected or read short.
				scanStream.Dispose();
				throw;
			}

			// Reached only after every strip was copied. The scan data is inserted JpegLength
			// bytes into the primary stream's content.
			result = new CompositeStream(source, true);
			result.InsertStream(tags.GetJpegLength(), scanStream, true);
		}

		return result;
	}
}
