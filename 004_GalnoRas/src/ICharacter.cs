/// <summary>
/// Character node linked to neighbouring nodes through next and previous references.
/// </summary>
internal interface ICharacter
{
    char GetValue();

    ICharacter GetNext();

    ICharacter GetPrevious();
}
