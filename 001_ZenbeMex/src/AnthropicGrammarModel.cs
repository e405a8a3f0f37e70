/*
 * Builds a prompt from string-table fragments, picking the middle fragment by
 * options.ImproveStylistics (null options take the other one), and supplies a fixed Name.
 */
using ZenbeMex.AI;

internal sealed class AnthropicGrammarModel : AnthropicAiModel
{
	internal override string BuildPrompt(CheckGrammarOptions options)
	{
		string arg;
		if (options != null && options.ImproveStylistics)
		{
			arg = StringTable.cgza(1247174604);
		}
		else
		{
			arg = StringTable.cgza(1247174344);
		}
		return string.Format(StringTable.cgza(1247174293) + arg + StringTable.cgza(1247174212), StringTable.cgza(1247173081));
	}

	protected override string Name
	{
		get { return StringTable.cgza(1247173943); }
	}
}
