/*
 * Runs one level of lifting on interleaved signals: integer lifting on a block's int buffer and
 * four-lane float lifting on arrays held by a plan. The scatter methods first de-interleave input
 * into the block buffer, putting aqgx() samples on slots of parity nll() and aqgw() samples on the
 * other parity, and LiftIntegerSignal then updates those slots in place. For floats,
 * SplitFloatBands or ReadFloatBands fill the plan's band arrays, grouped by parity nls(), before
 * ApplyLiftingSteps scales them and runs four lifting passes.
 */
using System;
using System.Collections.Generic;

internal static class WaveletLifting
{
	/// <summary>
	/// Passes aqgw() as the high count and aqgx() as the low count, matching the scatter methods,
	/// which place the aqgx() samples on slots of parity nll().
	/// </summary>
	public static unsafe void ApplyLifting(ExportOptions.LiftingBlock block)
	{
		WaveletLifting.LiftIntegerSignal(block.nlk(), block.aqgw(), (int)block.aqgx(), block.nll());
	}

	/// <summary>
	/// nls() picks which parity holds the nlr() bands; the plan returns untouched when the other
	/// group is empty and its own group has at most one band.
	/// </summary>
	public unsafe static void ApplyLiftingSteps(ExportOptions.LiftingPlan plan)
	{
		int first;
		int second;
		if (plan.nls() == 0)
		{
			if (plan.nlq() <= 0 && plan.nlr() <= 1)
			{
				return;
			}
			first = 0;
			second = 1;
		}
		else
		{
			if (plan.nlr() <= 0 && plan.nlq() <= 1)
			{
				return;
			}
			first = 1;
			second = 0;
		}
		WaveletLifting.ScaleBand(plan.aqgy(), first, plan.nlr(), 1.2301741f);
		WaveletLifting.ScaleBand(plan.aqgy(), second, plan.nlq(), 1.6257324f);
		// The four passes alternate between the two parities, and their order matters because each
		// pass reads bands the previous one wrote; the Math.Min bounds limit pairs to bands that
		// have a neighbour on the other side.
		WaveletLifting.LiftBandStep(plan.aqgy(), second, plan.aqgy(), first + 1, plan.nlr(), Math.Min(plan.nlr(), plan.nlq() - first), -0.44350687f);
		WaveletLifting.LiftBandStep(plan.aqgy(), first, plan.aqgy(), second + 1, plan.nlq(), Math.Min(plan.nlq(), plan.nlr() - second), -0.8829111f);
		WaveletLifting.LiftBandStep(plan.aqgy(), second, plan.aqgy(), first + 1, plan.nlr(), Math.Min(plan.nlr(), plan.nlq() - first), 0.052980117f);
		WaveletLifting.LiftBandStep(plan.aqgy(), first, plan.aqgy(), second + 1, plan.nlq(), Math.Min(plan.nlq(), plan.nlr() - second), 1.5861343f);
	}

	/// <summary>
	/// Reads components 1 to count-1 only, so component 0 never contributes and a count of 1
	/// returns 0; the result is the largest of szr()-szq() and szt()-szs().
	/// </summary>
	public unsafe static int FindMaxSubbandExtent(ScanComponent[] components, uint count)
	{
		int max = 0;
		int i = 0;
		while ((count -= 1U) > 0U)
		{
			i++;
			ScanComponent component = components[i];
			int extent = component.szr() - component.szq();
			if (max < extent)
			{
				max = extent;
			}
			extent = component.szt() - component.szs();
			if (max < extent)
			{
				max = extent;
			}
		}
		return max;
	}

	/// <summary>
	/// Example with aqgx() 3, aqgw() 2, nll() 0 and source a,b,c,d,e: the buffer becomes a,d,b,e,c.
	/// With nll() 1 the first run fills odd slots and the second run even slots.
	/// </summary>
	public unsafe static void ScatterFromPointer(ExportOptions.LiftingBlock block, int* source, int offset)
	{
		int* target = block.nlk() + block.nll();
		int* current = source + offset;
		uint remaining = block.aqgx();
		while (remaining-- > 0U)
		{
			*target = *current;
			current++;
			target += 2;
		}
		remaining = (uint)block.aqgw();
		target = block.nlk() + 1 - block.nll();
		current = source + offset + (int)block.aqgx();
		while (remaining-- > 0U)
		{
			*target = *current;
			current++;
			target += 2;
		}
	}

