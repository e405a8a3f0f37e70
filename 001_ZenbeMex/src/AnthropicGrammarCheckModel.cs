/// <summary>
/// Supplies a name from the string table and a grammar prompt that joins table strings around one
/// instruction, chosen by options.ImproveStylistics (null options take the plain one), then formats
/// one more table string into it.
/// </summary>
internal sealed class AnthropicGrammarCheckModel : ZenbeMex.AI.AnthropicAiModel
{
    public AnthropicGrammarCheckModel()
    {
    }

    internal override string BuildGrammarPrompt(ZenbeMex.AI.CheckGrammarOptions options)
    {
        string instructions = ((options == null || !options.ImproveStylistics) ? StringTable.GetString(1247174344) : StringTable.GetString(1247174604));
        return string.Format(StringTable.GetString(1247174293) + instructions + StringTable.GetString(1247174212), StringTable.GetString(1247173081));
    }

    protected override string Name
    {
        get
        {
            return StringTable.GetString(1247173916);
        }
    }
}
