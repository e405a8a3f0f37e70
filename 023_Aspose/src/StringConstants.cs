/// <summary>
/// Exposes five fixed texts, each looked up in ResourceStrings by its own key.
/// </summary>
internal sealed class StringConstants
{
	internal StringConstants()
	{
	}

	/// <summary>
	/// Each call performs a new lookup, and nothing is cached here.
	/// </summary>
	public static string GetFirstText()
	{
		return ResourceStrings.GetString(-1405719314);
	}

	public static string GetSecondText()
	{
		return ResourceStrings.GetString(-1405719308);
	}

	public static string GetThirdText()
	{
		return ResourceStrings.GetString(-1405643440);
	}

	public static string GetFourthText()
	{
		return ResourceStrings.GetString(-1405643418);
	}

	public static string GetFifthText()
	{
		return ResourceStrings.GetString(-1405643412);
	}
}
