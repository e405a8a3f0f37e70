/// <summary>
/// A value read from text: IsValidName parses and keeps the text, and tells whether it was accepted.
/// </summary>
internal abstract class NameValidator
{
    internal abstract bool IsValidName(string name);
}
