/*
 * Holds a container kind, a mode and an array of uie items for a DepthNode built with handler key
 * 70. CreateState returns the kind and ApplyState replaces it; the kind starts at 0 and the mode
 * at a fixed numeric value. Mode and items are plain fields with no checks.
 */
using ZenviNor.FileFormats.Cad;

internal sealed partial class TypeDescriptor2 : DepthNode
{
	public TypeDescriptor2() : base((HandlerKey)70)
	{
		this.kind = (DepthNode.ContainerKind)0;
		this.mode = (TypeDescriptor2.TypeMode)1414483526;
	}

	public override DepthNode.ContainerKind CreateState()
	{
		return this.kind;
	}

	public override void ApplyState(DepthNode.ContainerKind value)
	{
		this.kind = value;
	}

	public TypeDescriptor2.TypeMode GetMode()
	{
		return this.mode;
	}

	public void SetMode(TypeDescriptor2.TypeMode value)
	{
		this.mode = value;
	}

	public uie[] GetItems()
	{
		return this.items;
	}

	public void SetItems(uie[] value)
	{
		this.items = value;
	}

	private DepthNode.ContainerKind kind;

	private TypeDescriptor2.TypeMode mode;

	private uie[] items;
}
