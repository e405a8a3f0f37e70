/// <summary>
/// Holds a grid box and two points of a pen style.
/// </summary>
internal sealed class PenState : StyleBase2
{
	private GridBox primary;
	private IntegerPoint secondary;
	private IntegerPoint tertiary;

	internal GridBox GetPrimary()
	{
		return primary;
	}

	internal void SetPrimary(GridBox value)
	{
		primary = value;
	}

	internal IntegerPoint GetSecondary()
	{
		return secondary;
	}

	internal void SetSecondary(IntegerPoint value)
	{
		secondary = value;
	}

	internal IntegerPoint GetTertiary()
	{
		return tertiary;
	}

	internal void SetTertiary(IntegerPoint value)
	{
		tertiary = value;
	}

	/// <summary>
	/// Equality needs the base state to match and all three parts to be equal by static
	/// object.Equals, which treats two nulls as equal and otherwise calls the first part's Equals.
	/// </summary>
	protected bool IsEqualTo(PenState other)
	{
		return IsSameAs(other)
			&& Equals(primary, other.primary)
			&& Equals(secondary, other.secondary)
			&& Equals(tertiary, other.tertiary);
	}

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

		return IsEqualTo((PenState)obj);
	}

	/// <summary>
	/// Folds the base hash and the three parts in a fixed order, multiplying by 397 before each
	/// XOR; a null part contributes zero, and the order of folding affects the result.
	/// </summary>
	public override int GetHashCode()
	{
		int hashCode = base.GetHashCode() * 397 ^ (primary != null ? primary.GetHashCode() : 0);
		hashCode = hashCode * 397 ^ (secondary != null ? secondary.GetHashCode() : 0);
		return hashCode * 397 ^ (tertiary != null ? tertiary.GetHashCode() : 0);
	}
}
