/// <summary>
/// Contract that maps one bool value to another through Filter.
/// </summary>
internal interface IFlagFilter
{
    bool Filter(bool value);
}
