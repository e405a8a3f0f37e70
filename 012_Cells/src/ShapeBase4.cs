/// <summary>
/// Subclasses supply the scale; the descriptor is fixed at construction.
/// </summary>
internal abstract class ShapeBase4
{
	[Tracked]
	private Descriptor descriptor;

	internal abstract float ComputeScale();

	internal ShapeBase4(Descriptor seekStopBase)
	{
		this.descriptor = seekStopBase;
	}

	internal Descriptor GetDescriptor()
	{
		return this.descriptor;
	}
}
