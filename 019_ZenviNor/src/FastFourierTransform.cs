/*
 * Runs an in-place radix-2 fast Fourier transform over a shared list of Complex3 values. Insert
 * loads gray values into the list. SetVisible puts the list into bit-reversed order, runs the
 * butterfly stages and then calls SetMaximum, which scales the results while the normalize flag is
 * on; the constructor turns that flag on.
 */
using System;
using System.Collections.Generic;

internal sealed class FastFourierTransform : IFlagSettings
{
	private readonly IList<Complex3> data;

	private bool normalize;

	public FastFourierTransform(IList<Complex3> dataList)
	{
		data = dataList;
		SetEnabled(true);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsEnabled()
	{
		return normalize;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetEnabled(bool value)
	{
		normalize = value;
	}

	public void Insert(IList<int> values, int offset)
	{
		// The copy runs to the end of values, and never goes past the data length. For example,
		// 10 values at offset 2 fill at most 8 entries.
		int num = Math.Min(values.Count - offset, data.Count);
		IList<Complex3> list = data;
		int i;
		if (values is int[] source)
		{
			for (i = 0; i < num; i++)
			{
				list[i] = ColorConverter.ToGray(source[i + offset]);
			}
			return;
		}
		for (i = 0; i < num; i++)
		{
			list[i] = ColorConverter.ToGray(values[i + offset]);
		}
	}

	public void SetVisible(bool inv)
	{
		int num = data.Count;
		// Only power-of-two lengths pass this test; an empty list also passes, because 0 & -1 is
		// 0.
		if ((num & (num - 1)) != 0)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923750451) + num.ToString() + ResourceStrings2.GetString(-923750438));
		}
		if (num > 1)
		{
			ReorderBits(num / 2);
		}
		int num2 = 1;
		IList<Complex3> list = data;
		double num5 = (inv ? 1 : (-1));
		while (num > num2)
		{
			int num3 = num2 * 2;
			// The angle is negative for the forward transform and positive when inv is true. The
			// twiddle (num7, num8) starts at 1 and is rotated by this angle through a cosine/sine
			// recurrence. For n=8 the stages use half-block sizes 1, 2 and 4.
			double num6 = num5 * Math.PI / (double)num2;
			double num7 = 1.0;
			double num8 = 0.0;
			double num9 = Math.Cos(num6);
			double num10 = Math.Sin(num6);
			for (int i = 0; i < num3 / 2; i++)
			{
				for (int j = i; j < num; j += num3)
				{
					int num4 = j + num3 / 2;
					Complex3 val = list[num4];
					Complex3 val2 = list[j];
					double num11 = num7 * val.Real - num8 * val.Imaginary;
					double num12 = num8 * val.Real + num7 * val.Imaginary;
					list[j] = new Complex3(val2.Real + num11, val2.Imaginary + num12);
					list[num4] = new Complex3(val2.Real - num11, val2.Imaginary - num12);
				}
				double num13 = num7;
				num7 = num7 * num9 - num8 * num10;
				num8 = num8 * num9 + num13 * num10;
			}
			num2 = num3;
		}
		SetMaximum(num);
	}

	/// <summary>
	/// length is half the list size. Each pass takes an even index num2 and its reversed partner
	/// num. For 4 items (length 2), the only pass swaps positions 1 and 2, which gives the order 0,
	/// 2, 1, 3.
	/// </summary>
	public void ReorderBits(int length)
	{
		IList<Complex3> list = data;
		int num = 0;
		int num2 = 0;
		int num3 = length / 2;
		Complex3 val;
		while (true)
		{
			int num4 = num + 1;
			int num5 = num2 + length;
			val = list[num5];
			list[num5] = list[num4];
			list[num4] = val;
			if (num > num2)
			{
				val = list[num2];
				list[num2] = list[num];
				list[num] = val;
				num4 = num + length + 1;
				num5 = num2 + length + 1;
				val = list[num5];
				list[num5] = list[num4];
				list[num4] = val;
			}
			num2 += 2;
			if (num2 >= length)
			{
				break;
			}
			int i = num3;
			for (; num >= i; num -= i, i /= 2)
			{
			}
			num += i;
		}
	}

	public void SetMaximum(int valueToCheck)
	{
		if (!IsEnabled())
		{
			return;
		}
		// Both directions scale by 1/sqrt(n), so a forward pass followed by an inverse pass gives
		// back the input; for 4 items the factor is 0.5.
		double num = Math.Pow(valueToCheck, -0.5);
		IList<Complex3> list = data;
		for (int i = 0; i < data.Count; i++)
		{
			list[i] *= num;
		}
	}
}
