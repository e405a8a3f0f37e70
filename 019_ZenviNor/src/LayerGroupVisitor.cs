using System.Collections.Generic;

/// <summary>
/// Visits layers while keeping track of the enclosing layer groups.
/// </summary>
internal sealed class LayerGroupVisitor : rjy
{
	/// <summary>
	/// The top of the stack is the innermost group that is currently open.
	/// </summary>
	private readonly Stack<goa> groupStack;

	/// <summary>
	/// Initializes a new instance of the <see cref="LayerGroupVisitor"/> class.
	/// </summary>
	/// <param name="image">The image.</param>
	/// <param name="options">The options.</param>
	/// <param name="context">The context.</param>
	public LayerGroupVisitor(adm image, sug options, rpd context) : base(image, options, context)
	{
		groupStack = new Stack<goa>();
	}

	/// <inheritdoc/>
	public override void VisitImage()
	{
		base.VisitImage();
		dhet().aecb().dvnf(dhet().aebo());
	}

	/// <inheritdoc/>
	public override void VisitLayer(oje layer)
	{
		dhev().apjt(dheu().__nc03844e5bc0275060f373ade());
		// Peek requires an open group, so a layer must not be visited before EnterGroup has pushed
		// one.
		dhev().apjv(groupStack.Peek());
		dhev().VisitLayer(layer);
		dheu().__n4b593481805b29641cb46efa(layer);
		// LeaveGroup runs for every visited layer, but it pops only when that layer maps to a
		// group.
		LeaveGroup(layer);
	}

	/// <inheritdoc/>
	protected override void EnterGroup(etx layer)
	{
		goa group = dheu().didt(layer);
		if (group != null)
		{
			if (groupStack.Count > 0)
			{
				List<vla> parentItems = groupStack.Peek().bjtj();
				List<vla> groupItems = group.bjtj();
				// The parent's items are combined into the nested group before it becomes the
				// innermost group.
				bnf.akoy(parentItems, groupItems);
			}
			groupStack.Push(group);
		}
	}

	/// <inheritdoc/>
	protected override void LeaveGroup(etx layer)
	{
		goa group = dheu().didt(layer);
		if (group != null)
		{
			groupStack.Pop();
		}
	}
}
