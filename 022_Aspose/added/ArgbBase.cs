/// <summary>
/// The common type of its implementers; they take nothing from it.
/// </summary>
internal interface ArgbBase
{
}
