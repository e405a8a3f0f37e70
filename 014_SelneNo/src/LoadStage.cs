/// <summary>
/// Static routines that each unpack one layout of raw sample data for the DNG decoder. Every
/// routine takes the loader context, raw data and decoder options by ref. They read through
/// context.GetSection().bnan() and ReaderHelper, then either write samples into rawData's arrays or
/// pass rows and pixels to DngRawProcessor. UnpackPackedBits and ValidateSampleRange are steered by
/// bits and shifts taken from context.GetBlock().bner(). UnpackInterleavedQuads hands over to
/// ValidateSampleRange when rawData.dlhk().cmsm() is already set.
/// </summary>
internal sealed class LoadStage
{
	public LoadStage()
	{
	}

	internal static void UnpackPackedBits(ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
	{
		int bitCount = 0;
		int rowBytes, row, col;
		long bitBuffer = 0L;
		// Bytes per row come from arfi() samples of bneh() bits; e.g. 4000 × 12 = 48000 bits gives
		// 6000 bytes.
		rowBytes = (int)(rawData.dlhw().arfi() * context.GetBlock().bneh() / 8u);
		// Shift binds tighter than &, so this adds rowBytes & (bner() >> 7); when that shifted
		// value is 1, an odd byte count is rounded up to even.
		rowBytes += rowBytes & (int)context.GetBlock().bner() >> 7;
		int shift, chunkBits, halfHeight, destRow;
		// The padding is taken before the 16/15 adjustment below, which only feeds the offset
		// computed for the second field.
		int rowPadding = rowBytes * 8 - rawData.dlhw().arfi() * (int)context.GetBlock().bneh();
		if ((context.GetBlock().bner() & 1u) > 0u)
		{
			rowBytes = rowBytes * 16 / 15;
		}
		// Bits 3 and 4 of bner() set the bits fetched per refill: 8, 16, 24 or 32.
		chunkBits = 8 + ((int)context.GetBlock().bner() & 24);
		halfHeight = rawData.dlhw().arfg() + 1 >> 1;
		for (row = 0; row < rawData.dlhw().arfg(); row++)
		{
			destRow = row;
			if ((context.GetBlock().bner() & 2u) > 0u)
			{
				// With bit 1 set, the even destination rows are filled first and then the odd
				// ones; for height 5, halfHeight is 3 and rows 0–4 go to 0, 2, 4, 1, 3.
				if ((destRow = row % halfHeight * 2 + row / halfHeight) == 1 && (context.GetBlock().bner() & 4u) > 0u)
				{
					// At the start of the second field the bit buffer is emptied before reading
					// resumes at a new offset.
					bitCount = 0;
					if (context.GetBlock().bnej() > 0u)
					{
						// The offset is bndt() plus halfHeight × rowBytes rounded up to a multiple
						// of 2048, e.g. 3000 becomes 4096.
						context.GetSection().bnan().pwf(context.GetBlock().bndt() - (-halfHeight * rowBytes & -2048), 0L);
					}
					else
					{
						context.GetSection().bnan().pwf(0L, 2L);
						// Here the offset is pwg() >> 3 << 2, e.g. 1000 gives 500.
						context.GetSection().bnan().pwf(context.GetSection().bnan().pwg() >> 3 << 2, 0L);
					}
				}
			}
			for (col = 0; col < rawData.dlhw().arfi(); col++)
			{
				bitCount -= (int)context.GetBlock().bneh();
				while (bitCount < 0)
				{
					// Each refill shifts the buffer left and ORs bytes in at rising shifts, so
					// bytes within one chunk are taken low byte first.
					bitBuffer <<= chunkBits;
					for (shift = 0; shift < chunkBits; shift += 8)
					{
						bitBuffer |= (uint)(context.GetSection().bnan().pwi() << shift);
					}
					bitCount += chunkBits;
				}
				// Takes the bneh() bits just above the bitCount unused bits; e.g. 12-bit samples
				// from 8-bit chunks read two bytes, leave bitCount 4 and return the top 12 of
				// those 16 bits.
				int value = (int)((ulong)bitBuffer << (int)((long)(ulong)(64u - context.GetBlock().bneh()) - bitCount) >> 64 - (int)context.GetBlock().bneh());
				// Bit 6 of bner() swaps each even and odd column, e.g. column 0 is stored at 1.
				rawData.dlhk().cmsm()[destRow * rawData.dlhw().arfi() + (col ^ (long)(ulong)(context.GetBlock().bner() >> 6 & 1u))] = (ushort)value;
				// Through short-circuiting, pwi() reads an extra byte only with bit 0 set and
				// after every tenth sample; a positive byte inside the arfk()/arfo() and
				// arfm()/arfq() limits aborts the load.
				if ((context.GetBlock().bner() & 1u) > 0u && col % 10 == 9 && context.GetSection().bnan().pwi() > 0 && destRow < rawData.dlhw().arfk() + rawData.dlhw().arfo() && col < rawData.dlhw().arfm() + rawData.dlhw().arfq())
				{
					throw new SelneNo.FileFormats.Dng.DngException(StringTable.GetString(1522924266));
				}
			}
			// Discards the row's padding bits so the next row starts on its byte boundary.
			bitCount -= rowPadding;
		}
	}

	internal static void UnpackRowsWithInterrupt(ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
	{
		int rowLength, row, i;
		ushort[] rowValues;
		SelneNo.Multithreading.IInterruptMonitor monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
		// One row holds arfi() × bnef() values.
		rowLength = rawData.dlhw().arfi() * (int)context.GetBlock().bnef();
		rowValues = new ushort[rowLength];
		for (row = 0; row < rawData.dlhw().arfg(); row++)
		{
			// The thread-local monitor is polled once per row, so an interrupt takes effect
			// between rows.
			if (monitor != null && monitor.IsInterrupted)
			{
				throw new SelneNo.CoreExceptions.OperationInterruptedException(StringTable.GetString(1523010674));
			}
			if (context.GetBlock().bneh() == 16u)
			{
				// 16-bit rows are read in one block into a new array; other widths refill the
				// shared rowValues value by value after a dgrh call with -1, so StoreRow can
				// receive the same array on several rows.
				ushort[] buffer = new ushort[rowLength];
				ReaderHelper.dgrc(ref buffer, 0, rowLength, ref context);
				rowValues = buffer;
			}
			else
			{
				ReaderHelper.dgrh(-1, ref context, ref rawData, ref options);
				for (i = 0; i < rowLength; i++)
				{
					rowValues[i] = (ushort)ReaderHelper.dgrh((int)context.GetBlock().bneh(), ref context, ref rawData, ref options);
				}
			}
			DngRawProcessor.StoreRow(row, rowValues, context, rawData, options);
		}
	}

	internal static void UnpackInterleavedQuads(ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
	{
		uint quad;
		if (rawData.dlhk().cmsm() != null)
		{
			// This always evaluates to 2, so the offset is read at bndt() + 8.
			quad = (uint)(System.Math.Max(1, System.Math.Min(3, 4)) - 1);
			context.GetSection().bnan().pwf(context.GetBlock().bndt() + quad * 4u, 0L);
			context.GetSection().bnan().pwf(ReaderHelper.dgqs(ref context), 0L);
			ValidateSampleRange(ref context, ref rawData, ref options);
			return;
		}
		uint col, row;
		ushort[] rowValues = new ushort[(int)rawData.dlhw().arfi()];
		quad = 0u;
		for (; quad < 4u; quad++)
		{
			context.GetSection().bnan().pwf(context.GetBlock().bndt() + quad * 4u, 0L);
			context.GetSection().bnan().pwf(ReaderHelper.dgqs(ref context), 0L);
			for (row = 0u; row < rawData.dlhw().arfg(); row++)
			{
				ReaderHelper.dgrc(ref rowValues, 0, rawData.dlhw().arfi(), ref context);
				uint destRow;
				// Unsigned arithmetic turns rows before arfo() plus the quad's row bit into huge
				// values, so one comparison rejects both ends; columns work the same way.
				if ((destRow = row - rawData.dlhw().arfo() - (quad >> 1 & 1u)) < rawData.dlhw().arfk())
				{
					for (col = 0u; col < rawData.dlhw().arfi(); col++)
					{
						uint destCol;
						if ((destCol = col - rawData.dlhw().arfq() - (quad & 1u)) < rawData.dlhw().arfm())
						{
							// The plane index is ((row & 1) × 3) ^ (~col & 1): even row and even
							// column give 1, even and odd 0, odd and even 2, odd and odd 3.
							rawData.dlhq()[(int)destRow * rawData.dlhw().arfm() + (int)destCol, ((int)row & 1) * 3 ^ ~(int)col & 1] = rowValues[(int)col];
						}
					}
				}
			}
		}
	}

	internal static void ValidateSampleRange(ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
	{
		int bits = 0;
		int one, next;
		do
		{
			one = 1;
			next = bits + 1;
			// The loop stops at the smallest bits, at least 1, for which 1 << bits reaches aacp();
			// e.g. 4095 and 4096 both give 12.
			bits = next;
		}
		while (one << next < (long)(ulong)rawData.dlhu().aacp());
		ushort[] samples = rawData.dlhk().cmsm();
		ReaderHelper.dgrc(ref samples, 0, rawData.dlhw().arfi() * rawData.dlhw().arfg(), ref context);
		rawData.dlhk().cmsn(samples);
		for (int row = 0; row < rawData.dlhw().arfg(); row++)
		{
			for (int col = 0; col < rawData.dlhw().arfi(); col++)
			{
				ref ushort sample = ref rawData.dlhk().cmsm()[row * rawData.dlhw().arfi() + col];
				// Every sample is shifted right by bner() and written back through the ref; only
				// samples inside the arfo()/arfk() and arfq()/arfm() window are checked for bits
				// at or above that width.
				if ((sample = (ushort)(sample >> (int)context.GetBlock().bner())) >> bits > 0 && (uint)(row - rawData.dlhw().arfo()) < rawData.dlhw().arfk() && (uint)(col - rawData.dlhw().arfq()) < rawData.dlhw().arfm())
				{
					throw new SelneNo.FileFormats.Dng.DngException(StringTable.GetString(1522924180));
				}
			}
		}
	}

	internal static void UnpackStrips(ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
	{
		uint col;
		HuffmanDecodingState decoder;
		int rowSamples;
		uint i, rowOffset;
		uint tileRow = 0u;
		uint tileCol = 0u;
		decoder = new HuffmanDecodingState();
		int width;
		uint jrow, tileWidth;
		int sampleIndex = 0;
		width = rawData.dlhw().arfi();
		tileWidth = context.GetBlock().bnen();
		int samplesPerPixel = (int)context.GetBlock().bnef();
		uint tileHeight = context.GetBlock().bnep();
		while (tileRow < rawData.dlhw().arfg())
		{
			long savedPosition = context.GetSection().bnan().pwg();
			// When bnep() is below int.MaxValue, each tile first moves to the offset returned by
			// dgqs().
			if (context.GetBlock().bnep() < 2147483647u)
			{
				context.GetSection().bnan().pwf(ReaderHelper.dgqs(ref context), 0L);
			}
			// A non-positive result from cpid ends the loop, and any remaining tiles stay
			// unfilled.
			if (jxz.cpid(ref context, ref rawData, ref options, ref decoder, 0) <= 0)
			{
				break;
			}
			// e.g. 640 times a restart interval of 2, divided by min(RawCount, bnef()) of 1, gives
			// 1280 samples per decoded row.
			rowSamples = decoder.GetBitsPerSample();
			if (rawData.ImageDataParameters.Filters > 0u)
			{
				rowSamples *= decoder.GetRestartInterval();
			}
			rowSamples /= (int)System.Math.Min((long)(int)rawData.ImageDataParameters.RawCount, (long)context.GetBlock().bnef());
			if (decoder.GetComponentIndex() == 195)
			{
				// The two branches below differ only in how many samples each decoded row
				// supplies; col and rowOffset carry over between decoded rows and wrap at
				// tileWidth or the image width.
				bool wholeRows = samplesPerPixel == 1 && decoder.GetRestartInterval() > 1 && decoder.GetRestartInterval() * rowSamples == width;
				uint zero = 0u;
				jrow = zero;
				col = zero;
				rowOffset = zero;
				for (; (long)(ulong)jrow < decoder.GetPixelHeight(); jrow++)
				{
					sampleIndex = jxz.cpic((int)jrow, ref decoder, ref context, ref rawData, ref options);
					ushort[] rowData = decoder.GetQuantTable();
					if (wholeRows)
					{
						i = 0u;
						for (; (long)(ulong)i < rowSamples * decoder.GetRestartInterval(); i++)
						{
							DngRawProcessor.StorePixel((int)(tileRow + rowOffset), (int)(tileCol + col), ref rowData, ref sampleIndex, ref context, ref rawData, ref options);
							uint next = col + 1u;
							col = next;
							if (next >= tileWidth || (long)(ulong)col >= width)
							{
								rowOffset += 1u + (col = 0u);
							}
						}
					}
					else
					{
						i = 0u;
						for (; (long)(ulong)i < rowSamples; i++)
						{
							DngRawProcessor.StorePixel((int)(tileRow + rowOffset), (int)(tileCol + col), ref rowData, ref sampleIndex, ref context, ref rawData, ref options);
							uint next = col + 1u;
							col = next;
							if (next >= tileWidth || (long)(ulong)col >= width)
							{
								rowOffset += 1u + (col = 0u);
							}
						}
					}
				}
			}
			// Reading resumes at savedPosition + 4, however much the tile decode consumed.
			context.GetSection().bnan().pwf(savedPosition + 4L, 0L);
			// Tiles advance left to right; once tileCol reaches the width, tileRow steps by
			// tileHeight and tileCol returns to 0.
			if ((long)(ulong)(tileCol = tileCol + tileWidth) >= width)
			{
				tileRow += tileHeight + (tileCol = 0u);
			}
		}
	}

	internal static void UnpackAndUnmaskPairs(ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
	{
		context.GetSection().bnan().pwf(rawData.dlhu().aadd().zbw(), 1L);
		int i;
		ushort mask;
		ushort[] rowPairs, colPairs;
		int first, second;
		ushort firstKey = (ushort)ReaderHelper.dgqr(ref context);
		ushort secondKey = (ushort)ReaderHelper.dgqr(ref context);
		// Mask 21845 applies when zbu() is 1, otherwise 4948.
		mask = rawData.dlhu().aadd().zbu() == 1 ? (ushort)21845 : (ushort)4948;
		// zce() and zci() serve both as presence flags and as pwf arguments; each table is read as
		// flat pairs and split into two columns.
		if (rawData.dlhu().aadd().zce() > 0 || rawData.dlhu().aadd().zci() > 0)
		{
			rawData.dlhk().cmst(new ushort[rawData.dlhw().arfg() * 2, 2]);
			rawData.dlhk().cmsv(new ushort[rawData.dlhw().arfi() * 2, 2]);
			if (rawData.dlhu().aadd().zce() > 0)
			{
				context.GetSection().bnan().pwf(rawData.dlhu().aadd().zce(), 1L);
				rowPairs = new ushort[rawData.dlhw().arfg() * 2];
				ReaderHelper.dgrc(ref rowPairs, 0, rawData.dlhw().arfg() * 2, ref context);
				i = 0;
				for (; i < rowPairs.Length; i += 2)
				{
					rawData.dlhk().cmss()[i / 2, 0] = rowPairs[i];
					rawData.dlhk().cmss()[i / 2, 1] = rowPairs[i + 1];
				}
			}
			if (rawData.dlhu().aadd().zci() > 0)
			{
				context.GetSection().bnan().pwf(rawData.dlhu().aadd().zci(), 1L);
				colPairs = new ushort[rawData.dlhw().arfi() * 2];
				ReaderHelper.dgrc(ref colPairs, 0, rawData.dlhw().arfi() * 2, ref context);
				i = 0;
				for (; i < colPairs.Length; i += 2)
				{
					rawData.dlhk().cmsu()[i / 2, 0] = colPairs[i];
					rawData.dlhk().cmsu()[i / 2, 1] = colPairs[i + 1];
				}
			}
		}
		context.GetSection().bnan().pwf(context.GetBlock().bndt(), 1L);
		ushort[] samples = new ushort[rawData.dlhw().arfi() * rawData.dlhw().arfg()];
		ReaderHelper.dgrc(ref samples, 0, rawData.dlhw().arfi() * rawData.dlhw().arfg(), ref context);
		rawData.dlhk().cmsn(samples);
		// Each sample pair is XORed with the two keys; bits under the mask stay in place and the
		// rest are exchanged, so with mask bit 0 set, first keeps its bit 0 and takes its other
		// bits from second.
		if (rawData.dlhu().aadd().zbu() > 0)
		{
			i = 0;
			for (; i < rawData.dlhw().arfi() * rawData.dlhw().arfg(); i += 2)
			{
				first = rawData.dlhk().cmsm()[i] ^ firstKey;
				second = rawData.dlhk().cmsm()[i + 1] ^ secondKey;
				rawData.dlhk().cmsm()[i] = (ushort)(first & mask | second & ~mask);
				rawData.dlhk().cmsm()[i + 1] = (ushort)(second & mask | first & ~mask);
			}
		}
	}

	internal static void LoadLinearizationTable(ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
	{
		if (rawData.dlhu().aadd().zbu() == 6)
		{
			throw new SelneNo.FileFormats.Dng.DngException(StringTable.GetString(1522922840));
		}
		int i;
		// Holds arfg() per-row values first, then row pairs from width + arfg() and column pairs
		// after them, ending at 3 × (arfi() + arfg()).
		ushort[] table = new ushort[rawData.dlhw().arfi() * 3 + rawData.dlhw().arfg() * 4];
		int row, rowOffset, colOffset;
		ushort[] rowValues, colValues;
		int width = rawData.dlhw().arfi();
		context.GetSection().bnan().pwf(context.GetBlock().bndr(), 0L);
		for (row = 0; row < rawData.dlhw().arfg(); row++)
		{
			table[row] = (ushort)ReaderHelper.dgqs(ref context);
		}
		rowOffset = width + rawData.dlhw().arfg();
		context.GetSection().bnan().pwf(rawData.dlhu().aadd().zce(), 0L);
		if (rawData.dlhu().aadd().zce() > 0)
		{
			rowValues = new ushort[rawData.dlhw().arfg() * 2];
			ReaderHelper.dgrc(ref rowValues, 0, rawData.dlhw().arfg() * 2, ref context);
			i = 0;
			for (; i < rowValues.Length; i++)
			{
				table[rowOffset + i] = rowValues[i];
			}
		}
		colOffset = rowOffset + rawData.dlhw().arfg() * 2;
		if (rawData.dlhu().aadd().zci() > 0)
		{
			colValues = new ushort[rawData.dlhw().arfi() * 2];
			ReaderHelper.dgrc(ref colValues, 0, rawData.dlhw().arfi() * 2, ref context);
			i = 0;
			for (; i < colValues.Length; i++)
			{
				table[colOffset + i] = colValues[i];
			}
		}
		if (rawData.dlhu().aadd().zce() > 0 || rawData.dlhu().aadd().zci() > 0)
		{
			rawData.dlhk().cmst(new ushort[rawData.dlhw().arfg() * 2, 2]);
			i = 0;
			for (; i < rawData.dlhw().arfg() * 2; i += 2)
			{
				rawData.dlhk().cmss()[i, 0] = table[rowOffset + i];
				rawData.dlhk().cmss()[i, 1] = table[rowOffset + i + 1];
			}
			rawData.dlhk().cmsv(new ushort[rawData.dlhw().arfi() * 2, 2]);
			i = 0;
			for (; i < rawData.dlhw().arfi() * 2; i += 2)
			{
				rawData.dlhk().cmsu()[i, 0] = table[colOffset + i];
				rawData.dlhk().cmsu()[i, 1] = table[colOffset + i + 1];
			}
		}
		i = 0;
		// A 256-entry squared curve i × i / 3.969, rounded: 100 gives 2520 and 255 gives 16383.
		for (; i < 256; i++)
		{
			rawData.dlhu().aach()[i] = (ushort)(i * i / 3.969 + 0.5);
		}
		// Set whether or not the pair tables exist; aacq receives 65532 minus zca().
		rawData.dlhu().aacq((uint)(65532 - rawData.dlhu().aadd().zca()));
	}

	internal static void ReadUnsupportedLayout(ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
	{
		// Every call throws; this layout is not decoded.
		throw new SelneNo.FileFormats.Dng.DngException(StringTable.GetString(1522922801));
	}
}
