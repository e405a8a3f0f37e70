/// <summary>
/// A color source node that forwards evaluation to an optional inner source and yields
/// ColorValue.Empty without one. Cloning clones the inner node before copying base state, SetChild
/// replaces the inner node, and IsEmpty reports whether one is set.
/// </summary>
internal sealed class DelegatingNode : ColorSource
{
	private ColorSource inner;

	protected override ColorValue Evaluate(ColorContext context)
	{
		if (this.GetInner() != null)
		{
			return this.GetInner().Resolve(context, null);
		}
		return ColorValue.Empty;
	}

	public override ColorSource CloneNode()
	{
		DelegatingNode node = new DelegatingNode();
		if (this.GetInner() != null)
		{
			node.SetInner(this.GetInner().CloneNode());
		}
		this.CopyStateTo(node);
		return node;
	}

	public override ColorKind NodeKind()
	{
		return ColorKind.Indirect;
	}

	public override void SetChild(ColorSource child)
	{
		this.SetInner(child);
	}

	internal ColorSource GetInner()
	{
		return this.inner;
	}

	internal void SetInner(ColorSource value)
	{
		this.inner = value;
	}

	internal override bool IsEmpty()
	{
		return this.inner == null;
	}
}
