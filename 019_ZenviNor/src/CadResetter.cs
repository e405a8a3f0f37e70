/// <summary>
/// Each reset initializes its own state before calling the base reset; the label comes from
/// ReadLabel.
/// </summary>
internal sealed class CadResetter : ColorReader2
{
	public override void ResetCache()
	{
		InitializeCache();
		base.ResetCache();
	}

	internal override string GetLabel()
	{
		return ReadLabel();
	}

	protected override void ResetSettings()
	{
		InitializeSettings();
		base.ResetSettings();
	}
}
