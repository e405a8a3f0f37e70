/*
 * Runs an in-place radix-2 Fourier transform over the Complex3 array passed to the constructor,
 * which is held by reference, so results land in the caller's array. Insert fills it through
 * ColorConverter.ToGray. SetVisible bit-reverses, runs the butterfly stages, then calls
 * SetMaximum, which scales only while the SetEnabled flag is on.
 */
using System;
using System.Collections.Generic;

internal sealed class FftProcessor : IFlagSettings
{
	private readonly Complex3[] data;

	private bool normalize;

	public FftProcessor(Complex3[] a)
	{
		data = a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsEnabled()
	{
		return normalize;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetEnabled(bool a)
	{
		normalize = a;
	}

	public void Insert(IList<int> a, int b)
	{
		// Copies at most Count - b items from offset b, up to the last element of the list.
		int num = Math.Min(a.Count - b, data.Length);
		Complex3[] destination = data;
		if (a is int[] array)
		{
			for (int i = 0; i < num; i++)
			{
				destination[i] = ColorConverter.ToGray(array[i + b]);
			}
			return;
		}
		for (int j = 0; j < num; j++)
		{
			destination[j] = ColorConverter.ToGray(a[j + b]);
		}
	}

	public void SetVisible(bool a)
	{
		int num = data.Length;
		// A power of two has one bit set, so n & (n - 1) is zero: 8 & 7 is 0, while 6 & 5 is 4 and
		// throws. Lengths 0 and 1 pass and leave the data unchanged.
		if ((num & (num - 1)) != 0)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923750451) + num.ToString() + ResourceStrings2.GetString(-923750438));
		}
		if (num > 1)
		{
			BitReverse(num / 2);
		}
		// True rotates the twiddle by +π/m per index and false by -π/m, where m is the current
		// half-span.
		int num2 = (a ? 1 : (-1));
		int num6 = 1;
		Complex3[] array = data;
		while (num > num6)
		{
			int num7 = 2 * num6;
			double num8 = (double)num2 * Math.PI / (double)num6;
			double num9 = 1.0;
			double num10 = 0.0;
			double a2 = Math.Cos(num8);
			double num11 = Math.Sin(num8);
			for (int i = 0; i < num7 / 2; i++)
			{
				for (int j = i; j < num; j += num7)
				{
					int num3 = j + num7 / 2;
					Complex3 odd = array[num3];
					Complex3 even = array[j];
					double num4 = num9 * odd.eswl - num10 * odd.eswm;
					double num5 = num10 * odd.eswl + num9 * odd.eswm;
					array[j] = new Complex3(even.eswl + num4, even.eswm + num5);
					array[num3] = new Complex3(even.eswl - num4, even.eswm - num5);
				}
				// The twiddle advances by a complex multiply with the step's cos and sin, so Cos
				// and Sin run once per stage.
				double num12 = num9;
				num9 = num9 * a2 - num10 * num11;
				num10 = num10 * a2 + num12 * num11;
			}
			num6 = num7;
		}
		SetMaximum(num);
	}

	public void BitReverse(int a)
	{
		Complex3[] array = data;
		int num = 0;
		int num2 = 0;
		// Takes half the length: for 8 elements a is 4, and the loop swaps 1 with 4 and 3 with 6,
		// the 3-bit reversal.
		int num3 = a / 2;
		while (true)
		{
			int num4 = num + 1;
			int num5 = num2 + a;
			Complex3 temp = array[num5];
			array[num5] = array[num4];
			array[num4] = temp;
			if (num > num2)
			{
				temp = array[num2];
				array[num2] = array[num];
				array[num] = temp;
				num4 = num + a + 1;
				num5 = num2 + a + 1;
				temp = array[num5];
				array[num5] = array[num4];
				array[num4] = temp;
			}
			num2 += 2;
			if (num2 >= a)
			{
				break;
			}
			int num6;
			for (num6 = num3; num >= num6; num6 /= 2)
			{
				num -= num6;
			}
			num += num6;
		}
	}

	public void SetMaximum(int a)
	{
		if (!IsEnabled())
		{
			return;
		}
		// For 8 elements every value is multiplied by 1/√8, about 0.354.
		double num = Math.Pow(a, -0.5);
		Complex3[] array = data;
		for (int i = 0; i < array.Length; i++)
		{
			array[i] *= num;
		}
	}
}
