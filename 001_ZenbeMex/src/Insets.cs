/// <summary>
/// Abstract base holding four public integer edges, which the constructor sets together or which
/// stay zero with the parameterless one. ToString joins them in left, top, right, bottom order with
/// looked-up separators.
/// </summary>
internal abstract class Insets
{
	public int Left;
	public int Top;
	public int Right;
	public int Bottom;

	public Insets(int left, int top, int right, int bottom)
	{
		Left = left;
		Top = top;
		Right = right;
		Bottom = bottom;
	}

	public Insets()
	{
	}

	public override string ToString()
	{
		return StringTable2.Lookup(-2076504808) + Left.ToString() + StringTable2.Lookup(-2076504811) + Top.ToString() + StringTable2.Lookup(-2076504831) + Right.ToString() + StringTable2.Lookup(-2076504769) + Bottom.ToString();
	}
}
