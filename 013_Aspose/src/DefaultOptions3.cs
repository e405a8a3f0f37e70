/// <summary>
/// Sealed class with no members, so it carries neither state nor behavior.
/// </summary>
internal sealed class DefaultOptions3
{
    
   
}
