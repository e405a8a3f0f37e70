/*
 * Holds the AI model given at construction and the summarize options for a processor. The
 * constructor stores default options, and null is never stored afterwards, so GetOptions always
 * returns an options object.
 */
using ZenbeMex.LowCode;

internal sealed class SummaryContext : ZenbeMex.LowCode.ProcessorContext
{
    private ZenbeMex.AI.SummarizeOptions optionsInternal;

    private readonly ZenbeMex.AI.AiModel aiModelInternal;

    public SummaryContext(ZenbeMex.AI.AiModel model)
    {
        this.aiModelInternal = model;
        SetOptions(new ZenbeMex.AI.SummarizeOptions());
    }

    internal void SetOptions(ZenbeMex.AI.SummarizeOptions options)
    {
        // Null is ignored, so the options stored before, at first the defaults, stay in place.
        if (options != null)
            StoreOptions(options);
    }

    public ZenbeMex.AI.SummarizeOptions GetOptions()
    {
        return this.optionsInternal;
    }

    private void StoreOptions(ZenbeMex.AI.SummarizeOptions aiOptions)
    {
        this.optionsInternal = aiOptions;
    }

    internal ZenbeMex.AI.AiModel GetModel()
    {
        return this.aiModelInternal;
    }
}
