/*
 * Decodes a requested rectangle of a TIFF image into a flat pixel array and hands it to a partial
 * ARGB pixel loader. The long-named method chooses 64-bit or 32-bit pixels and fills rows before
 * bbot with a background color. For later rows it repeatedly sets up a strip decoder, reads a
 * block into a scratch buffer and feeds in decoded pixels until the array is full. The strip
 * decoder and bbou persist between calls, so a decoder left from an earlier rectangle is flushed
 * first.
 */
using SelneNo.FileFormats.Tiff.FileManagement;
using System;

internal sealed class TiffPartialPixelLoader : TiffDecoderBase<TiffRasterLoader2>
{
	private readonly SelneNo.IPartialArgb32PixelLoader pixelLoader;

	private readonly int[][] colorMap;

	private readonly ISampleBuffer colorConverter;

	private IGraphicsState stripDecoder;

	protected override bool ShouldUseBuffer()
	{
		return TiffDecoderBase<TiffRasterLoader2>.Supports64BitLoader(pixelLoader, bbom);
	}

	public TiffPartialPixelLoader(TiffRasterLoader2 rasterLoader, TiffStreamReader streamReader, SelneNo.IPartialArgb32PixelLoader loader, SelneNo.Rectangle bounds, BufferPool2 memoryManager)
		: base(rasterLoader, streamReader, bounds, memoryManager)
	{
		pixelLoader = loader;
		colorMap = TiffBaseDecoder.GetColorMap(GetDecoderOptions());
		// A color converter is built only when there are no bbos options or they request ICC
		// conversion; otherwise it stays null.
		if (bbos == null || bbos.UseIccProfileConversion)
		{
			colorConverter = CreateColorDecoder(GetDecoderOptions(), bounds, bbos);
		}
	}

