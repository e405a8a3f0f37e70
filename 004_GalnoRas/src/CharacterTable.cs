/// <summary>
/// Holds one shared integer-to-integer lookup table, filled by the static constructor, which runs
/// before the class is first used. The table maps each of the eleven consecutive codes 8192 through
/// 8202 to the single value 32, and holds no other entries.
/// </summary>
internal sealed class CharacterTable : CharacterClass
{
    private static readonly IntDictionary spaceCodes;
    static CharacterTable()
    {
        CharacterTable.spaceCodes = new IntDictionary();
        CharacterTable.spaceCodes.Add(8192, 32);
        CharacterTable.spaceCodes.Add(8193, 32);
        CharacterTable.spaceCodes.Add(8194, 32);
        CharacterTable.spaceCodes.Add(8195, 32);
        CharacterTable.spaceCodes.Add(8196, 32);
        CharacterTable.spaceCodes.Add(8197, 32);
        CharacterTable.spaceCodes.Add(8198, 32);
        CharacterTable.spaceCodes.Add(8199, 32);
        CharacterTable.spaceCodes.Add(8200, 32);
        CharacterTable.spaceCodes.Add(8201, 32);
        CharacterTable.spaceCodes.Add(8202, 32);
    }
}
