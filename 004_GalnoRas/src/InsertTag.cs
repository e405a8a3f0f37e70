/// <summary>
/// Element named by the constant "ins"; cloning makes a new InsertTag and passes both contexts,
/// with a null array, to NamedItemCollection2.bebb.
/// </summary>
internal sealed class InsertTag : CitationElement {
	public const string TagName = "ins";

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName2()
	{
	    return TagName;
	}

	public override DocumentNode __n1ecfacae89305e9d8fee15be() {
		InsertTag clone = new InsertTag();
		NamedItemCollection2.bebb(GetContext(), clone.GetContext(), (string[]) null);
		return clone;
	}
}