	/// <summary>
	/// Same layout as ScatterFromPointer, reading from a list instead of a pointer.
	/// </summary>
	public unsafe static void ScatterFromList(ExportOptions.LiftingBlock block, IList<int> source, int offset)
	{
		int index = offset;
		int* target = block.nlk() + block.nll();
		uint remaining = block.aqgx();
		while (remaining-- > 0U)
		{
			*target = source[index++];
			target += 2;
		}
		remaining = (uint)block.aqgw();
		target = block.nlk() + 1 - block.nll();
		int index2 = offset + (int)block.aqgx();
		while (remaining-- > 0U)
		{
			*target = source[index2++];
			target += 2;
		}
	}

	/// <summary>
	/// Each band takes four samples spaced stride apart from its own index, so band j of the first
	/// group reads offset+j, then +stride, +2*stride and +3*stride. The second pass fills the nlq()
	/// bands of the other parity, reading after the first nlr() samples by raising shift and
	/// lowering limit. Indices at or past values.Count are skipped, leaving those lanes unchanged.
	/// </summary>
	public static void SplitFloatBands(ExportOptions.LiftingPlan plan, IList<float> values, int offset, int stride, int limit)
	{
		int side = plan.nls();
		int bandCount = plan.nlr();
		int shift = 0;
		int total = values.Count;
		for (int i = 0; i < 2; i++)
		{
			// When even the last band's fourth sample stays below limit, no per-sample limit check
			// is needed; otherwise each later sample is read only while its position is under
			// limit.
			if (bandCount + 3 * stride < limit)
			{
				for (int j = 0; j < bandCount; j++)
				{
					float[] band = plan.aqgy()[side + j * 2];
					int position = j;
					int index = offset + position + shift;
					if (index < total)
					{
						band[0] = values[index];
					}
					position += stride;
					index = offset + position + shift;
					if (index < total)
					{
						band[1] = values[index];
					}
					position += stride;
					index = offset + position + shift;
					if (index < total)
					{
						band[2] = values[index];
					}
					position += stride;
					index = offset + position + shift;
					if (index < total)
					{
						band[3] = values[index];
					}
				}
			}
			else
			{
				for (int k = 0; k < bandCount; k++)
				{
					float[] band = plan.aqgy()[side + k * 2];
					int position = k;
					int index = offset + position + shift;
					if (index < total)
					{
						band[0] = values[offset + position + shift];
					}
					position += stride;
					if (position < limit)
					{
						index = offset + position + shift;
						if (index < total)
						{
							band[1] = values[index];
						}
						position += stride;
						if (position < limit)
						{
							index = offset + position + shift;
							if (index < total)
							{
								band[2] = values[index];
							}
							position += stride;
							if (position < limit)
							{
								index = offset + position + shift;
								if (index < total)
								{
									band[3] = values[index];
								}
							}
						}
					}
				}
			}
			side = 1 - plan.nls();
			shift += plan.nlr();
			limit -= plan.nlr();
			bandCount = plan.nlq();
		}
	}

	/// <summary>
	/// Fills row i of the first group from values[offset + i*stride + j] for j below width, then
	/// the other parity's rows starting nlr()*stride further on; indices at or past values.Count
	/// are skipped.
	/// </summary>
	public static void ReadFloatBands(ExportOptions.LiftingPlan plan, IList<float> values, int offset, int stride, int width)
	{
		int side = plan.nls();
		int count = values.Count;
		for (int i = 0; i < plan.nlr(); i++)
		{
			float[] band = plan.aqgy()[side + i * 2];
			for (int j = 0; j < width; j++)
			{
				if (offset + i * stride + j < count)
				{
					float value = values[offset + i * stride + j];
					band[j] = value;
				}
			}
		}
		int start = plan.nlr() * stride;
		side = 1 - plan.nls();
		for (int k = 0; k < plan.nlq(); k++)
		{
			float[] band2 = plan.aqgy()[side + k * 2];
			for (int l = 0; l < width; l++)
			{
				if (offset + start + k * stride + l < count)
				{
					float value2 = values[offset + start + k * stride + l];
					band2[l] = value2;
				}
			}
		}
	}

