/// <summary>
/// Checks the characters of names.
/// </summary>
internal sealed class NameValidator
{
  /// <summary>Checks whether a character may stand at the given place of a name.</summary>
  /// <param name="c">The character.</param>
  /// <param name="isFirst">Whether the character is the first one of the name.</param>
  /// <returns><c>true</c> if the character is allowed there.</returns>
  internal static bool IsValidNameChar(char c, bool isFirst)
  {
    switch (c)
    {
      case '#':
      case '$':
      case '@':
        return !isFirst;
      case '_':
        return true;
    }

    if (!isFirst && TextUtilities.IsAsciiDigit(c))
    {
      return true;
    }

    return TextUtilities.IsAsciiLetter(c) || char.IsLetter(c);
  }

  /// <summary>Checks whether a name holds a character that is not allowed.</summary>
  /// <param name="name">The name.</param>
  /// <returns><c>true</c> if a character is not allowed; <c>false</c> for a valid, null or empty name.</returns>
  internal static bool HasInvalidName(string name)
  {
    if (string.IsNullOrEmpty(name))
    {
      return false;
    }

    for (int i = 0; i < name.Length; i++)
    {
      if (!IsValidNameChar(name[i], i == 0))
      {
        return true;
      }
    }

    return false;
  }
}
