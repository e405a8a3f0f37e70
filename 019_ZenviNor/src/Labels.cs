/// <summary>
/// Returns the name label text from the resource string table.
/// </summary>
internal sealed class Labels
{
	public static string GetNameText()
	{
		return ResourceStrings2.GetString(-923718190);
	}
}
