/*
 * Builds the prompt for a grammar check. It picks one of two instruction strings based on
 * ImproveStylistics, places it between a fixed prefix and suffix, and formats the result with one
 * looked-up argument.
 */
using ZenbeMex.AI;

internal sealed class AnthropicGrammarModel2 : AnthropicAiModel
{
    public AnthropicGrammarModel2() : base() { }

    internal override string BuildGrammarPrompt(CheckGrammarOptions options)
    {
        string instruction;
        // A null options object falls back to the second instruction, the same as
        // ImproveStylistics being false.
        if (options != null && options.ImproveStylistics)
        {
            instruction = StringTable2.Lookup(-2076739465);
        }
        else
        {
            instruction = StringTable2.Lookup(-2076738701);
        }
        return string.Format(StringTable2.Lookup(-2076738632) + instruction + StringTable2.Lookup(-2076738577), StringTable2.Lookup(-2076752308));
    }

    protected override string Name
    {
        get
        {
            return StringTable2.Lookup(-2076738297);
        }
    }
}
