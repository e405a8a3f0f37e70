/// <summary>
/// Empty class with no fields or methods; instances carry no state.
/// </summary>
internal class NullPlaceholder
{
}