	/// <summary>
	/// Like ScatterFromPointer but steps stride elements between samples; the second run starts at
	/// offset + aqgx()*stride, computed in 64 bits before narrowing to int.
	/// </summary>
	public unsafe static void ScatterPointerStrided(ExportOptions.LiftingBlock block, int* source, int offset, int stride)
	{
		int remaining = (int)block.aqgx();
		int index = offset;
		int* target = block.nlk() + block.nll();
		int* current = source + index;
		while (remaining-- > 0)
		{
			*target = *current;
			target += 2;
			current += stride;
		}
		index = offset + (int)((long)((ulong)block.aqgx()) * (long)stride);
		remaining = block.aqgw();
		target = block.nlk() + 1 - block.nll();
		current = source + index;
		while (remaining-- > 0)
		{
			*target = *current;
			target += 2;
			current += stride;
		}
	}

	public unsafe static void ScatterListStrided(ExportOptions.LiftingBlock block, IList<int> source, int offset, int stride)
	{
		int remaining = (int)block.aqgx();
		int index = offset;
		int* target = block.nlk() + block.nll();
		while (remaining-- > 0)
		{
			*target = source[index];
			target += 2;
			index += stride;
		}
		index = offset + (int)((long)((ulong)block.aqgx()) * (long)stride);
		remaining = block.aqgw();
		target = block.nlk() + 1 - block.nll();
		while (remaining-- > 0)
		{
			*target = source[index];
			target += 2;
			index += stride;
		}
	}

	/// <summary>
	/// With origin 0 the lowCount samples sit on even slots and highCount on odd slots; each even
	/// slot first loses (left odd + right odd + 2) &gt;&gt; 2, then each odd slot gains (left even
	/// + right even) &gt;&gt; 1 using the updated even values. A missing neighbour at either end is
	/// replaced by the nearest existing one. The two fast paths are the same arithmetic with edges
	/// written out; the general loops clamp every index.
	/// </summary>
	public unsafe static void LiftIntegerSignal(int* data, int highCount, int lowCount, int origin)
	{
		if (origin == 0)
		{
			if (highCount <= 0 && lowCount <= 1)
			{
				return;
			}
			if (lowCount == highCount && highCount > 2)
			{
				*data -= (*(data + 1) + *(data + 1) + 2 >> 2);
				for (int i = 1; i < lowCount; i++)
				{
					data[i << 1] -= (data[1 + (i - 1 << 1)] + data[1 + (i << 1)] + 2 >> 2);
				}
				*(data + 1) += (*data + *(data + 2) >> 1);
				for (int j = 1; j < highCount - 1; j++)
				{
					data[1 + (j << 1)] += (data[j << 1] + data[j + 1 << 1] >> 1);
				}
				data[1 + (highCount - 1 << 1)] += (data[highCount - 1 << 1] + data[lowCount - 1 << 1] >> 1);
				return;
			}
			if (highCount + 1 == lowCount)
			{
				*data -= (*(data + 1) + *(data + 1) + 2 >> 2);
				for (int k = 1; k < lowCount - 1; k++)
				{
					data[k << 1] -= (data[1 + (k - 1 << 1)] + data[1 + (k << 1)] + 2 >> 2);
				}
				data[lowCount - 1 << 1] -= (data[1 + (lowCount - 1 - 1 << 1)] + data[1 + (highCount - 1 << 1)] + 2 >> 2);
				*(data + 1) += (*data + *(data + 2) >> 1);
				for (int l = 1; l < highCount; l++)
				{
					data[1 + (l << 1)] += (data[l << 1] + data[l + 1 << 1] >> 1);
				}
				return;
			}
			// Example, lowCount 2, highCount 2, data 10,4,6,8: even slots become 10-((4+4+2)>>2)=8
			// and 6-((4+8+2)>>2)=3, then odd slots become 4+((8+3)>>1)=9 and 8+((3+3)>>1)=11,
			// giving 8,9,3,11.
			for (int m = 0; m < lowCount; m++)
			{
				data[m << 1] -= ((((m - 1 < 0) ? (*(data + 1)) : ((m - 1 >= highCount) ? data[1 + (highCount - 1 << 1)] : data[1 + (m - 1 << 1)])) + ((m < 0) ? (*(data + 1)) : ((m >= highCount) ? data[1 + (highCount - 1 << 1)] : data[1 + (m << 1)]))) + 2 >> 2);
			}
			for (int n = 0; n < highCount; n++)
			{
				data[1 + (n << 1)] += (((n < 0) ? (*data) : ((n >= lowCount) ? data[lowCount - 1 << 1] : data[n << 1])) + ((n + 1 < 0) ? (*data) : ((n + 1 >= lowCount) ? data[lowCount - 1 << 1] : data[n + 1 << 1])) >> 1);
			}
			return;
		}
		else
		{
			// Origin 1 swaps the roles: the lowCount samples sit on odd slots and are updated
			// first. A lone even sample with no odd ones is halved by an arithmetic shift, so -3
			// becomes -2.
			if (lowCount <= 0)
			{
				if (lowCount == 0 && highCount == 1)
				{
					*data >>= 1;
				}
				return;
			}
			if (highCount == lowCount + 1)
			{
				*(data + 1) -= (*data + *(data + 2) + 2 >> 2);
				for (int i = 1; i < lowCount; i++)
				{
					data[1 + (i << 1)] -= (data[i << 1] + data[i + 1 << 1] + 2 >> 2);
				}
				*data += (*(data + 1) + *(data + 1) >> 1);
				for (int j = 1; j < highCount - 1; j++)
				{
					data[j << 1] += (data[1 + (j << 1)] + data[1 + (j - 1 << 1)] >> 1);
				}
				data[highCount - 1 << 1] += (data[1 + (lowCount - 1 << 1)] + data[1 + (lowCount - 1 << 1)] >> 1);
				return;
			}
			for (int k = 0; k < lowCount; k++)
			{
				data[1 + (k << 1)] -= (((k < 0) ? (*data) : ((k >= highCount) ? data[highCount - 1 << 1] : data[k << 1])) + ((k + 1 < 0) ? (*data) : ((k + 1 >= highCount) ? data[highCount - 1 << 1] : data[k + 1 << 1])) + 2 >> 2);
			}
			for (int l = 0; l < highCount; l++)
			{
				data[l << 1] += (((l < 0) ? (*(data + 1)) : ((l >= lowCount) ? data[1 + (lowCount - 1 << 1)] : data[1 + (l << 1)])) + ((l - 1 < 0) ? (*(data + 1)) : ((l - 1 >= lowCount) ? data[1 + (lowCount - 1 << 1)] : data[1 + (l - 1 << 1)])) >> 1);
			}
			return;
		}
	}

