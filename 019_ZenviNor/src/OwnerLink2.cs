/// <summary>
/// Links a TraceEntity owner and a ModelGraph descriptor, with a fixed schema string as its type
/// name. SetOwner also points the owner's line type back at this link, so it needs a non-null
/// value.
/// </summary>
internal class OwnerLink2 : ValueNode
{
	private TraceEntity owner;

	private ModelGraph descriptor;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetTypeName()
	{
		return "IFC2X2_FINAL";
	}

	public ModelGraph GetDescriptor()
	{
		return descriptor;
	}

	public void SetDescriptor(ModelGraph value)
	{
		descriptor = value;
	}

	public TraceEntity GetOwner()
	{
		return owner;
	}

	public void SetOwner(TraceEntity value)
	{
		owner = value;
		if (owner.GetLineType() != this)
		{
			owner.SetLineType(this);
		}
	}
}
