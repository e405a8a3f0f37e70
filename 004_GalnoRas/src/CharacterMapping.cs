/// <summary>
/// Builds a static table of four integer-to-integer pairs once, in the static constructor.
/// </summary>
internal sealed class CharacterMapping : CharacterClass
{
    private static readonly IntDictionary Mappings;

    static CharacterMapping()
    {
        Mappings = new IntDictionary();
        Mappings.Add(61623, 8226);
        Mappings.Add(0, 32);
        Mappings.Add(8899, 8746);
        Mappings.Add(8901, 8729);
    }
}
