/// <summary>
/// Pairs one character with a RunProperties instance created fresh for each holder.
/// </summary>
internal sealed class CharacterHolder
{
    internal RunProperties runProperties = new RunProperties();
    internal char character;
}
