/// <summary>
/// Stores a rule together with the cache associated with it.
/// </summary>
internal sealed class ListTemplate2
{
	/// <summary>
	/// Both references are stored exactly as given; the constructor does not check them for null.
	/// </summary>
	readonly ScopedRule primary;
	readonly ObjectCache secondary;


	/// <summary>
	/// Initializes a new instance of the <see cref="ListTemplate2"/> class.
	/// </summary>
	/// <param name="aPrimary">Rule.</param>
	/// <param name="aSecondary">Cache.</param>
	internal ListTemplate2(ScopedRule aPrimary, ObjectCache aSecondary)
	{
		this.primary = aPrimary;
		this.secondary = aSecondary;
	}


	internal ScopedRule GetPrimary()
	{
		return this.primary;
	}

	internal ObjectCache GetSecondary()
	{
		return this.secondary;
	}
}
