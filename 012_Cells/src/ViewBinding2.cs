/// <summary>
/// Cell data of kind WebExtension holding an hlm binding. Attach copies a source's binding into a
/// new hlm tied to the owner's orn() manager and registers it there via avjw.
/// </summary>
sealed class ViewBinding2 : CellData
{

	[TrackedAttribute]
	private hlm binding;

	internal ViewBinding2(ShapeCollection2 collection, hlm binding)
		: base(collection, ShapeKind4.WebExtension, collection)
	{
		this.binding = binding;
	}

	internal hlm GetBinding()
	{
		return this.binding;
	}

	internal void Attach(ViewBinding2 source, CopyContext context)
	{
		// A null source, or a source without a binding, leaves this instance untouched.
		if (source == null || source.GetBinding() == null)
		{
			return;
		}
		base.CopyFrom(source, context);
		hlm copy = new hlm(this.GetOwner().GetManagers().orn(), this);
		copy.blpk(source.GetBinding(), context);
		this.binding = copy;
		this.GetOwner().GetManagers().orn().avjw(copy);
	}
}
