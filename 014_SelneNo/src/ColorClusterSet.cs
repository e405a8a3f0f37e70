/// <summary>
/// Holds an array of EntropyHistogram clusters whose first GetCount() entries are live, and reduces
/// them by merging. AssignPixels fills one histogram per image block from a token stream.
/// RefineClusters merges random pairs, PruneNeighbors merges within the buckets BuildIndex writes,
/// and MergeClusters merges greedily through a min-heap; each lowers the count and packs the
/// survivors at the front. RefineClusters and PruneNeighbors return the spare histogram to pass in
/// on the next call.
/// </summary>
internal sealed class ColorClusterSet
{
	private int capacity;

	private int count;

	private EntropyHistogram[] clusters;

	public ColorClusterSet(int width, int colorCount)
	{
		SetCount(width);
		capacity = width;
		SetClusters(new EntropyHistogram[width]);
		for (int i = 0; i < GetClusters().Length; i++)
		{
			GetClusters()[i] = new EntropyHistogram(colorCount);
		}
	}

	public int GetCount()
	{
		return count;
	}

	private void SetCount(int value)
	{
		count = value;
	}

	public EntropyHistogram[] GetClusters()
	{
		return clusters;
	}

	public void SetClusters(EntropyHistogram[] value)
	{
		clusters = value;
	}

	public void AssignPixels(int srcPixelWidth, int bitMultiply, BlockList2 palettePixels)
	{
		// num and num2 are the x and y where the current token starts. With bitMultiply 2, a token
		// starting at (9, 5) lands in cluster (5 >> 2) * blocksPerRow + (9 >> 2) = blocksPerRow +
		// 2. The inner loop wraps x across as many rows as the token spans.
		int num = 0;
		int num2 = 0;
		int blocksPerRow = Jpeg2000Helpers.CeilDivideByPowerOfTwo(srcPixelWidth, bitMultiply);
		LayerEnumerator enumerator = new LayerEnumerator(palettePixels);
		while (enumerator.TryAdvance())
		{
			LzToken token = enumerator.GetCurrentItem();
			int num3 = (num2 >> bitMultiply) * blocksPerRow + (num >> bitMultiply);
			GetClusters()[num3].RecordCommand(token);
			num += token.GetCount();
			while (num >= srcPixelWidth)
			{
				num -= srcPixelWidth;
				num2++;
			}
			enumerator.Advance();
		}
	}

	public EntropyHistogram RefineClusters(EntropyHistogram src, EntropyHistogram dest, int factor, int beam)
	{
		int num = 0;
		int num9 = 0;
		int num10 = GetCount();
		// Rounds per cluster are 2 below factor 25, else 2 + (factor - 25) / 8, so 75 gives 8.
		// Each round samples half the count in pairs. The search stops after num14 rounds in a row
		// without a merge, or, because of beam++, once the count falls to the caller's beam.
		int num11 = ((factor >= 25) ? (2 + ((factor - 25) >> 3)) : 2);
		int num12 = num10 * num11;
		int num13 = num10 >> 1;
		int num14 = num12 >> 1;
		beam++;
		for (int i = 0; i < num12 && num10 >= beam; i++)
		{
			double num16 = 0.0;
			int num17 = -1;
			int j = 1;
			int num18 = ((num13 < num10) ? num13 : num10);
			num += i;
			for (int k = 0; k < num18; k++)
			{
				num = (int)NextRandom(num);
				// The unsigned mask keeps the index non-negative. The offset is 1 or 2 when k & 7
				// is 0 or 1, and random otherwise. The partner (first + offset + 1) % count is
				// skipped if it wraps onto the first.
				long num20 = (0xFFFFFFFFu & num) % num10;
				int num21 = (k & 7) + 1;
				long num19 = ((num21 < 3) ? num21 : ((0xFFFFFFFFu & (num = (int)NextRandom(num))) % (num10 - 1)));
				long num22 = (num20 + num19 + 1) % num10;
				if (num20 == num22)
				{
					continue;
				}
				double num23 = GetClusters()[num20].TryMergeHistograms(GetClusters()[num22], src, num16);
				// Because num16 starts at 0, only a negative result counts. Each better pair swaps
				// src and dest, so dest keeps the histogram passed for the best pair.
				if (num23 < num16)
				{
					EntropyHistogram swap = dest;
					dest = src;
					src = swap;
					num16 = num23;
					num17 = (int)num20;
					j = (int)num22;
				}
			}
			if (num17 >= 0)
			{
				// The best merge takes the first cluster's slot, and that cluster's old histogram
				// becomes the spare. Unless the partner was already last, the last live cluster
				// moves into the partner's slot and the end slot is nulled.
				EntropyHistogram merged = dest;
				dest = GetClusters()[num17];
				GetClusters()[num17] = merged;
				num10--;
				if (j != num10)
				{
					EntropyHistogram last = GetClusters()[num10];
					GetClusters()[num10] = GetClusters()[j];
					GetClusters()[j] = last;
					GetClusters()[num10] = null;
				}
				num9 = 0;
			}
			if (++num9 >= num14)
			{
				break;
			}
		}
		SetCount(num10);
		return dest;
	}

