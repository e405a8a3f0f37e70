/// <summary>
/// Record that tags itself BLOCKVISIBILITYGRIP and dispatches visitors to VisitRecord97.
/// </summary>
[Tag]
internal sealed class BlockVisibilityGrip : BlockElementBase
{
	public BlockVisibilityGrip()
	{
		SetObjectType(ObjectType.BLOCKVISIBILITYGRIP);
	}

	internal override void Accept(RecordVisitor visitor)
	{
		visitor.VisitRecord97(this);
	}
}
