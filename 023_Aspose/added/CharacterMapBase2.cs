/// <summary>
/// Base of the character maps; the maps built on it hold their tables and look-ups themselves, and
/// nothing calls a member through this type.
/// </summary>
internal abstract class CharacterMapBase2
{
}
