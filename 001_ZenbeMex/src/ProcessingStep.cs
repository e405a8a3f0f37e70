/// <summary>
/// Abstract base whose subclasses must report an integer priority through GetPriority.
/// </summary>
internal abstract class ProcessingStep
{
    public abstract int GetPriority();
    protected ProcessingStep()
    {
    }
}
