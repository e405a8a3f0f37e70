/// <summary>
/// Sorts CharacterGroup values into two fixed sets: IsFirstGroup accepts three groups and
/// IsSecondGroup eight, and no group is in both.
/// </summary>
internal static class CodeRangeChecks
{
    internal static bool IsFirstGroup(CharacterGroup group)
    {
        switch (group)
        {
            case CharacterGroup.Hebrew:
            case CharacterGroup.Arabic:
            case CharacterGroup.Syriac:
                return true;
            // Every other group, including values not named in the enum, gives false.
            default:
                return false;
        }
    }

    internal static bool IsSecondGroup(CharacterGroup group)
    {
        switch (group)
        {
            case CharacterGroup.EnglishGeneral:
            case CharacterGroup.EnglishInternationalAlphabet5:
            case CharacterGroup.NoInvalidCharactersBeforeEnd:
            case CharacterGroup.AsciiGraphicCharacters:
            case CharacterGroup.StrictEnd:
            case CharacterGroup.EnglishInternationalAlphabet5_2:
            case CharacterGroup.ExtendedGraphicCharacters:
            case CharacterGroup.ExtendedStrictEnd:
                return true;
            // Groups outside this list, such as Hebrew, give false here as well.
            default:
                return false;
        }
    }
}
