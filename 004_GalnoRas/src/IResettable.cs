/// <summary>
/// Declares a single parameterless Reset call.
/// </summary>
internal interface IResettable
{
    void Reset();
}
