using Newtonsoft.Json;

/// <summary>
/// Decodes coefficient bit-planes band by band.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class BitplaneDecoder
{
	private static readonly int[] defaultQuantStepSize;

	private static readonly Extent[] bandExtents;

	/// <summary>
	/// One flag byte per bucket of the current stripe, the OR of its coefficients' flags (8 also
	/// when the bucket has no row yet); DecodeBucketSignificance adds 4 when the bucket turns
	/// significant.
	/// </summary>
	[JsonProperty] private sbyte[] bucketState;

	/// <summary>
	/// Sixteen flags per bucket, up to sixteen buckets: 1 inactive this plane, 2 already
	/// significant, 8 candidate, 4 became significant in this pass.
	/// </summary>
	[JsonProperty] private sbyte[] coeffState;

	/// <summary>
	/// Indexed [band][bstar]; bstar is at most 3 neighbours plus flag 4, so eight contexts per band
	/// suffice.
	/// </summary>
	[JsonProperty] private ComparableBox<sbyte>[][] bucketContext;

	[JsonProperty] private ComparableBox<sbyte> mantContext;

	[JsonProperty] private ComparableBox<sbyte> rootContext;

	/// <summary>
	/// Indexed by cx from DecodeStripeSignificance, which never exceeds 7 | 8 = 15.
	/// </summary>
	[JsonProperty] private ComparableBox<sbyte>[] startContext;

	/// <summary>
	/// One step per band; band 0 uses the sixteen per-coefficient steps in quantLo instead.
	/// </summary>
	[JsonProperty] private int[] quantHi;

	[JsonProperty] private int[] quantLo;

	[JsonProperty] private int curband;

	[JsonProperty] private int curbit;

	[JsonProperty] private BandMap map;

	[JsonConstructor]
	public BitplaneDecoder()
	{
		this.startContext = new ComparableBox<sbyte>[32];

		for (var i = 0; i < this.startContext.Length; i++)
		{
			this.startContext[i] = new ComparableBox<sbyte>();
		}

		this.bucketContext = new ComparableBox<sbyte>[10][];

		for (var i = 0; i < this.bucketContext.Length; i++)
		{
			this.bucketContext[i] = new ComparableBox<sbyte>[8];
		}

		for (int i = 0; i < this.bucketContext.Length; ++i)
		{
			for (int j = 0; j < this.bucketContext[i].Length; ++j)
			{
				this.bucketContext[i][j] = new ComparableBox<sbyte>();
			}
		}

		this.quantHi = new int[10];
		this.quantLo = new int[16];
		this.coeffState = new sbyte[256];
		this.bucketState = new sbyte[16];

		// Indicate that we haven't started yet
		this.curband = 0;
		// Bit-plane counter; -1 means every step has been halved to zero and decoding is over.
		this.curbit = 1;

		// Context for mantissa bits
		this.mantContext = new ComparableBox<sbyte>();

		// Context for stripe significance
		this.rootContext = new ComparableBox<sbyte>();
	}

	public int DecodeNextBand(ArithmeticDecoder4 decoder)
	{
		if (this.curbit < 0)
		{
			// No more data left
			return 0;
		}

		int bucket;
		int start;
		int size;
		// StartBand returns 0 only when the band has coefficients active in this plane.
		if (this.StartBand(this.curbit, this.curband) == 0)
		{
			// Go through buckets
			for (bucket = 0; bucket < this.map.GetBandCount(); ++bucket)
			{
				// Extents come from the current band, not the bucket, so every table is decoded
				// over the same rows.
				start = bandExtents[this.curband].GetStart();
				size = bandExtents[this.curband].GetSize();
				this.DecodeStripe(decoder, this.curbit, this.curband, this.map.GetTables()[bucket], start, size);
			}
		}

		// Goto next subband state
		if (++this.curband >= bandExtents.Length)
		{
			this.curband = 0;
			this.curbit++;
			// All bands of this plane are done; halving every step moves to the next plane.
			if (this.HalveQuantSteps() == 0)
			{
				this.curbit = -1;
				return 0;
			} // if run out of bit-planes
		}

		return 1;
	}

	public BitplaneDecoder SetBandMap(BandMap map)
	{
		this.map = map;
		int idx;
		int band;
		int cdx = 0;
		int[] steps = defaultQuantStepSize;

		idx = 0;

		// Fill quantization step out to sixteen values
		for (var i = 0; i < 4; i++)
		{
			this.quantLo[cdx++] = steps[idx++];
		}

		for (var i = 0; i < 4; i++)
		{
			this.quantLo[cdx++] = steps[idx];
		}

		idx++;

		for (var i = 0; i < 4; i++)
		{
			this.quantLo[cdx++] = steps[idx];
		}

		idx++;

		for (var i = 0; i < 4; i++)
		{
			this.quantLo[cdx++] = steps[idx];
		}

		idx++;

		this.quantHi[0] = 0;
		for (band = 1; band < 10; ++band)
		{
			this.quantHi[band] = steps[idx++];
		}

		// 1 << 15 is what StartBand treats as a step of one; halving all steps together keeps
		// their ratios.
		while (this.quantLo[0] >= (1 << 15))
		{
			this.HalveQuantSteps();
		}

		return this;
	}

	private void CountNeighbours(short[] values, int index, ref int bstar)
	{
		if (values is not { })
		{
			return;
		}

		// Callers pass a multiple of four no greater than 12, so index + 3 stays within the
		// sixteen values.
		index &= 0x0F;

		if (values[index] != 0)
		{
			bstar++;
		}

		if (values[index + 1] != 0)
		{
			bstar++;
		}

		if (values[index + 2] != 0)
		{
			bstar++;
		}

		// The fourth neighbour counts only below three, capping bstar at 3 so bstar | 4 fits the
		// eight contexts.
		if (bstar < 3 && values[index + 3] != 0)
		{
			bstar++;
		}
	}

	private void DecodeBucketSignificance(
		ArithmeticDecoder4 decoder,
		int state,
		int band,
		PagedShortTable table,
		int y0,
		int height)
	{
		if ((state & 4) == 0)
		{
			return;
		}

		for (var i = 0; i < height; i++)
		{
			// Only buckets still holding insignificant coefficients can turn significant.
			if ((this.bucketState[i] & 8) == 0)
			{
				continue;
			}

			int bstar = 0;
			if (band > 0)
			{
				// Four entries per row, sixteen per page: row 5 gives 20, page 1, offset 4.
				int eIdx = ((y0 + i) << 2) + 0;
				short[] values = table.GetValues(eIdx >> 4);
				eIdx &= 0x0F;
				this.CountNeighbours(values, eIdx, ref bstar);
			}

			if ((state & 2) != 0)
			{
				// Separate contexts when the stripe already has significant coefficients.
				bstar |= 4;
			}

			if (decoder.DecodeBit(this.bucketContext[band][bstar]) != 0)
			{
				this.bucketState[i] |= 4;
			}
		} // For each non-null bucket
	}

	private void DecodeSignificance(
		ArithmeticDecoder4 decoder,
		int band,
		PagedShortTable table,
		int y0,
		int height,
		int state)
	{
		int i;
		int eIdx;
		sbyte[] pState;
		// For band 0, cVal is overwritten per coefficient with its own step.
		int cVal = quantHi[band];
		int k = 0;

		if ((state & 4) == 0)
		{
			return; // nothing to decode
		}

		for (i = 0; i < height; ++i)
		{
			if ((this.bucketState[i] & 4) == 0)
			{
				// Not significant
				k += 16;
				continue;
			}

			pState = this.coeffState;
			short[] sigLoc = table.GetValues(y0 + i);
			if (sigLoc is not { })
			{
				// A bucket seen for the first time gets a row; its coefficients not blocked by
				// flag 1 become candidates.
				sigLoc = table.GetOrCreateValues(y0 + i);
				// Mark them as "not available"
				for (eIdx = 0; eIdx < 16; ++eIdx)
				{
					if ((pState[k + eIdx] & 1) is 0)
					{
						pState[k + eIdx] = 8;
					}
				}
			}

			// Decode significance of each sample
			this.DecodeStripeSignificance(decoder, band, table, k, ref cVal, i, pState, sigLoc);

			k += 16;
		} // For each bucket in stripe
	}

	private void DecodeStripeSignificance(
		ArithmeticDecoder4 decoder,
		int band,
		PagedShortTable table,
		int realY0,
		ref int cVal,
		int i,
		sbyte[] pState,
		short[] sigLoc)
	{
		int j;
		int cx;
		int nNZ = 0;
		const int NZ_REDUCER = 7; // Reduce cx to only 7 types
		int j1;
		for (j1 = 0; j1 < 16; ++j1)
		{
			if ((pState[realY0 + j1] & 8) is not 0)
			{
				nNZ++;
			}
		}

		for (j = 0; j < 16; ++j)
		{
			if ((pState[realY0 + j] & 8) == 0)
			{
				continue;
			}

			if (band is 0)
			{
				cVal = quantLo[j];
			}

			// cx is the clamped candidate count, plus 8 when the bucket already holds significant
			// coefficients.
			if (nNZ >= NZ_REDUCER)
			{
				cx = NZ_REDUCER;
			}
			else
			{
				cx = nNZ;
			}

			if ((this.bucketState[i] & 2) != 0)
			{
				cx |= 8;
			}

			this.DecodeSample(decoder, realY0, cVal, cx, pState, j, sigLoc, ref nNZ);
		} // for (j=0; j<16; j++)
	}

	private void DecodeSample(
		ArithmeticDecoder4 decoder,
		int realY0,
		int cVal,
		int cx,
		sbyte[] pState,
		int j,
		short[] sigLoc,
		ref int nNZ)
	{
		ComparableBox<sbyte> sigCoeffCx = this.startContext[cx];
		if (decoder.DecodeBit(sigCoeffCx) != 0)
		{
			// Sample is significant
			pState[realY0 + j] |= 4;
			// Reconstruct at about 1.375 steps: cVal 64 gives 64 + 32 - 8 = 88.
			int temp = cVal >> 1;
			int val1 = cVal + temp - (temp >> 2);

			if (decoder.DecodeBypassBit() != 0)
			{
				// Negative sample
				sigLoc[j] = (short)-val1;
			}
			else
			{
				// Positive sample
				sigLoc[j] = (short)val1;
			} // if sign is positive
		} // if significant

		// nNZ restarts at zero after a hit and otherwise counts down, changing the context of
		// later samples.
		if ((pState[realY0 + j] & 4) != 0)
		{
			// Sample is now significant
			nNZ = 0;
		}
		else
		{
			// Sample is not significant
			if (nNZ > 0)
			{
				nNZ--;
			}
		} // if significant
	}

	private void DecodeStripe(
		ArithmeticDecoder4 decoder,
		int curbit,
		int pass,
		PagedShortTable table,
		int y0,
		int height)
	{
		int j;
		int state;
		int bData;
		sbyte[] pState;
		int cVal = quantHi[pass];

		state = 0; // OR of bucket states
		pState = this.coeffState; // Pointer to next bucket state
		int k = 0;
		int l;
		for (l = 0; l < height; ++l)
		{
			var bitBuf = 0;

			short[] values = table.GetValues(y0 + l);
			// A bucket with no row keeps its old coefficient flags; only the bucket is marked
			// insignificant.
			if (values is not { })
			{
				// All samples in this bucket are insignificant
				bitBuf = 8;
			}
			else
			{
				for (j = 0; j < 16; ++j)
				{
					// Flag 1 blocks the coefficient; otherwise a nonzero value means already
					// significant (2) and zero means candidate (8).
					bData = pState[k + j] & 1;
					if (bData is 0)
					{
						if (values[j] is not 0)
						{
							bData |= 2;
						}
						else
						{
							bData |= 8;
						}
					}

					pState[k + j] = (sbyte)bData;
					bitBuf |= bData;
				} // for j
			}

			this.bucketState[l] = (sbyte)bitBuf;
			state |= bitBuf;
			k += 16;
		} // For each bucket in stripe

		// Short stripes and stripes with significant coefficients skip the root bit; it is read
		// only when no bucket is significant yet some hold candidates.
		if (height < 16 ||
		    (state & 2) != 0 || ((state & 8) != 0 &&
		                         decoder.DecodeBit(this.rootContext) != 0))
		{
			state |= 4;
		} // if vertically insignificant

		// Decode bucket significance information
		this.DecodeBucketSignificance(decoder, state, pass, table, y0, height);

		this.DecodeSignificance(decoder, pass, table, y0, height, state);

		// Refinement runs after significance but reads flag 2 set before it, so coefficients found
		// in this pass are refined from the next plane on.
		this.DecodeRefinement(decoder, pass, table, y0, height, state, cVal);
	}

	private void DecodeRefinement(
		ArithmeticDecoder4 decoder,
		int band,
		PagedShortTable table,
		int y0,
		int height,
		int state,
		int cVal)
	{
		if ((state & 2) == 0)
		{
			return; // nothing to decide
		}

		int i;
		int j;
		short[] sigLoc;
		int dRplus32;

		sbyte[] pState = this.coeffState;
		int k = 0;
		for (i = 0; i < height; ++i)
		{
			if ((this.bucketState[i] & 2) == 0)
			{
				k += 16;
				continue;
			}

			sigLoc = table.GetValues(y0 + i);
			for (j = 0; j < 16; ++j)
			{
				if ((pState[k + j] & 2) == 0)
				{
					continue;
				}

				dRplus32 = sigLoc[j];
				dRplus32 = this.RefineMagnitude(decoder, band, ref cVal, dRplus32, j);
				// Write decoded sample
				if (sigLoc[j] > 0)
				{
					sigLoc[j] = (short)dRplus32;
				}
				else
				{
					sigLoc[j] = (short)(-dRplus32);
				}
			} // for j

			k += 16;
		} // For each bucket in stripe
	}

	private int RefineMagnitude(ArithmeticDecoder4 decoder, int band, ref int cVal, int dRplus32, int j)
	{
		// Works on the magnitude; the caller restores the sign from the stored value.
		if (dRplus32 < 0)
		{
			dRplus32 = -dRplus32;
		}

		if (band is 0)
		{
			cVal = quantLo[j];
		}

		// Up to three steps uses the adaptive context: cVal 64 and 88 give 88 + 16 = 104, then 136
		// on a 1 or 72 on a 0.
		if (dRplus32 <= 3 * cVal)
		{
			dRplus32 += cVal >> 2;

			if (decoder.DecodeBit(this.mantContext) != 0)
			{
				dRplus32 += cVal >> 1;
			}
			else
			{
				dRplus32 = dRplus32 - cVal + (cVal >> 1);
			}
		}
		else if (decoder.DecodeBypassBit() != 0)
		{
			dRplus32 += cVal >> 1;
		}
		else
		{
			dRplus32 = dRplus32 - cVal + (cVal >> 1);
		}

		return dRplus32;
	}

	private int StartBand(int i, int band)
	{
		int j;
		int idx;
		int eachQsize;

		// First check to see if we are starting a new bit-plane
		if (band is 0)
		{
			// Yes, start of bit-plane. Check first to see if any coefficients
			// are significant.
			int direct = 1;
			for (idx = 0; idx < 16; ++idx)
			{
				eachQsize = this.quantLo[idx];
				this.coeffState[idx] = 1;
				// Active only when its step is positive and below 1 << 15; otherwise flag 1 keeps
				// it out of this plane.
				if (eachQsize > 0 && eachQsize < 1 << 15)
				{
					// Quant step size is non-zero and less than 1,
					// so not significant yet.
					this.coeffState[idx] = 0;
					direct = 0;
				}
			}

			// 1 skips band 0 when none of its coefficients are active.
			return direct;
		}

		int qsize = this.quantHi[band];
		if (qsize <= 0 || qsize >= 1 << 15)
		{
			// This subband is not significant yet
			return 1;
		}

		// Clears sixteen flags per bucket, so a band's size must not exceed the sixteen buckets
		// coeffState holds.
		for (j = 0; j < bandExtents[band].GetSize() << 4; ++j)
		{
			this.coeffState[j] = 0;
		}

		return 0;
	}

	private int HalveQuantSteps()
	{
		int i;
		int shifted;

		// Divide by two all the quantization steps. If any are left positive
		// return 1, otherwise return 0.
		int val;
		int last = 0;

		for (i = 0; i < 16; ++i)
		{
			shifted = this.quantLo[i] >> 1;
			this.quantLo[i] = shifted;
			if (shifted != 0)
			{
				last = 1;
			}
		}

		for (i = 0; i < 10; ++i)
		{
			val = this.quantHi[i] >> 1;
			this.quantHi[i] = val;
			if (val != 0)
			{
				last = 1;
			}
		}

		// 0 once every step has shifted to zero, which ends decoding.
		return last;
	}
}
