/// <summary>
/// Resolves an object from a ResolveContext.
/// </summary>
internal interface IValueResolver
{
    object Resolve(ResolveContext context);
}
