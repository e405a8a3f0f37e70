/// <summary>
/// A CSS hash token with a name and a flag. ToString puts "#" before the name.
/// </summary>
internal sealed class HashSelector : NamedOwnedComponent
{
	private readonly bool isHash;

	public HashSelector(SubstringView source, string name, bool isHash)
		: base(source, name)
	{
		this.isHash = isHash;
	}

	public override CssTokenType Shape() => CssTokenType.HashToken;

	public bool IsHash() => this.isHash;

	public override string ToString() => "#" + this.GetName();
}
