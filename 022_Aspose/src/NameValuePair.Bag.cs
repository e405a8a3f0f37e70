/// <summary>
/// Holds two read-only strings: n becomes Key and v becomes Value.
/// </summary>
internal sealed class NameValuePair
{
	#region --- Fields ---

	internal readonly string Key;

	internal readonly string Value;
	#endregion

	#region --- Constructors ---

	internal NameValuePair(string n, string v)
	{
		Key = n;
		Value = v;
	}
	#endregion
}
