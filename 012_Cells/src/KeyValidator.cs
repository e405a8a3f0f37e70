/// <summary>
/// Validates a CodeSpec, returning true or false.
/// </summary>
internal interface KeyValidator
{
    bool Validate(CodeSpec spec);
}
