/// <summary>
/// Reports itself disabled through both IsEnabled and GetPolicyKind, and ignores every Apply call.
/// </summary>
internal sealed class ModeSelector : ILayoutSink
{
	public ModeSelector()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsEnabled()
	{
		return false;
	}

	PolicyKind ILayoutSink.GetPolicyKind()
	{
		return PolicyKind.Disabled;
	}

	public void Apply(PolicyKind kind)
	{
	}

	public void Apply(int value)
	{
	}
}
