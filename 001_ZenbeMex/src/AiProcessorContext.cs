/*
 * Holds an AI model fixed at construction and a language that callers can replace at any time; the
 * language keeps its default value until SetLanguage runs.
 */
using ZenbeMex.AI;
using ZenbeMex.LowCode;

internal sealed class AiProcessorContext : ProcessorContext
{
    private Language mLanguage;
    private readonly AiModel mModel;

    public AiProcessorContext(AiModel model)
    {
        mModel = model;
    }

    public Language GetLanguage()
    {
        return mLanguage;
    }

    public void SetLanguage(Language language)
    {
        mLanguage = language;
    }

    internal AiModel GetModel()
    {
        return mModel;
    }
}
