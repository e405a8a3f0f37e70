/// <summary>
/// Base of the classes built on it; they hold their own state and work, and nothing calls a member through
/// this type.
/// </summary>
internal abstract class FilterBase3
{
}
