/// <summary>
/// Plain data: a numeric range, a label and two texts preset from the string pool.
/// </summary>
sealed class Header4
{
	internal double Minimum;
	internal double Maximum;
	internal string PrimaryText = StringPool.Lookup(-187906028);
	internal string Label;
	internal string SecondaryText = StringPool.Lookup(-187905999);
}
