/// <summary>
/// Declares a visitor with nine Visit methods, one per node type, so adding a node type here
/// requires a matching method in every implementer.
/// </summary>
internal interface INodeVisitor2
{
	void VisitShape(OwnerRef2 node);
	void VisitTable(TableNode node);
	void VisitParagraph(ParagraphNode2 node);
	void VisitRun(RunNode node);
	void VisitField(FieldNode node);
	void VisitSection(PortSide node);
	void VisitStory(ContainerNode5 node);
	void VisitBookmark(PropertyBag node);
	void VisitComment(CommentNode node);
}
