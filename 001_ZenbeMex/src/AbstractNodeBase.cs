/// <summary>
/// Abstract base whose only constructor is protected, so it is only instantiated through
/// subclasses.
/// </summary>
internal abstract class AbstractNodeBase
{
    protected AbstractNodeBase()
    {
    }
}
