/*
 * Holds two single-character strings, each built once as a static field.
 */
namespace ZenbeMex.Drawing
{
	internal static class OleConstants
	{
		internal static readonly string OpenParenthesis = '('.ToString();
		internal static readonly string CloseBracket = ((char)0x0008).ToString();
	}
}
