/// <summary>
/// Sends a list of numbers to the target's position, alternating between the two arguments of crpr:
/// each value, read through dazz, goes in as (x, 0) or (0, x). OnFirst starts with (x, 0) and
/// OffFirst with (0, x). Nothing happens when the target has no position, and Order returns 0.
/// </summary>
internal sealed class DashPattern : ListTrimmerBase
{
	private readonly bool onFirst;

	private DashPattern(bool startOn)
	{
		onFirst = startOn;
	}

	public static readonly DashPattern OnFirst = new DashPattern(true);

	public static readonly DashPattern OffFirst = new DashPattern(false);

	public override void ApplyDashes(DecodeState target, System.Collections.Generic.IList<BigNumber> range)
	{
		if (target.GetPosition() == null)
		{
			return;
		}
		bool columnOnly = onFirst;
		int index = 0;
		while (index < range.Count)
		{
			double x = range[index++].dazz();
			if (columnOnly)
			{
				target.GetPosition().crpr(x, 0.0);
			}
			else
			{
				target.GetPosition().crpr(0.0, x);
			}
			columnOnly = !columnOnly;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int Order()
	{
		return 0;
	}
}
