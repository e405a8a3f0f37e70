/// <summary>
/// Declares an empty sealed type with no fields, constructors or members.
/// </summary>
internal sealed class ResolverStub
{
}
