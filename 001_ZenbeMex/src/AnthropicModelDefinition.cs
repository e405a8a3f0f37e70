/*
 * Fixes the model's name, looked up from the string table, and caps output at 8192 tokens.
 */
using ZenbeMex.AI;

internal sealed class AnthropicModelDefinition : AnthropicAiModel
{
	public AnthropicModelDefinition()
	{
	}

	protected override string Name
	{
		get
		{
			return StringTable2.Lookup(-2076739498);
		}
	}

	protected override int OutputTokenLimit
	{
		get
		{
			return 8192;
		}
	}
}
