/// <summary>
/// Holds a set of text values.
/// </summary>
internal sealed class TextBundle
{
    /// <summary>
    /// There are twelve independent string slots with no checks; callers read and write them
    /// directly.
    /// </summary>
    internal string TextSlot01;
    internal string TextSlot02;
    internal string TextSlot03;
    internal string TextSlot04;
    internal string TextSlot05;
    internal string TextSlot06;
    internal string TextSlot07;
    internal string TextSlot08;
    internal string TextSlot09;
    internal string TextSlot10;
    internal string TextSlot11;
    internal string TextSlot12;

    public TextBundle()
    {
    }

    internal TextBundle Clone()
    {
        // MemberwiseClone makes a shallow copy, and since strings are immutable, reassigning a
        // slot on the clone leaves the original unchanged.
        return (TextBundle) MemberwiseClone();
    }
}
