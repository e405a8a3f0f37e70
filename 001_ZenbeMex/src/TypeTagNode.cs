/// <exclude/>
internal sealed class TypeTagNode : LayoutContext8
{
	///<inheritdoc/>
	public TypeTagNode(ParagraphBoundsGroup group) : base(group) { }
	///<inheritdoc/>
	public override LayoutKind GetKind() => LayoutKind.Paragraph;
}
