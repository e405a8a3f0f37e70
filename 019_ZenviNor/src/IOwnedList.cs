/// <summary>
/// Returns the associated IStringList through GetOwner.
/// </summary>
internal interface IOwnedList
{
    IStringList GetOwner();
}
