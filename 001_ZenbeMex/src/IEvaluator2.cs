/// <summary>
/// Evaluates a ControlContainer, with or without a PageLayout4, or returns one for an EvalSource.
/// </summary>
internal interface IEvaluator2
{
    bool Evaluate(ControlContainer container, PageLayout4 layout);

    bool Evaluate(ControlContainer container);

    ControlContainer Evaluate(EvalSource source);
}
