/*
 * Pairs an AI model, fixed at construction, with grammar-check options that callers can swap out
 * later.
 */
using ZenbeMex.AI;
using ZenbeMex.LowCode;
using System.Diagnostics;

internal sealed class GrammarCheckProcessor : ProcessorContext
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    CheckGrammarOptions grammarOptions;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly AiModel aiModel;

    public GrammarCheckProcessor(AiModel model)
    {
        aiModel = model;
        // Default options are installed here, so the getter has a value before any caller supplies
        // one.
        SetGrammarOptions(new CheckGrammarOptions());
    }

    internal void SetGrammarOptions(CheckGrammarOptions options)
    {
        // A null argument is ignored, and the previously stored options stay in effect.
        if (options != null)
        {
            StoreGrammarOptions(options);
        }
    }

    public CheckGrammarOptions GetGrammarOptions()
    {
        return grammarOptions;
    }

    void StoreGrammarOptions(CheckGrammarOptions options)
    {
        grammarOptions = options;
    }

    internal AiModel GetAiModel()
    {
        return aiModel;
    }
}
