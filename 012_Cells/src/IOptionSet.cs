/// <summary>
/// Contract with an enabled getter and setter, an EvalContext apply and ValueKind options;
/// WithOptions returns another IOptionSet.
/// </summary>
internal interface IOptionSet
{
    bool IsEnabled();

    void IsEnabled(bool value);

    void Apply(EvalContext reg);

    ValueKind GetOptions();

    IOptionSet WithOptions(EvalContext reg);
}
