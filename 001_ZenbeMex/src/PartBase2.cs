/// <summary>
/// Empty abstract base whose only member is a protected constructor.
/// </summary>
internal abstract class PartBase2
{
    protected PartBase2()
    {
    }
}
