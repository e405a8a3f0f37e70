/// <summary>
/// CallValidator passes the string to a handler loaded with an embedded resource stream and casts
/// its reply to bool; Normalize returns its input unchanged.
/// </summary>
internal sealed class DateTimeValidator
{
	internal static byte[] CachedBytes;

	public static bool CallValidator(string value)
	{
		return (bool)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "j?uL-5sRe8", new object[1] { value });
	}

	public static string Normalize(string value)
	{
		return value;
	}
}
