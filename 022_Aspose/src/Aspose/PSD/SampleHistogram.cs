/*
 * Counts samples in half-unit integer bins and reports views of those counts. AddSample doubles
 * each sample, truncates it, counts it in that bin and widens the tracked minimum and maximum
 * bins. Rebin and ToSamplePoints build new results without changing the counts, and ComputeLimit
 * uses the tracked extremes to cap a requested value.
 */
using System;
using System.Collections.Generic;

namespace Aspose.PSD
{
	internal sealed class SampleHistogram
	{
		private int minBin;
		private int maxBin;
		private System.Collections.Generic.Dictionary<int, int> histogram;
		private int anchor;
		public SampleHistogram(int anchorValue)
		{
			this.SetHistogram(new System.Collections.Generic.Dictionary<int, int>());
			this.SetAnchor(anchorValue);
			// These sentinels let the first AddSample set both extremes; with no samples they stay
			// at the int limits.
			this.minBin = 2147483647;
			this.maxBin = -2147483648;
		}
		public System.Collections.Generic.Dictionary<int, int> GetHistogram()
		{
			return this.histogram;
		}
		private void SetHistogram(System.Collections.Generic.Dictionary<int, int> value)
		{
			this.histogram = value;
		}
		public int GetAnchor()
		{
			return this.anchor;
		}
		private void SetAnchor(int value)
		{
			this.anchor = value;
		}
		public int AddSample(double sample)
		{
			int bin = this.ToBin(sample);
			if (this.GetHistogram().ContainsKey(bin))
			{
				System.Collections.Generic.Dictionary<int, int> counts = this.GetHistogram();
				counts[bin] = counts[bin] + 1;
			}
			else
			{
				this.GetHistogram().Add(bin, 1);
			}
			if (this.maxBin < bin)
			{
				this.maxBin = bin;
			}
			if (this.minBin > bin)
			{
				this.minBin = bin;
			}
			return bin;
		}
		public System.Collections.Generic.Dictionary<int, int> Rebin(int binWidth)
		{
			System.Collections.Generic.Dictionary<int, int> dictionary = new System.Collections.Generic.Dictionary<int, int>();
			using (System.Collections.Generic.Dictionary<int, int>.Enumerator enumerator = this.GetHistogram().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					System.Collections.Generic.KeyValuePair<int, int> current = enumerator.Current;
					// Integer division truncates toward zero, so width 3 divides by 6 and bins 5
					// and -5 both land in bin 0. A width of 0 throws DivideByZeroException.
					int bin = current.Key / (binWidth << 1);
					if (dictionary.ContainsKey(bin))
					{
						dictionary[bin] = dictionary[bin] + current.Value;
					}
					else
					{
						dictionary.Add(bin, current.Value);
					}
				}
			}
			return dictionary;
		}
		public System.Collections.Generic.List<double> ToSamplePoints(double offset)
		{
			System.Collections.Generic.List<double> list = new System.Collections.Generic.List<double>();
			using (System.Collections.Generic.Dictionary<int, int>.Enumerator enumerator = this.GetHistogram().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					System.Collections.Generic.KeyValuePair<int, int> current = enumerator.Current;
					// Halves the key back to sample units and moves it away from zero by offset,
					// so key -3 with offset 0.25 gives -1.75. Key 0 gets +offset.
					list.Add((double)current.Key / 2.0 + ((current.Key < 0) ? (-offset) : offset));
				}
			}
			return list;
		}
		public int ComputeLimit(int requested, int maximum)
		{
			// The clamp to maximum applies only when the anchor is 0.
			requested = ((this.GetAnchor() == 0 && requested > maximum) ? maximum : requested);
			// This is the span of used bins including zero: min -3 and max 5 give 8, while min 2
			// and max 5 give 5. With no samples, Math.Abs(int.MinValue) throws OverflowException.
			int num = System.Math.Abs(this.maxBin);
			if (this.minBin < 0)
			{
				num -= this.minBin;
			}
			if (num == 0)
			{
				// A zero span becomes 1, so the cap is never 0.
				num++;
			}
			if (requested <= num)
			{
				return requested;
			}
			return num;
		}
		public int Identity(int value)
		{
			return value;
		}
		private int ToBin(double sample)
		{
			// Both branches yield twice the sample, and the int cast truncates toward zero, so 1.3
			// gives 2 and -1.3 gives -2.
			return (int)((sample < 0.0) ? (-2.0 * -sample) : (2.0 * sample));
		}
	}
}
