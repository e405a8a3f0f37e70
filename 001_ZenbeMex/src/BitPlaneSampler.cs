/*
 * Wraps another sample source and, when the model supplies a lookup table, remaps each integer or
 * float sample of a band through that table and subtracts a per-band offset of half the band's
 * value range. The constructor stores the lookup from model.ekxy() and then runs Initialize, which
 * rejects dyeg values other than 1 or 3 and precomputes the offsets. Without a lookup, count, bits
 * and Transform all defer to the wrapped source dyeh. The min, max, step, offset, scale and size
 * queries come from rangeSize through cnmp in every case.
 */
using System;
using System.Text;

internal sealed class BitPlaneSampler : sjg
{
	protected internal BitPlaneSampler(efz source, ugq model) : base(source, model)
	{
		this.lookup = model.ekxy();
		this.Initialize();
	}

	public override int GetCount()
	{
		return (this.lookup == null) ? this.dyeh.GetCount() : this.lookup.defj();
	}

	public static efz Create(efz source, ugq model)
	{
		return new BitPlaneSampler(source, model);
	}

	private void Initialize()
	{
		if (this.dyeg != 1 && this.dyeg != 3)
		{
			throw new FormatException(StringTable.cgza(1247436628) + this.dyeg.ToString() + StringTable.cgza(1247436585));
		}
		int num = this.GetCount();
		this.offsets = new int[num];
		for (int i = 0; i < num; i++)
		{
			// Subtraction binds tighter than the shift, so this is 1 << (bits - 1): an 8-bit band
			// gets 128 and a 1-bit band gets 1.
			this.offsets[i] = 1 << this.GetBits(i) - 1;
		}
	}

	public override SampleFormatDescriptor Transform(SampleFormatDescriptor target, int band)
	{
		if (this.lookup == null)
		{
			return this.dyeh.Transform(target, band);
		}
		// Only a dyeg of 1 is remapped. A value of 3, which Initialize accepts, is logged through
		// Diagnostics2 and handed to the wrapped source instead.
		if (this.dyeg != 1)
		{
			string text = StringTable.cgza(1247436564) + Convert.ToString(this.dyeg) + StringTable.cgza(1247436474);
			Diagnostics2.ensa().boiw(2, text);
			return this.dyeh.Transform(target, band);
		}
		int num = -1;
		int num2 = -1;
		sjg.dyek(target);
		int kind = target.GetKind();
		switch (kind)
		{
		case 3:
		{
			sjg.dyek(this.dyds[0], target);
			this.dyds[0] = (IntRasterBuffer)this.dyeh.Apply(this.dyds[0], 0);
			this.dydw[0] = (int[])this.dyds[0].GetValue();
			int[] array = ((IntRasterBuffer)target).bxok();
			// For each of target.Scale rows, the source row starts at LowerBound + i * UpperBound
			// and covers Rank samples, and the target's own values of these place the results.
			// Each sample is shifted by dyea[0] before the lookup, and the band's offset is
			// subtracted from the looked-up value.
			for (int i = 0; i < target.Scale; i++)
			{
				int num4 = this.dyds[0].LowerBound + i * this.dyds[0].UpperBound;
				num = num4 + this.dyds[0].Rank;
				int num5 = target.LowerBound + i * target.UpperBound;
				num2 = num5;
				int num6 = num4;
				while (num6 < num)
				{
					array[num2] = this.lookup.defi(band, this.dydw[0][num6] + this.dyea[0]) - this.offsets[band];
					num6++;
					num2++;
				}
			}
			target.IsSigned = this.dyds[0].IsSigned;
			break;
		}
		case 4:
		{
			sjg.dyek(this.dydt[0], target);
			this.dydt[0] = (FloatRasterBuffer)this.dyeh.Apply(this.dydt[0], 0);
			this.dydx[0] = (float[])this.dydt[0].GetValue();
			float[] array2 = ((FloatRasterBuffer)target).dhmd();
			for (int j = 0; j < target.Scale; j++)
			{
				int num7 = this.dydt[0].LowerBound + j * this.dydt[0].UpperBound;
				num = num7 + this.dydt[0].Rank;
				int num8 = target.LowerBound + j * target.UpperBound;
				num2 = num8;
				int num9 = num7;
				while (num9 < num)
				{
					// The float sample is truncated toward zero before the lookup, so 3.7 and 3.2
					// both index as 3 plus dyea[0].
					array2[num2] = this.lookup.defi(band, (int)this.dydx[0][num9] + this.dyea[0]) - this.offsets[band];
					num9++;
					num2++;
				}
			}
			target.IsSigned = this.dydt[0].IsSigned;
			break;
		}
		default:
			throw new ArgumentException(StringTable.cgza(1247436460));
		}
		target.LowerBound = 0;
		target.UpperBound = target.Rank;
		return target;
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(StringTable.cgza(1247436416));
		string arg = StringTable.cgza(1247106617);
		StringBuilder stringBuilder2 = new StringBuilder(StringTable.cgza(1247106617) + sjg.dydr);
		if (this.lookup != null)
		{
			// The description gives the band count and rangeSize, then for each band its bit depth
			// from defk and one of two labels chosen by defi(i).
			stringBuilder2.Append(StringTable.cgza(1247434891)).Append(this.GetCount()).Append(StringTable.cgza(1247436389)).Append(this.rangeSize);
			for (int i = 0; i < this.GetCount(); i++)
			{
				stringBuilder2.Append(sjg.dydr).Append(StringTable.cgza(1247436373)).Append(i).Append(StringTable.cgza(1247083913)).Append(this.lookup.defk(i)).Append(StringTable.cgza(1247436358)).Append(this.lookup.defi(i) ? StringTable.cgza(1247436325) : StringTable.cgza(1247436338));
			}
		}
		else
		{
			stringBuilder2.Append(StringTable.cgza(1247436298));
		}
		stringBuilder.Append(ugq.ekyb(arg, stringBuilder2));
		return stringBuilder.Append(']').ToString();
	}

	public override SampleFormatDescriptor Apply(SampleFormatDescriptor target, int band)
	{
		return this.Transform(target, band);
	}

	public override int GetBits(int band)
	{
		return (this.lookup == null) ? this.dyeh.GetBits(band) : this.lookup.defk(band);
	}

	public override int GetMin(int band)
	{
		return cnmp.bawu(this.rangeSize);
	}

	public override int GetMax(int band)
	{
		return cnmp.bawv(this.rangeSize);
	}

	public override int GetMin(int value, int band)
	{
		return cnmp.bawu(value, this.rangeSize);
	}

	public override int GetMax(int value, int band)
	{
		return cnmp.bawv(value, this.rangeSize);
	}

	public override int GetStep(int band)
	{
		return cnmp.abjl(this.rangeSize);
	}

	public override int GetOffset(int band)
	{
		return cnmp.baww(this.rangeSize);
	}

	public override int GetScale(int band)
	{
		return cnmp.bawx(this.rangeSize);
	}

	public override int GetSize(int band)
	{
		return cnmp.bawy(this.rangeSize);
	}

	internal int[] offsets;

	internal int rangeSize;

	private oow lookup;
}
