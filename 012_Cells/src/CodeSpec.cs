/*
 * Immutable set of big-number parameters validated once at construction and exposed through
 * getters. Equality and the hash depend only on fieldValue, lowerValue and extraValue.
 */
using System;

internal sealed class CodeSpec : CipherParameters
{
	private readonly BigNumber2 fieldValue;

	private readonly BigNumber2 lowerValue;

	private readonly BigNumber2 extraValue;

	private readonly BigNumber2 offsetValue;

	private readonly int start;

	private readonly int stop;

	private readonly RangeStyle context;

	/// <summary>
	/// fieldValue and lowerValue must be non-null, and fieldValue.anvz(0) must hold. lowerValue
	/// must lie between anvb and fieldValue.anwn(anvb), inclusive. extraValue and start must be
	/// below fieldValue's anwa. A stop of 0 means unset; otherwise stop must be below anwa and not
	/// below start. offsetValue must not be below anvb.
	/// </summary>
	public CodeSpec(BigNumber2 fieldValue, BigNumber2 lowerValue, BigNumber2 extraValue, int start, int stop, BigNumber2 offsetValue, RangeStyle context)
	{
		if (fieldValue == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188373576));
		}
		if (lowerValue == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188373619));
		}
		if (!fieldValue.anvz(0))
		{
			throw new ArgumentException(StringPool.Lookup(-188373610), StringPool.Lookup(-188373903));
		}
		if (lowerValue.anwc(BigNumber2.anvb) < 0 || lowerValue.anwc(fieldValue.anwn(BigNumber2.anvb)) > 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188373894), StringPool.Lookup(-188373975));
		}
		if (extraValue != null && extraValue.anwa() >= fieldValue.anwa())
		{
			throw new ArgumentException(StringPool.Lookup(-188373966), StringPool.Lookup(-188373990));
		}
		if (start >= fieldValue.anwa())
		{
			throw new ArgumentException(StringPool.Lookup(-188373777), StringPool.Lookup(-188373804));
		}
		if (stop != 0)
		{
			if (stop >= fieldValue.anwa())
			{
				throw new ArgumentException(StringPool.Lookup(-188373799), StringPool.Lookup(-188373863));
			}
			if (stop < start)
			{
				throw new ArgumentException(StringPool.Lookup(-188373150), StringPool.Lookup(-188373216));
			}
		}
		if (offsetValue != null && offsetValue.anwc(BigNumber2.anvb) < 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188373195), StringPool.Lookup(-188373226));
		}
		this.fieldValue = fieldValue;
		this.lowerValue = lowerValue;
		this.extraValue = extraValue;
		this.start = start;
		this.stop = stop;
		this.offsetValue = offsetValue;
		this.context = context;
	}

	public BigNumber2 GetField()
	{
		return fieldValue;
	}

	public BigNumber2 GetLower()
	{
		return lowerValue;
	}

	public BigNumber2 GetExtra()
	{
		return extraValue;
	}

	public BigNumber2 GetOffset()
	{
		return offsetValue;
	}

	public int GetStart()
	{
		return start;
	}

	public int GetStop()
	{
		return stop;
	}

	public RangeStyle GetContext()
	{
		return context;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		if (!(obj is CodeSpec other))
		{
			return false;
		}
		return IsSameAs(other);
	}

	/// <summary>
	/// start, stop, offsetValue and context are ignored, so specs differing only in those fields
	/// compare equal. extraValue is compared null-safely through object.Equals.
	/// </summary>
	protected bool IsSameAs(CodeSpec other)
	{
		if (!fieldValue.Equals(other.fieldValue))
		{
			return false;
		}
		if (!lowerValue.Equals(other.lowerValue))
		{
			return false;
		}
		return object.Equals(extraValue, other.extraValue);
	}

	/// <summary>
	/// A null extraValue adds nothing, which keeps the hash consistent with IsSameAs.
	/// </summary>
	public override int GetHashCode()
	{
		int hash = fieldValue.GetHashCode() ^ lowerValue.GetHashCode();
		if (extraValue != null)
		{
			hash ^= extraValue.GetHashCode();
		}
		return hash;
	}
}
