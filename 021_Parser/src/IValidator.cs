/// <summary>
/// Contract for a true-or-false check on a string value.
/// </summary>
internal interface IValidator
{
    bool IsValid(string value);
}
