/// <summary>
/// Stores a single enabled flag for an EffectSet node whose kind is Flag.
/// </summary>
internal sealed class FlagNode : EffectSet
{
	private bool isEnabled;

	public FlagNode()
	{
	}

	internal override NodeKind Kind
	{
		get { return NodeKind.Flag; }
	}

	internal bool IsEnabled()
	{
		return isEnabled;
	}

	internal void SetEnabled(bool value)
	{
		isEnabled = value;
	}
}
