using System.Text;

/// <summary>
/// Text encodings.
/// </summary>
internal static class TextEncodings3
{
	/// <summary>
	/// The UTF-8 encoding.
	/// </summary>
	public static readonly Encoding Utf8Encoding = Encoding.UTF8;
}
