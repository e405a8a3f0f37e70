/// <summary>
/// Checks a boolean value against a ValueKind3 kind and returns the outcome.
/// </summary>
internal interface IFlagChecker
{
    bool CheckFlag(ValueKind3 kind, bool value);
}
