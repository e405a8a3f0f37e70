/// <summary>
/// Exposes one method that returns a description string for the implementing object.
/// </summary>
internal interface IDescribed2
{
    string GetDescription();
}
