/*
 * Checks that an item is a float tensor whose two sizes, from aaiv and aait, each equal offset
 * plus a whole number of periods. Any failure throws ArgumentException.
 */
using System;

internal abstract class FloatGridValidator : IndicatorBase<float>
{
	private readonly int period;

	private readonly int offset;

	protected FloatGridValidator(int period, int offset)
	{
		// Rejecting a zero or negative period also keeps the modulo in IsAligned from dividing by
		// zero.
		if (period <= 0 || offset <= 0)
		{
			throw new ArgumentException("Invalid cell location");
		}
		this.period = period;
		this.offset = offset;
	}

	internal int GetPeriod()
	{
		return period;
	}

	internal int GetOffset()
	{
		return offset;
	}

	protected override void OnItem(DataReference item)
	{
		if (!(item is Tensor<float>))
		{
			throw new ArgumentException("Cannot compare the view with a cube");
		}
		Tensor<float> tensor = (Tensor<float>)item;
		if (!HasMinimumSize(tensor))
		{
			throw new ArgumentException("The cube has a different number of rows than the view");
		}
		if (!IsAligned(tensor))
		{
			throw new ArgumentException("The cube has a different number of columns than the view");
		}
	}

	private bool HasMinimumSize(Tensor<float> tensor)
	{
		// A size below offset fails here, before alignment is checked.
		if (tensor.aaiv() >= GetOffset() && tensor.aait() >= GetOffset())
		{
			return true;
		}
		return false;
	}

	private bool IsAligned(Tensor<float> tensor)
	{
		if (IsAligned(tensor.aaiv()) && IsAligned(tensor.aait()))
		{
			return true;
		}
		return false;
	}

	private bool IsAligned(int size)
	{
		// With period 4 and offset 2, size 10 passes since 8 % 4 is 0, while size 9 fails.
		return (size - GetOffset()) % GetPeriod() == 0;
	}
}
