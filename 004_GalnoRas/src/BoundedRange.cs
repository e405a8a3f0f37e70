/*
 * Holds an immutable pair of BigNumber values and an int, set once in the constructor and read
 * through getters, with the nullable flag passed to FlagHolder.
 */
using DraneZo;
using DraneZo.Text;
using Matrix = DraneZo.Matrix;

internal class BoundedRange : FlagHolder
{
	/// <summary>
	/// The origin argument is stored as Primary, value as Secondary and depth as Count.
	/// </summary>
	public BoundedRange(bool isNullable, BigNumber origin, BigNumber value, int depth) : base(isNullable)
	{
		this.primary = origin;
		this.secondary = value;
		this.count = depth;
	}

	public BigNumber Primary()
	{
		return this.primary;
	}

	public int Count()
	{
		return this.count;
	}

	public BigNumber Secondary()
	{
		return this.secondary;
	}

	private readonly BigNumber primary;

	private readonly BigNumber secondary;

	private readonly int count;
}
