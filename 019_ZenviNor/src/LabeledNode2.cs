/// <summary>
/// A keyed style node that owns a header collection and a wrapped source block, both created in the
/// constructor with this node. Its display name is built from its key and that source block.
/// </summary>
internal sealed class LabeledNode2 : ComponentBase, IKeyedObject, IStyleInfo
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ObjectCollection headerCollection;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private WrappedSourceBlock sourceBlock;
	/// <summary>
	/// Passes the fixed value 6 to the base constructor.
	/// </summary>
	public LabeledNode2(XmlBindingContext context, IStyleInfo parent) : base(context, parent, 6)
	{
		headerCollection = new ObjectCollection(this);
		sourceBlock = new WrappedSourceBlock(this);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return string.Format(ResourceStrings2.GetString(-923509387), GetKey(), GetOwner2());
	}
	[System.Runtime.CompilerServices.SpecialName]
	public string GetKey()
	{
		// With an empty header collection the key is a fixed resource string; otherwise that
		// string is combined with the header collection through a second format string.
		if (headerCollection.CountItems() == 0)
		{
			return ResourceStrings2.GetString(-923509437);
		}
		return string.Format(ResourceStrings2.GetString(-923333542), ResourceStrings2.GetString(-923509437), GetHeader());
	}
	[System.Runtime.CompilerServices.SpecialName]
	public IStringList GetOwner2()
	{
		return sourceBlock;
	}
	public ObjectCollection GetHeader()
	{
		return headerCollection;
	}
}
