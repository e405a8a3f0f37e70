/*
 * Maps each ErrorKind to a message by using its integer value as an index into a fixed string
 * array.
 */
using System.Text;

internal sealed class ErrorTexts
{
	public static string[] ErrorMessages = new string[]
	{
		ResourceStrings2.GetString(-922801656),
		ResourceStrings2.GetString(-922795126),
		ResourceStrings2.GetString(-922795119),
		ResourceStrings2.GetString(-922795112),
		ResourceStrings2.GetString(-922795153),
		ResourceStrings2.GetString(-922795146),
		ResourceStrings2.GetString(-922795139),
		ResourceStrings2.GetString(-922795153),
		Encoding.Default.GetString(new byte[] { 255, 255 })
	};

	/// <summary>
	/// A kind outside the array's range throws IndexOutOfRangeException.
	/// </summary>
	public static string GetMessage(ErrorKind kind)
	{
		return ErrorTexts.ErrorMessages[(int)kind];
	}
}
