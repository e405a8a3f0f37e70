/// <summary>
/// Contract with a single parameterless IsValid method that returns a bool.
/// </summary>
internal interface IValidatable
{
    bool IsValid();
}
