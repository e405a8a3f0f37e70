/// <summary>
/// Holds an int and a double, both left at their zero defaults.
/// </summary>
internal class AdjustmentParameters
{
	private int intValue;

	private double doubleValue;

	public AdjustmentParameters()
	{
	}
}
