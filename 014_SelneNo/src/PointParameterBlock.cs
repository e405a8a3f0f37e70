/// <summary>
/// Sets the BLOCKBASEPOINTPARAMETER style on construction and routes visitors to VisitRecord89.
/// </summary>
[Tag]
internal sealed class PointParameterBlock : ItemListBase
{
	public PointParameterBlock()
	{
		SetStyleRef(ObjectType.BLOCKBASEPOINTPARAMETER);
	}
	internal override void AcceptRecord(RecordVisitor a)
	{
		a.VisitRecord89(this);
	}
}
