/// <summary>
/// Single-character strings for an opening parenthesis and the backspace control character, each
/// built once when the class is initialized.
/// </summary>
internal static class SpecialChars
{
	internal static readonly string OpenParen = '('.ToString();

	internal static readonly string Backspace = '\b'.ToString();
}