	public override void __ncde202f9ef21f9d6f31775b1(SelneNo.Rectangle rectangle)
	{
		bool flag = ShouldUseBuffer();
		bool isTiled = RequiresPlanarDecoding();
		// 64-bit output combined with the isTiled path is rejected, and this check runs before any
		// allocation.
		if (flag && isTiled)
		{
			throw new NotSupportedException(StringDecoder.DecodeString(312640411));
		}
		int rectangleArea = rectangle.Width * rectangle.Height;
		Array pixels;
		if (flag)
		{
			pixels = new long[rectangleArea];
		}
		else
		{
			pixels = new int[rectangleArea];
		}
		int done = 0;
		// Pending pixels from a decoder kept from an earlier call are written first, which
		// advances done.
		stripDecoder?.WriteRecord(pixels, rectangleArea, ref done);
		if (done < rectangleArea)
		{
			// The background is the options' data background color, or black when there are no
			// options.
			int dataBgColor = ((bbos != null) ? bbos.DataBackgroundColor.ToArgb() : SelneNo.Color.Black.ToArgb());
			if (flag)
			{
				long tableBgColor = ColorConversion4.ToArgb64(dataBgColor);
				while (done < rectangleArea)
				{
					stripDecoder?.WriteRecord(pixels, rectangleArea, ref done);
					int y = done / rectangle.Width + rectangle.Top;
					if (y < bbot)
					{
						// Fills up to the start of row bbot, capped at the array end: width 10,
						// top 0, bbot 3 and done 0 give 30 pixels.
						int cnt = Math.Min((bbot - rectangle.Top) * rectangle.Width - done, rectangleArea - done);
						long[] longPixels = (long[])pixels;
						for (int j = 0; j < cnt; j++)
						{
							longPixels[done++] = tableBgColor;
						}
						// Setting bbou forces a new strip decoder before the first decoded row.
						bbou = true;
					}
					else if (done < rectangleArea)
					{
						// A new decoder is made when none exists, when its counter has reached
						// bbov, or after background filling. bbov is the row count, capped at bbop
						// and at the rows left, times bbor.
						if (stripDecoder == null || (long)stripDecoder.__ne20764edba9e0f74acdc2ca2() == bbov || bbou)
						{
							int idx = bbon.ckyx(y);
							bbom.ProcessHeader(bbon);
							int cnt2 = Math.Min(bbom.Height - idx, bbop);
							bbov = (uint)(cnt2 * bbor);
							stripDecoder = bbom.CreateDecoder(GetDecoderOptions(), colorMap, region, flag);
							stripDecoder.SetFlags(idx);
							bbou = false;
						}
						byte[] data = GetScratchBuffer();
						int pixelsInSegment = GetAvailableBytes(stripDecoder.__ne20764edba9e0f74acdc2ca2());
						ResultInfo stripeResult = bbom.DecodeBlock(data, pixelsInSegment);
						int numPixelsToDecode = stripeResult.Code;
						// isTiled blocks go through DecodeBlock only when valid. Otherwise any
						// positive count goes to the decoder's ReadRecord, which advances done
						// itself.
						if (isTiled)
						{
							if (stripeResult.IsValid)
							{
								done += DecodeBlock(data, 0, numPixelsToDecode, stripDecoder, pixels, done);
							}
						}
						else if (numPixelsToDecode > 0)
						{
							stripDecoder.ReadRecord(data, numPixelsToDecode, pixels, rectangleArea, ref done);
						}
						// Called after every block, valid or not, with the current row and the
						// result's awmo value.
						HandleStripError(!stripeResult.IsValid, y, stripeResult.awmo);
					}
				}
			}
			else
			{
				// Same loop as the 64-bit branch, but using int pixels and passing false to
				// CreateDecoder.
				int tableBgColor2 = dataBgColor;
				while (done < rectangleArea)
				{
					stripDecoder?.WriteRecord(pixels, rectangleArea, ref done);
					int y2 = done / rectangle.Width + rectangle.Top;
					if (y2 < bbot)
					{
						int cnt3 = Math.Min((bbot - rectangle.Top) * rectangle.Width - done, rectangleArea - done);
						int[] intPixels = (int[])pixels;
						for (int j2 = 0; j2 < cnt3; j2++)
						{
							intPixels[done++] = tableBgColor2;
						}
						bbou = true;
					}
					else if (done < rectangleArea)
					{
						if (stripDecoder == null || (long)stripDecoder.__ne20764edba9e0f74acdc2ca2() == bbov || bbou)
						{
							int idx2 = bbon.ckyx(y2);
							bbom.ProcessHeader(bbon);
							int cnt4 = Math.Min(bbom.Height - idx2, bbop);
							bbov = (uint)(cnt4 * bbor);
							stripDecoder = bbom.CreateDecoder(GetDecoderOptions(), colorMap, region, false);
							stripDecoder.SetFlags(idx2);
							bbou = false;
						}
						byte[] data2 = GetScratchBuffer();
						int pixelsInSegment2 = GetAvailableBytes(stripDecoder.__ne20764edba9e0f74acdc2ca2());
						ResultInfo result = bbom.DecodeBlock(data2, pixelsInSegment2);
						int numPixelsToDecode2 = result.Code;
						if (isTiled)
						{
							if (result.IsValid)
							{
								done += DecodeBlock(data2, 0, numPixelsToDecode2, stripDecoder, pixels, done);
							}
						}
						else if (numPixelsToDecode2 > 0)
						{
							stripDecoder.ReadRecord(data2, numPixelsToDecode2, pixels, rectangleArea, ref done);
						}
						HandleStripError(!result.IsValid, y2, result.awmo);
					}
				}
			}
		}
		// Pixels are handed over together with the color converter, which may be null.
		TiffDecoderBase<TiffRasterLoader2>.ProcessPixels(pixels, rectangle, bbom, pixelLoader, flag, colorConverter, MemoryMgr);
	}

	public override ulong GetRowStride()
	{
		int arraySize;
		// The result is the byte size of one pixel element: 8 for long pixels and 4 for int.
		if (ShouldUseBuffer())
		{
			arraySize = 8;
		}
		else
		{
			arraySize = 4;
		}
		return (ulong)arraySize;
	}

	protected override void ReleaseManagedResources()
	{
		// The null check is needed because the converter exists only under the constructor's
		// condition.
		colorConverter?.Dispose();
		base.ReleaseManagedResources();
	}
}
