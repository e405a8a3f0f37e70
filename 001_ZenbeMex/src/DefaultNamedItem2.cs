/// <summary>
/// Passes the fixed string "TR" to the NamedBase2 constructor and adds nothing else.
/// </summary>
internal sealed class DefaultNamedItem2 : NamedBase2
{
    internal DefaultNamedItem2() 
        : base("TR")
    { }
}
