/// <summary>
/// Visitor extension with eleven ReadChildren overloads, one for each argument type, and each
/// returns a bool. C# overload resolution picks the overload that matches the argument's static
/// type.
/// </summary>
internal interface IEntityVisitor2 : IVisitor2
{
	bool ReadChildren(IEditableStream args);

	bool ReadChildren(IItemCollection args);

	bool ReadChildren(dpz args);

	bool ReadChildren(CadEntity args);

	bool ReadChildren(ISourceSink args);

	bool ReadChildren(INamedText args);

	bool ReadChildren(ITitled4 args);

	bool ReadChildren(IPackageReader args);

	bool ReadChildren(ITextRunCollection args);

	bool ReadChildren(IErpCollection args);

	bool ReadChildren(Element3 args);
}
