/*
 * Builds the prompt by picking one of two looked-up strings from the stylistics option, placing it
 * between a fixed prefix and suffix, then formatting one more string into the result.
 */
using ZenbeMex.AI;

internal sealed class AnthropicGrammarModel : AnthropicAiModel
{
	public AnthropicGrammarModel()
	{
	}

	internal override string BuildPrompt(CheckGrammarOptions options)
	{
		string text;
		// Null options take the else branch, as if stylistics were off.
		if (options != null && options.ImproveStylistics)
		{
			text = StringTable2.Lookup(-2076739465);
		}
		else
		{
			text = StringTable2.Lookup(-2076738701);
		}
		return string.Format(StringTable2.Lookup(-2076738632) + text + StringTable2.Lookup(-2076738577), StringTable2.Lookup(-2076752308));
	}

	protected override string Name
	{
		get
		{
			return StringTable2.Lookup(-2076738278);
		}
	}
}
