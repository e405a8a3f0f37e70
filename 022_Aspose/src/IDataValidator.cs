/// <summary>
/// Single-method contract that returns whether a ValidationTarget passes validation.
/// </summary>
internal interface IDataValidator
{
    bool Validate(ValidationTarget target);
}
