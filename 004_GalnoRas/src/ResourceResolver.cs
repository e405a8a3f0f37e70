internal static class ResourceResolver
{
	public static int Resolve(string productName)
	{
		return (int) ResourceLoader5.GetInstance().InvokeMember(ResourceLoader5.GetTarget(), "'VD\"hR@'I'", new object[] { productName });
	}

	public static int Resolve(int productUid)
	{
		return (int) ResourceLoader5.GetInstance().InvokeMember(ResourceLoader5.GetTarget(), "LS(31R@'I(", new object[] { productUid });
	}

	/// <summary>
	/// A nullable argument selects this overload, and a null value is passed on as a null element.
	/// A plain int picks Resolve(int).
	/// </summary>
	public static int Resolve(int? productReleaseUid)
	{
		return (int) ResourceLoader5.GetInstance().InvokeMember(ResourceLoader5.GetTarget(), "OIr/:R@'I.", new object[] { productReleaseUid });
	}
}
