/// <summary>
/// A PrefixMatcher2 whose constructor fills the inherited prefixes list with three StringTable
/// strings.
/// </summary>
internal sealed class KnownPrefixMatcher : PrefixMatcher2
{
	public KnownPrefixMatcher()
	{
		this.prefixes = new System.Collections.Generic.List<string>
			{
			    StringTable.GetString(1523056256),
                StringTable.GetString(1523054961), 
                StringTable.GetString(1523054947)
			};
	}
}
