/// <summary>
/// A named, titled node with a summary that reports changes and accepts visitor sources of two
/// kinds.
/// </summary>
internal interface ISourcedNode : ISummary, ITitleHolder, INamedElement {

	bool HasChanges();

	void AddSource(IVisitor5 value);

	void AddSource(IEntityVisitor2 value);
}
