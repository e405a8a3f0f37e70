/// <summary>
/// A NodeKind.FlaggedNode effect set with an on/off flag that starts enabled.
/// </summary>
internal sealed class FlaggedNode3 : EffectSet
{
	private bool enabled = true;

	internal override NodeKind Kind
	{
		get
		{
			return NodeKind.FlaggedNode;
		}
	}

	internal bool Enabled()
	{
		return enabled;
	}

	internal void Enabled(bool value)
	{
		enabled = value;
	}
}
