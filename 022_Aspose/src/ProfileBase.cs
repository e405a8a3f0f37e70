/// <summary>
/// Abstract class with no members beyond a protected parameterless constructor.
/// </summary>
internal abstract class ProfileBase
{
    protected ProfileBase()
    {
    }
}