	public void CopyFrom(ColorClusterSet src)
	{
		int num = src.GetCount();
		EntropyHistogram[] array = src.GetClusters();
		for (int i = 0; i < num; i++)
		{
			EntropyHistogram val = array[i];
			val.RefreshStatistics();
			val.CopyTo(ref GetClusters()[i]);
		}
	}

	public void BuildIndex(short[] paletteHistogram, bool includeAlpha)
	{
		// Buckets have a stride of count + 1: the first slot counts the members and their indices
		// follow. With 3 clusters, an estimate of 2 sets index 8 to 1 and puts the first member at
		// index 9. Both estimates use bounds gathered from all live clusters first.
		int num = GetCount() + 1;
		ChannelBounds bounds = new ChannelBounds();
		for (int i = 0; i < GetCount(); i++)
		{
			EntropyHistogram histogram = GetClusters()[i];
			bounds.Expand(histogram);
		}
		for (int i = 0; i < GetCount(); i++)
		{
			EntropyHistogram histogram2 = GetClusters()[i];
			int num2 = ((!includeAlpha) ? histogram2.EstimateTotalCost(bounds) : histogram2.EstimateDistanceCost(bounds)) * num;
			int num3 = ++paletteHistogram[num2];
			paletteHistogram[num2 + num3] = (short)i;
		}
	}

	public EntropyHistogram PruneNeighbors(EntropyHistogram dest, short[] histogram, int paletteSize, int defaultPaletteSize, double amount, bool useLittleEndian)
	{
		for (int i = 0; i < defaultPaletteSize; i++)
		{
			int num = i * paletteSize;
			// Reads one bucket in the layout BuildIndex writes: num2 members, of which the first
			// (num3) is the anchor the rest merge into.
			int num2 = histogram[num];
			int num3 = histogram[num + 1];
			int num4 = 0;
			for (int j = 2; j <= num2; j++)
			{
				int num5 = histogram[num + j];
				if (useLittleEndian)
				{
					GetClusters()[num3].AddHistograms(GetClusters()[num3], GetClusters()[num5]);
					GetClusters()[num5].SetBaseCost(0.0);
					continue;
				}
				double num6 = GetClusters()[num5].BaseCost();
				if (num6 > 0.0)
				{
					double num7 = 0.0 - num6 * amount;
					if (dest.TryMergeHistograms(GetClusters()[num3], GetClusters()[num5], num7) < num7)
					{
						// A merge below −cost × amount is taken when the fingerprint test passes
						// or 32 have already been refused. The merged cluster's base cost is
						// zeroed so Compact drops it, and the old anchor becomes the spare.
						if (dest.Fingerprint() != -1 || (GetClusters()[num3].Fingerprint() == -1 && GetClusters()[num5].Fingerprint() == -1) || num4 >= 32)
						{
							GetClusters()[num5].SetBaseCost(0.0);
							EntropyHistogram swap = GetClusters()[num3];
							GetClusters()[num3] = dest;
							dest = swap;
						}
						else
						{
							num4++;
						}
					}
				}
			}
			if (useLittleEndian)
			{
				GetClusters()[num3].RefreshStatistics();
			}
		}
		Compact();
		return dest;
	}

