using System;

/// <summary>
/// Context based predictive coder of row samples.
/// </summary>
internal sealed class PredictiveResidualCoder : ContextRowCodec
{
	/// <summary>
	/// Encodes a single sample using its context model.
	/// </summary>
	/// <param name="context">The sample context.</param>
	/// <param name="value">The sample value.</param>
	/// <param name="bias">The prediction bias.</param>
	/// <returns>The reconstructed sample value.</returns>
	protected override int ResolveSymbol(int context, int value, int bias)
	{
		// A negative context is mirrored by the sign mask so that one model serves both signs; the
		// residual and the result are mirrored back with the same mask.
		var sign = IntMath.GetSignMask(context);
		var model = this.awio[ContextRowCodec.ComputeXorDelta(context, sign)];
		var shift = model.ComputeShift();
		var prediction = this.GetCodingState().__nb976366a65d61d9fadb6cdee(bias + ContextRowCodec.ComputeXorDelta(model.GetLevel(), sign));
		var residual = this.GetCodingState().__n56d6a82658ae5be6a90769fb(ContextRowCodec.ComputeXorDelta(value - prediction, sign));
		var code = ContextRowCodec.MixBits(model.ComputeCode(shift | this.GetCodingState().bquy()) ^ residual);

		// The code is written before the model is updated, so a decoder reading with the same
		// model state sees the same shift.
		this.WriteLimitedCode(shift, code, this.GetCodingState().bqve());
		model.Update(residual, this.GetCodingState().bquy(), this.GetCodingState().bqvg());
		return this.GetCodingState().__n7cc29577ac5e834407a6cf2f(prediction, ContextRowCodec.ComputeXorDelta(residual, sign));
	}

	/// <summary>
	/// Skips samples equal to the previous one in a single line and returns the number of processed samples.
	/// </summary>
	/// <param name="fb">The line index.</param>
	/// <param name="b">The line data.</param>
	/// <param name="ych">The start position in the line.</param>
	/// <returns>The number of processed samples</returns>
	protected override int __n8f1368d1e5dfab9ce4beff30(int fb, byte[] b, int ych)
	{
		// s is the number of samples left in this line from the start position.
		var s = this.awin.dgca()[fb] - ych;
		var offset1 = this.GetCurrRowOffset() + ych;

		var d = this.GetPrevRowOffset() + ych;

		// The run compares against the sample just before the start position, so the start must be
		// at least one.
		var byt = b[offset1 - 1];
		var i = 0;
		while (this.GetCodingState().__n318693feb9f2c87b34967d9c(b[offset1 + i], byt))
		{
			b[offset1 + i] = byt;
			i++;
			if (i == s)
				break;
		}
		this.WriteSkipCount(i, i == s);

		if (i == s)
			return i;

		// A run that stops before the line end is broken by a sample that differs, which is coded
		// with prediction and then lowers the run level.
		b[offset1 + i] = (byte)this.PredictSample(b[offset1 + i], byt, b[d + i]);
		this.DecreaseLevel();
		return i + 1;
	}

	/// <summary>
	/// Skips samples equal to the previous one in all lines and returns the number of processed samples.
	/// </summary>
	/// <param name="ar">The lines data.</param>
	/// <param name="fb">The start position in the lines.</param>
	/// <returns>The number of processed samples</returns>
	protected override int __n8f1368d1e5dfab9ce4beff30(byte[][] ar, int fb)
	{
		int i, j;
		byte[] currentLine;
		var s = this.awin.dgba() - fb;

		var offset1 = this.GetCurrRowOffset() + fb;

		var d = this.GetPrevRowOffset() + fb;

		bool flag;
		i = 0;
		// The run continues only while every line matches its own previous sample; a single
		// mismatch stops it for all lines.
		do
		{
			flag = true;
			for (j = 0; j < this.awin.dgbi(); j++)
			{
				currentLine = ar[j];
				var byt = currentLine[offset1 - 1];
				if (!this.GetCodingState().__n318693feb9f2c87b34967d9c(currentLine[offset1 + i], byt))
				{
					flag = false;
					break;
				}
			}
			if (!flag)
				break;

			for (j = 0; j < this.awin.dgbi(); j++)
			{
				var currentLine1 = ar[j];
				var byt = currentLine1[offset1 - 1];
				currentLine1[offset1 + i] = byt;
			}
			i++;
		}
		while (i != s);

		this.WriteSkipCount(i, i == s);

		if (i == s)
			return i;

		for (j = 0; j < this.awin.dgbi(); j++)
		{
			currentLine = ar[j];
			var byt = currentLine[offset1 - 1];
			var fbp = this.PredictSample(currentLine[offset1 + i], byt, currentLine[d + i]);
			currentLine[offset1 + i] = (byte)fbp;
		}
		this.DecreaseLevel();
		return i + 1;
	}

