/*
 * Loads a JPEG image embedded in a TIFF frame, first directly from the frame's stream at the given
 * offset. If that load fails for lack of data and no SOS marker was found, it loads again from a
 * rebuilt stream. The rebuild writes a DRI segment, then every strip's bytes in order with cycling
 * restart markers between them, and splices the result into the original stream. The instance owns
 * the image and up to two streams, and LoadFromTiff disposes a partly built instance before
 * rethrowing any failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class JpegFromTiffLoader : IDisposable
{
	private JpegImage _jpegImage;

	private StreamContainer _imageStream;

	/// <summary>
	/// Split stream that holds the rebuilt data; it is null unless the fallback path ran.
	/// </summary>
	private StreamContainer _imageStreamFull;

	public JpegImage GetJpegImage() { return _jpegImage; }

	public void SetJpegImage(JpegImage jpegImage) => _jpegImage = jpegImage;

	public StreamContainer GetPrimaryStream() { return _imageStream; }

	public void SetPrimaryStream(StreamContainer imageStream) => _imageStream = imageStream;

	public StreamContainer GetSosStream() { return _imageStreamFull; }

	public void SetSosStream(StreamContainer imageStreamFull) => _imageStreamFull = imageStreamFull;

	/// <summary>
	/// Loads the JPEG image stored in a TIFF frame.
	/// </summary>
	public static JpegFromTiffLoader LoadFromTiff(TiffImageFrame image, TiffStreamReader streamReader, long offset)
	{
		var tiffDibSettings = new JpegFromTiffLoader();
		var jpegImageLoader = new JpegImageLoader
		{
			MemoryMgr = image.Frame.GetMemoryManager()
		};

		try
		{
			tiffDibSettings.SetPrimaryStream(streamReader.ToStreamContainer(offset));
			try
			{
				tiffDibSettings.SetJpegImage((JpegImage)jpegImageLoader.Load(tiffDibSettings.GetPrimaryStream(), null));
				return tiffDibSettings;
			}
			catch (FrameworkException ex)
			{
				// The fallback runs only when the inner exception is a JpegLoadException with
				// reason NotEnoughData and the loader recorded no SOS positions; every other
				// failure is rethrown unchanged.
				if (ex.InnerException is JpegLoadException exception)
				{
					if (exception.Reason == JpegLoadException.ErrorReason.NotEnoughData)
					{
						var jpegSectionLengthDictionary = jpegImageLoader.GetMarkerPositions();
						var list = JpegImageLoader.FindMarkerPositions(JpegMarker.SOS, jpegSectionLengthDictionary);
						if (list == null || list.Count == 0)
						{
							tiffDibSettings.SetSosStream(GetImageStreamFull(tiffDibSettings.GetPrimaryStream(), JpegMarker.SOS, exception.GetMcuArray(), image, streamReader));
							if (tiffDibSettings.GetSosStream() != null)
							{
								tiffDibSettings.SetJpegImage((JpegImage)new JpegImageLoader().Load(tiffDibSettings.GetSosStream(), null));
								return tiffDibSettings;
							}
						}
					}
				}

				throw;
			}
		}
		catch
		{
			tiffDibSettings.Dispose();
			throw;
		}
	}

	public void Dispose()
	{
		// Each resource is disposed and its field cleared, so a repeated Dispose call does
		// nothing.
		if (GetSosStream() != null)
		{
			GetSosStream().Dispose();
			SetSosStream(null);
		}

		if (GetPrimaryStream() != null)
		{
			GetPrimaryStream().Dispose();
			SetPrimaryStream(null);
		}

		if (GetJpegImage() != null)
		{
			GetJpegImage().Dispose();
			SetJpegImage(null);
		}
	}

	private static StreamContainer GetImageStreamFull(StreamContainer imageStream, JpegMarker framemarker, ComponentInfo[] mcuarray, TiffImageFrame image, TiffStreamReader streamReader)
	{
		SplitStreamContainer splitStreamContainer = null;
		// Returns null, which causes the original error to be rethrown, unless the frame has a
		// nonzero JPEG offset and length and both strip arrays are present.
		if (framemarker == JpegMarker.SOS && image.GetJpegOffset() != 0 && image.GetJpegLength() != 0 && image.Offsets != null && image.ByteCounts != null)
		{
			var streamFull = new StreamContainer(new MemoryStream(), true);
			try
			{
			var tiffBigEndianStreamWriter = new TiffBigEndianStreamWriter(streamFull);
			var maxHorizontalSamplingFactor = 1;
			var maxVerticalSamplingFactor = 1;
			if (mcuarray != null)
			{
				foreach (var mcustruct in mcuarray)
				{
					maxHorizontalSamplingFactor = Math.Max((int)mcustruct.HorizontalSamplingFactor, maxHorizontalSamplingFactor);
					maxVerticalSamplingFactor = Math.Max((int)mcustruct.VerticalSamplingFactor, maxVerticalSamplingFactor);
				}
			}

			// The restart interval counts MCUs of 8 pixels times the largest sampling factors. For
			// example, width 100 with horizontal factor 2 gives ceil(100/16) = 7, and 16 rows per
			// strip with vertical factor 2 gives 1, so the interval is 7 MCUs unless the JPEG
			// table length is nonzero, in which case that length is used instead.
			var mcuwidth = IntMath.CeilDivide(image.GetImageWidth(), maxHorizontalSamplingFactor * 8);
			var mcuheight = IntMath.CeilDivide(image.GetRowsPerStrip2(), maxVerticalSamplingFactor * 8);
			var restartMarkersDefined = image.GetJpegTableLength() == 0 ? mcuwidth * mcuheight : image.GetJpegTableLength();
			var dri = new byte[] { 255, 221 };
			// DRI segment: the marker, then a length of 4 covering the length field and the
			// two-byte interval, then the interval, which the cast truncates to 16 bits.
			tiffBigEndianStreamWriter.Write(dri);
			tiffBigEndianStreamWriter.Write((ushort)4);
			tiffBigEndianStreamWriter.Write((ushort)restartMarkersDefined);
			var rstMarkers = new List<byte[]>
			{
				new byte[] { 255, 208 },
				new byte[] { 255, 209 },
				new byte[] { 255, 210 },
				new byte[] { 255, 211 },
				new byte[] { 255, 212 },
				new byte[] { 255, 213 },
				new byte[] { 255, 214 },
				new byte[] { 255, 215 },
			};
			var offsets = image.Offsets;
			var byteCounts = image.ByteCounts;
			var j = 0;
			var sum = Math.Min(offsets.Length, byteCounts.Length);
			using (var loader = streamReader.ToStreamContainer(0))
			for (var i = 0; i < sum; i++)
			{
				var offset = offsets[i];
				var compressedsize = byteCounts[i];
				var expectedSize = (ulong)compressedsize;
				byte[] data;
				ulong bytesRead = 0;
				// Locking the shared reader keeps one strip's seek and reads from interleaving
				// with other users of the same reader.
				lock (loader.SyncRoot())
				{
					loader.Position = (long)offset;
					using (var segment = new MemoryStream())
					{
						const int chunkSize = 81920;
						var buffer = new byte[(int)Math.Min(expectedSize, (ulong)chunkSize)];
						while (bytesRead < expectedSize)
						{
							var count = loader.Read(buffer, 0, (int)Math.Min(expectedSize - bytesRead, (ulong)buffer.Length));
							// A zero-length read ends the loop early, and the size check below
							// then throws.
							if (count <= 0)
							{
								break;
							}

							segment.Write(buffer, 0, count);
							bytesRead += (ulong)count;
						}

						if (compressedsize != bytesRead)
						{
							throw new FrameworkException(string.Format(StringDecoder.DecodeString(312639529), bytesRead, compressedsize), new ImageLoadException(StringDecoder.DecodeString(312640492)));
						}

						data = segment.ToArray();
					}
				}

				tiffBigEndianStreamWriter.Write(data);
				// Markers are written only between strips and cycle from RST0 to RST7. For
				// example, ten strips get nine markers: RST0 through RST7, then RST0 again.
				if (i != sum - 1)
				{
					tiffBigEndianStreamWriter.Write(rstMarkers[j]);
				}

				j = j == 7 ? 0 : j + 1;
			}
			}
			catch
			{
				// The rebuilt stream is not yet owned by the split stream, so it is released here
				// when a strip is read short.
				streamFull.Dispose();
				throw;
			}

			// The original stream is combined with the rebuilt one, which is inserted at the
			// position given by GetJpegLength; both are passed with their ownership flags set.
			splitStreamContainer = new SplitStreamContainer(imageStream, true);
			splitStreamContainer.Insert(image.GetJpegLength(), streamFull, true);
		}

		return splitStreamContainer;
	}
}
