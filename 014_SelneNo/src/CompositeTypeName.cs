/// <summary>
/// Represents a two-part name. Its display text joins the display names of xpo() and xpp() with a
/// decoded separator. It matches a store only when the store's parent is a Type node that the first
/// part matches and the store itself matches the second part.
/// </summary>
internal sealed class CompositeTypeName : alw
{
	[System.Runtime.CompilerServices.SpecialName]
	public override int Rank()
	{
		return 11;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string DisplayName()
	{
		string first = this.xpo().DisplayName();
		string separator = StringDecoder.DecodeString(312676365);
		return first + separator + this.xpp().DisplayName();
	}

	public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore store, string name)
	{
		IDocumentStore parent = store.__n168544f25bfbf12245078c99() as IDocumentStore;
		if (parent == null)
		{
			return false;
		}

		if (parent.__na97ec2dca934781ca0a53e05() == NodeKind.Type)
		{
			// The first part is checked against the parent with no name. The second part is
			// checked against the original store and name, so both levels must match.
			return this.xpo().__n0f2baddbce88d6ea26cd440a(parent, null) && this.xpp().__n0f2baddbce88d6ea26cd440a(store, name);
		}

		return false;
	}
}