	/// <summary>
	/// Scales all four lanes of bands start, start+2, start+4 and so on, for count bands.
	/// </summary>
	private static void ScaleBand(float[][] bands, int start, int count, float factor)
	{
		for (int i = 0; i < count; i++)
		{
			float[] band = bands[(i << 1) + start];
			band[0] *= factor;
			band[1] *= factor;
			band[2] *= factor;
			band[3] *= factor;
		}
	}

	/// <summary>
	/// Each band target[targetIndex-1] gains factor times the sum of its two neighbours, the first
	/// left neighbour taken from source and later ones from the previous step's right neighbour;
	/// bands of one parity lie two apart, so targetIndex advances by 2. Bands beyond pairCount have
	/// no right neighbour, so the last neighbour read is counted twice by doubling factor.
	/// </summary>
	private static void LiftBandStep(float[][] source, int sourceIndex, float[][] target, int targetIndex, int count, int pairCount, float factor)
	{
		for (int k = 0; k < pairCount; k++)
		{
			float[] previous = source[sourceIndex];
			float p0 = previous[0];
			float p1 = previous[1];
			float p2 = previous[2];
			float p3 = previous[3];
			float[] current = target[-1 + targetIndex];
			float c0 = current[0];
			float c1 = current[1];
			float c2 = current[2];
			float c3 = current[3];
			float[] next = target[targetIndex];
			float n0 = next[0];
			float n1 = next[1];
			float n2 = next[2];
			float n3 = next[3];
			current[0] = c0 + (p0 + n0) * factor;
			current[1] = c1 + (p1 + n1) * factor;
			current[2] = c2 + (p2 + n2) * factor;
			current[3] = c3 + (p3 + n3) * factor;
			// From the second pair on, the left neighbour is the band that was just the right
			// neighbour, so source switches to target.
			source = target;
			sourceIndex = targetIndex;
			targetIndex += 2;
		}
		if (pairCount < count)
		{
			factor += factor;
			float[] edge = source[sourceIndex];
			float e0 = edge[0] * factor;
			float e1 = edge[1] * factor;
			float e2 = edge[2] * factor;
			float e3 = edge[3] * factor;
			while (pairCount < count)
			{
				float[] rest = target[-1 + targetIndex];
				rest[0] += e0;
				rest[1] += e1;
				rest[2] += e2;
				rest[3] += e3;
				targetIndex += 2;
				pairCount++;
			}
		}
	}
}
