/*
 * Draws a small random sample of the keys of the model's cyac() dictionary, taking one key from
 * each evenly sized slice of a cached key array. Prepare refreshes that cache when the key count
 * changes and grows the sample count. SampleKeys then picks within each slice. The sample count
 * only grows until Reset sets it back to 1.
 */
using System;
using System.Collections.Generic;

internal sealed class KeySampler
{
	internal void Reset()
	{
		this.sampleCount = 1;
		this.keyCount = 0;
	}

	internal void Prepare(CadModel model)
	{
		this.Prepare(model, false);
	}

	internal void Prepare(CadModel model, bool force)
	{
		int count = model.cyac().Count;
		if (this.keyCount != count || force)
		{
			this.keyCount = count;
			// Grows sampleCount until 11 times its cube reaches the key count. For 100 keys: 11
			// and 88 fall short, and 297 does not, so sampleCount becomes 3.
			while (KeySampler.scaleFactor * this.sampleCount * this.sampleCount * this.sampleCount < count)
			{
				this.sampleCount++;
			}
			this.keys = new int[model.cyac().Count];
			model.cyac().Keys.CopyTo(this.keys, 0);
		}
	}

	internal int[] SampleKeys(CadModel model)
	{
		int samples = Math.Min(this.sampleCount, this.keyCount);
		List<int> list = new List<int>(samples);
		// This is the slice width. With 100 keys and 3 samples it is 33, giving slices [0,33),
		// [33,66) and [66,99).
		int num = samples == 0 ? 0 : this.keyCount / samples;
		for (int i = 0; i < samples; i++)
		{
			// Random.Next excludes its upper bound, so the bound is the first index of the next
			// slice.
			int index = KeySampler.random.Next(i * num, (i + 1) * num);
			// A cached key that has left the dictionary rebuilds the cache, and i-- retries the
			// same slice.
			if (!model.cyac().ContainsKey(this.keys[index]))
			{
				this.Prepare(model, true);
				i--;
			}
			else
			{
				list.Add(this.keys[index]);
			}
		}
		return list.ToArray();
	}

	public KeySampler()
	{
	}

	private static readonly Random random = new Random(DateTime.Now.Millisecond);

	private static int scaleFactor = 11;

	private int sampleCount = 1;

	private int keyCount;

	private int[] keys;
}