	/// <summary>
	/// Writes skip count to compressed data block.
	/// </summary>
	/// <param name="fb">Skip count.</param>
	/// <param name="flag">Whether the skip reached the end of the line.</param>
	private void WriteSkipCount(int fb, bool flag)
	{
		var s = (BitWriter4)this.awim;

		// Each full block of 2^level samples is sent as a single one bit and raises the level, so
		// long runs cost fewer bits.
		while (fb >= (1 << this.awil[this.GetLevelIndex()]))
		{
			s.WriteOnes(1);
			fb -= 1 << this.awil[this.GetLevelIndex()];
			this.IncreaseLevel();
		}

		if (flag)
		{
			// At the line end a leftover partial block takes one more one bit; otherwise the
			// remainder is written in level + 1 bits.
			if (fb > 0)
				s.WriteOnes(1);
		}
		else
		{
			s.WriteBits(fb, this.awil[this.GetLevelIndex()] + 1);
		}
	}

	/// <summary>
	/// Predicts and encodes a sample.
	/// </summary>
	/// <param name="array">The sample value.</param>
	/// <param name="x">The left neighbour.</param>
	/// <param name="maxValue">The upper neighbour.</param>
	/// <returns>The reconstructed sample value.</returns>
	private int PredictSample(int array, int x, int maxValue)
	{
		int p;
		// Lossless mode, or neighbours that differ by more than the tolerance, predict from the
		// upper neighbour with the sign of their difference; otherwise the left neighbour is used.
		if (this.awin.dgbm() == CodecMode.Lossless || Math.Abs(x - maxValue) > this.GetCodingState().bquy())
		{
			p = this.GetCodingState().__n56d6a82658ae5be6a90769fb((array - maxValue) * IntMath.GetSignum(maxValue - x));
			this.EncodeResidual(this.awip[0], p);
			return this.GetCodingState().__n7cc29577ac5e834407a6cf2f(maxValue, p * IntMath.GetSignum(maxValue - x));
		}

		var f = this.GetCodingState().__n56d6a82658ae5be6a90769fb(array - x);
		this.EncodeResidual(this.awip[1], f);
		return this.GetCodingState().__n7cc29577ac5e834407a6cf2f(x, f);
	}

	/// <summary>
	///  Encodes a residual with the given context model.
	/// </summary>
	/// <param name="tuople">The context model.</param>
	/// <param name="distance">The residual to encode.</param>
	private void EncodeResidual(ContextModel tuople, int distance)
	{
		var baseShiftOptimized = tuople.ComputeShift();
		var prefix = tuople.CanSkip(distance, baseShiftOptimized);
		// The residual is folded into a non-negative value, then the model's step and prefix are
		// taken away before it is written.
		var suffix = 2 * Math.Abs(distance) - tuople.GetStep() - prefix;
		this.WriteLimitedCode(baseShiftOptimized, suffix, this.GetCodingState().bqve() - this.awil[this.GetLevelIndex()] - 1);
		tuople.Update(distance, suffix);
	}

	/// <summary>
	/// Encodes an integer using a limited length code.
	/// </summary>
	/// <param name="baseShift">The number of low bits written as they are.</param>
	/// <param name="n">The integer to encode.</param>
	/// <param name="nh">The code length limit.</param>
	private void WriteLimitedCode(int baseShift, int n, int nh)
	{
		var s = (BitWriter4)this.awim;

		var a = n >> baseShift;

		// Short codes are written as unary a followed by baseShift low bits; longer ones use an
		// escape followed by n - 1 in a fixed number of bits.
		if (a < nh - this.GetCodingState().bqva() - 1)
		{
			// WriteBits takes at most 31 bits at a time, so long runs of zeros are split into two
			// writes.
			if (a + 1 > 31)
			{
				s.WriteBits(0, a / 2);
				a -= a / 2;
			}
			s.WriteBits(1, a + 1);
			s.WriteBits(n & ((1 << baseShift) - 1), baseShift);
			return;
		}

		if (nh - this.GetCodingState().bqva() > 31)
		{
			s.WriteBits(0, 31);
			s.WriteBits(1, nh - this.GetCodingState().bqva() - 31);
		}
		else
		{
			s.WriteBits(1, nh - this.GetCodingState().bqva());
		}

		s.WriteBits((n - 1) & ((1 << this.GetCodingState().bqva()) - 1), this.GetCodingState().bqva());
	}
}
