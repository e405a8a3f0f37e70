/// <summary>
/// Holds a primary and a secondary value.
/// </summary>
internal sealed class Extent2
{
	private int primary;
	private int secondary;

	/// <summary>
	/// Creates the extent.
	/// </summary>
	/// <param name="primaryValue">Primary value.</param>
	/// <param name="secondaryValue">Secondary value.</param>
	internal Extent2(int primaryValue, int secondaryValue)
	{
		SetPrimary(primaryValue);
		SetSecondary(secondaryValue);
	}

	/// <summary>
	/// copy ctor.
	/// </summary>
	/// <param name="other">extent.</param>
	internal Extent2(Extent2 other)
	{
		SetPrimary(other.GetPrimary());
		SetSecondary(other.GetSecondary());
	}

	/// <summary>
	/// Gets the primary value.
	/// </summary>
	internal int GetPrimary()
	{
		return primary;
	}

	/// <summary>
	/// Sets the primary value.
	/// </summary>
	internal void SetPrimary(int value)
	{
		primary = value;
	}

	internal int GetPrimaryOrDefault()
	{
		// Zero means unset here, so a primary of 0 falls back to the default; negative values are
		// returned as they are.
		if (GetPrimary() != 0)
			return GetPrimary();

		return TableFloatLayout.ThreeQuarterSpacing;
	}

	internal int GetSecondary()
	{
		return secondary;
	}

	internal void SetSecondary(int value)
	{
		secondary = value;
	}

	internal int GetSecondaryPlusPrimary()
	{
		// Uses the raw primary, so a zero primary adds nothing; for example secondary 10 and
		// primary 0 gives 10.
		return GetSecondary() + GetPrimary();
	}

	internal int GetSecondaryPlusEffective()
	{
		// Uses the fallback, so secondary 10 with primary 0 gives 10 plus ThreeQuarterSpacing. The
		// int sum can overflow without a check.
		return GetSecondary() + GetPrimaryOrDefault();
	}

}
