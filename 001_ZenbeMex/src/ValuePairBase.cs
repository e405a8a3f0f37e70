/// <summary>
/// Abstract base giving subclasses two assembly-visible int fields, PrimaryValue and
/// SecondaryValue.
/// </summary>
internal abstract class ValuePairBase
{
    internal int PrimaryValue;

    internal int SecondaryValue;

    protected ValuePairBase()
    {
    }
}