	public void MergeClusters(EntropyHistogram dest)
	{
		// array lists the surviving cluster indices in ascending order. Only pairs with a negative
		// start value enter the heap, so merging stops when none remain or one cluster is left.
		int num = GetCount();
		int[] array = new int[num];
		MinHeap heap = new MinHeap(num);
		for (int i = 0; i < num; i++)
		{
			array[i] = i;
			for (int j = i + 1; j < num; j++)
			{
				heap.GetPositions()[i * heap.GetCapacity() + j] = -1;
				heap.GetHeap()[heap.GetSize()] = new ChannelRange(GetClusters(), i, j, dest);
				if (heap.GetHeap()[heap.GetSize()].GetStartValue() < 0.0)
				{
					heap.Insert();
				}
			}
		}
		while (num > 1 && heap.GetSize() > 0)
		{
			int num2 = heap.GetHeap()[0].GetStartIndex();
			int num3 = heap.GetHeap()[0].GetEndIndex();
			GetClusters()[num2].AddHistograms(GetClusters()[num3], GetClusters()[num2]);
			GetClusters()[num2].SetBaseCost(heap.GetHeap()[0].GetEndValue());
			// Removes num3 from the sorted array by shifting the later entries left.
			for (int i = 0; i + 1 < num; i++)
			{
				if (array[i] >= num3)
				{
					array[i] = array[i + 1];
				}
			}
			num--;
			heap.InvalidateNeighbors(num2, num3);
			while (heap.GetSize() > 0 && heap.GetHeap()[0].GetStartIndex() < 0)
			{
				heap.ExtractMin();
			}
			for (int i = 0; i < num; i++)
			{
				if (array[i] != num2)
				{
					heap.GetHeap()[heap.GetSize()] = new ChannelRange(GetClusters(), num2, array[i], dest);
					if (heap.GetHeap()[heap.GetSize()].GetStartValue() < 0.0)
					{
						heap.Insert();
					}
				}
			}
		}
		for (int i = 0; i < num; i++)
		{
			if (i != array[i])
			{
				EntropyHistogram swap = GetClusters()[i];
				GetClusters()[i] = GetClusters()[array[i]];
				GetClusters()[array[i]] = swap;
			}
		}
		SetCount(num);
	}

	public void AssignNearest(ColorClusterSet src, short[] indexMap)
	{
		EntropyHistogram[] array = src.GetClusters();
		int num = src.GetCount();
		if (GetCount() > 1)
		{
			for (int i = 0; i < num; i++)
			{
				int num2 = 0;
				// Each source goes to the cluster with the smallest merge delta, with the running
				// best passed as a bound. The clusters are then cleared and rebuilt as the sum of
				// their sources.
				double num3 = GetClusters()[0].ComputeMergeDelta(array[i], double.MaxValue);
				for (int j = 1; j < GetCount(); j++)
				{
					double num4 = GetClusters()[j].ComputeMergeDelta(array[i], num3);
					if (num4 < num3)
					{
						num3 = num4;
						num2 = j;
					}
				}
				indexMap[i] = (short)num2;
			}
		}
		else
		{
			for (int i = 0; i < num; i++)
			{
				indexMap[i] = 0;
			}
		}
		for (int i = 0; i < GetCount(); i++)
		{
			GetClusters()[i].Reset();
		}
		for (int i = 0; i < num; i++)
		{
			int num5 = indexMap[i];
			GetClusters()[num5].AddHistograms(array[i], GetClusters()[num5]);
		}
	}

	private void Compact()
	{
		int i = 0;
		int num = 0;
		for (; i < GetCount(); i++)
		{
			// Keeps the non-null clusters with a nonzero base cost at the front, in their original
			// order.
			if (GetClusters()[i] != null && GetClusters()[i].BaseCost() != 0.0)
			{
				if (num < i)
				{
					GetClusters()[num] = GetClusters()[i];
					GetClusters()[i] = null;
				}
				num++;
			}
		}
		SetCount(num);
	}

	private long NextRandom(int seed)
	{
		// Multiplies by 16807 with 32-bit wraparound. A zero product becomes 1, so the sequence
		// cannot stick at 0.
		seed *= 16807;
		if (seed == 0)
		{
			seed = 1;
		}
		return 0xFFFFFFFFu & seed;
	}
}
