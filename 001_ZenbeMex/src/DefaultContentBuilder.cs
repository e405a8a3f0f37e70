/*
 * Builds one FillSettings entry holding the base class's default value and adds it through
 * AddEntry.
 */
using ZenbeMex;

internal sealed class DefaultContentBuilder : BuildStepBase
{
	public DefaultContentBuilder()
	{
	}

	protected override void BuildContent()
	{
		FillSettings fillSettings = new FillSettings(false);
		fillSettings.SetValue(GetDefaultValue());
		AddEntry(fillSettings);
	}
}
