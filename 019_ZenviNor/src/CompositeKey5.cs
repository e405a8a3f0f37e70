/*
 * Key made of a GridBox and two IntegerPoint values, layered on StyleBase2. Its equality and hash
 * combine the base comparison with all three fields.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

internal sealed class CompositeKey5 : StyleBase2
{
	private GridBox first;

	private IntegerPoint second;

	private IntegerPoint third;

	internal GridBox GetFirst()
	{
		return first;
	}

	internal void SetFirst(GridBox value)
	{
		first = value;
	}

	internal IntegerPoint GetSecond()
	{
		return second;
	}

	internal void SetSecond(IntegerPoint value)
	{
		second = value;
	}

	internal IntegerPoint GetThird()
	{
		return third;
	}

	internal void SetThird(IntegerPoint value)
	{
		third = value;
	}

	/// <summary>
	/// Checks the base IsSameAs first, then each field with object.Equals, so two null fields count
	/// as equal.
	/// </summary>
	protected bool IsEqualTo(CompositeKey5 other)
	{
		if (!IsSameAs(other))
		{
			return false;
		}
		if (!object.Equals(first, other.first))
		{
			return false;
		}
		if (object.Equals(second, other.second))
		{
			return object.Equals(third, other.third);
		}
		return false;
	}

	/// <summary>
	/// Rejects null and any other runtime type before comparing fields.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((CompositeKey5)obj);
	}

	/// <summary>
	/// Starts from the base hash and folds in each field as hash*397 XOR value. A null field adds
	/// 0.
	/// </summary>
	public override int GetHashCode()
	{
		int hashCode = base.GetHashCode();
		hashCode = (hashCode * 397) ^ ((first != null) ? first.GetHashCode() : 0);
		hashCode = (hashCode * 397) ^ ((second != null) ? second.GetHashCode() : 0);
		hashCode = (hashCode * 397) ^ ((third != null) ? third.GetHashCode() : 0);
		return hashCode;
	}
}
