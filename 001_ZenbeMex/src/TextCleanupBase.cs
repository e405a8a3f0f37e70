/// <summary>
/// Base for cleanup steps that subclasses run through Process. ClearFormatting first drops runs
/// whose eqju() is 0 from the context's text frame, then calls the operation's ablv, and last
/// resets the context through cfgf(null).
/// </summary>
internal abstract class TextCleanupBase
{
    internal abstract void Process(
        OperationBase2 operation,
        StrategySelector selector);

    protected void ClearFormatting(
        OperationBase2 operation)
    {
        RemoveEmptyFigures(operation.evpu());

        operation.ablv();
        operation.evpu().cfgf(null);
    }

    private void RemoveEmptyFigures(OperationContext context)
    {
        var textFrame = context.cfgi();
        var runs = textFrame.ezkr().ciov().cmct();

        // Walking from the end keeps the indices of runs not yet visited valid when one is
        // removed.
        for (int i = runs.Count - 1; i >= 0; --i)
        {
            if (runs[i].eqju() == 0)
            {
                runs.RemoveAt(i);
            }
        }
    }
}
