/// <summary>
/// Visitor contract with one Visit overload per element type; overload resolution picks the handler
/// from the argument's compile-time type.
/// </summary>
internal interface IElementVisitor
{
	void Visit(ContainerElement element);

	void Visit(SessionState3 element);

	void Visit(TableElement element);

	void Visit(ElementList2 element);

	void Visit(FieldElement9 element);

	void Visit(TextRun5 element);

	void Visit(BookmarkElement element);

	void Visit(FootnoteElement element);

	void Visit(ItemNode element);
}
