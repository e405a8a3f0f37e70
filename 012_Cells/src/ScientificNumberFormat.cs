/*
 * Builds a fixed character template from a scientific number-format pattern and fills it in when a
 * number is rendered. The constructor expands the pattern through ParsePattern, drops '#', turns
 * '?' into a space, and marks one slot that holds a placeholder '1'. WriteScaled copies that
 * template and either replaces the slot or keeps the '1', adding a leading '-' for negative
 * values. ApplyScale rounds values to about one significant digit. The template and the slot
 * position are set once in the constructor and are only read afterwards.
 */
using System;
using System.Text;

/// <summary>
/// Handles scientific formatting.
/// </summary>
internal sealed class ScientificNumberFormat : PatternNumberFormatter
{
	/// <summary>
	/// The rendered template. It always contains the slot at index.
	/// </summary>
	readonly char[] format;

	/// <summary>
	/// Position in format of the slot that WriteScaled may replace.
	/// </summary>
	readonly int index;

	/// <summary>
	/// Creates an instance for the given number format.
	/// </summary>
	/// <param name="pContext">The format context containing this format.</param>
	/// <param name="sFormat">The format of this section.</param>
	internal ScientificNumberFormat(FormatContext pContext, String sFormat) : base(pContext)
	{
		char[] f = sFormat.ToCharArray();
		//
		StringBuilder format = new StringBuilder(f.Length);
		if (ParsePattern(f, 0, f.Length, format))
		{
			if (format.Length > 0)
			{
				f = StringHelpers.ToCharArray(format);
				format.Length = 0;
			}
		}
		// idx tracks the slot. It becomes the position of the last '0' before the decimal point,
		// or the place where the pooled text is inserted at the first '.' after an E when no '0'
		// came earlier. start marks the first character of f not yet copied to the builder.
		int n = 0, start = 0, idx = -1;
		bool pastE = false, pastDP = false;
		while (n < f.Length)
		{
			switch (f[n])
			{
				case '.':
					if (pastE && !pastDP)
					{
						pastDP = true;
						if (idx < 0)
						{
							if (start < n)
							{
								format.Append(f, start, n - start);
							}
							idx = format.Length;
							format.Append(StringPool.Lookup(-187798642));
							n++;
							start = n;
							continue;
						}
					}
					break;
				case 'E':
				case 'e':
					pastE = true;
					break;
				case '0':
					if (!pastDP)
					{
						idx = format.Length + n - start;
					}
					break;
				case '?':
					if (start < n)
					{
						format.Append(f, start, n - start);
					}
					format.Append(' ');
					n++;
					start = n;
					continue;
				case '#':
					if (start < n)
					{
						format.Append(f, start, n - start);
					}
					n++;
					start = n;
					continue;
			}
			n++;
		}
		// When start is below 1, no character was ever skipped, so f is used as it is. When idx is
		// still negative, no slot was found, so one extra character is allocated at the end to
		// hold it.
		if (start < 1)
		{
			if (idx < 0)
			{
				idx = f.Length;
				this.format = new char[idx + 1];
				Array.Copy(f, 0, this.format, 0, idx);
			}
			else
			{
				this.format = f;
			}
		}
		else
		{
			if (start < f.Length)
			{
				format.Append(f, start, f.Length - start);
			}
			if (idx < 0)
			{
				idx = format.Length;
				this.format = new char[idx + 1];
				format.CopyTo(0, this.format, 0, idx);
			}
			else
			{
				this.format = StringHelpers.ToCharArray(format);
			}
		}
		// For example, with the pattern "0E+0", idx ends at 3, so the template becomes "0E+1" and
		// index is 3.
		this.format[idx] = '1';
		index = idx;
	}

	protected override double ApplyScale(double n)
	{
		if (NumericText.IsNormalDouble(n))
		{
			return 0.0;
		}
		// Values in [1, 10.5) or (-10.5, -1] are rounded to a whole number. Any other value keeps
		// one significant digit: for 123 the factor is 100 and the result is 100.
		if (n >= 1.0)
		{
			if (n < 10.5)
			{
				return Math.Round(n);
			}
		}
		else
		{
			if (n <= -1.0 && n > -10.5)
			{
				return Math.Round(n);
			}
		}
		double factor = Math.Pow(10.0,
			(int)Math.Floor(Math.Log10(Math.Abs(n))));
		return Math.Round(n / factor) * factor;
	}

	/// <summary>
	/// Writes a formatted representation of a certain number.
	/// Uses scientific representation.
	/// </summary>
	/// <param name="pContext">The render context.</param>
	/// <param name="n">The number to output.</param>
	/// <param name="pWriter">The output buffer.</param>
	internal override void WriteScaled(RenderContext3 pContext, double n, MarkedText pWriter)
	{
		char[] r;
		if (NumericText.IsNormalDouble(n))
		{
			r = new char[format.Length];
			Array.Copy(format, 0, r, 0, r.Length);
			r[index] = '0';
			pWriter.SetChars(FormatKind.Number, r);
			return;
		}
		bool neg;
		if (n < 0.0)
		{
			neg = true;
			n = -n;
		}
		else
		{
			neg = false;
		}
		// Determine 10-base exponent of n and convert n to its mantissa e.g.
		// represent n = 12.34 as n = 1.234 * 10^1.
		int e = (int)Math.Floor(Math.Log10(n));
		if (e != 0)
		{
			n /= Math.Pow(10.0, e);
		}
		// Format exponent.
		if (n >= 5.0 && n < (10.0 - Math.Pow(10.0, -(e))*0.5))
		{
			char[] exponentChars = StringConverter.IntToText(e + 2).ToCharArray();
			if (neg)
			{
				r = new char[format.Length + exponentChars.Length];
				r[0] = '-';
				Array.Copy(format, 0, r, 1, index);
				Array.Copy(exponentChars, 0, r, index + 1, exponentChars.Length);
				Array.Copy(format, index + 1, r, index + 1 + exponentChars.Length, format.Length - index - 1);
			}
			else
			{
				r = new char[format.Length + exponentChars.Length - 1];
				Array.Copy(format, 0, r, 0, index);
				Array.Copy(exponentChars, 0, r, index, exponentChars.Length);
				Array.Copy(format, index + 1, r, index + exponentChars.Length, format.Length - index - 1);
			}
		}
		else
		{
			if (neg)
			{
				r = new char[format.Length + 1];
				r[0] = '-';
				Array.Copy(format, 0, r, 1, format.Length);
			}
			else
			{
				r = new char[format.Length];
				Array.Copy(format, 0, r, 0, r.Length);
			}
		}
		pWriter.SetChars(FormatKind.Number, r);
	}

	/// <summary>
	/// Every condition is accepted.
	/// </summary>
	public override bool Accepts(Condition condition)
	{
		return true;
	}

	public override FormatKind GetCategory()
	{
		return FormatKind.Scientific;
	}

	public override ValueType GetAlignment()
	{
		return ValueType.Scientific;
	}
}
