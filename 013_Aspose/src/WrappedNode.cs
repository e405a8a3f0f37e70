/*
 * Puts an ImageSource in front of a clip region. The base is built from the given region's values,
 * or from nulls when there is none, and reads prefer Store's values over the base's.
 */
using System.Runtime.CompilerServices;

internal sealed partial class WrappedNode : ClipRegion
{
	public WrappedNode(ImageSource source, ClipRegion region)
		: base(region?.odf(), region?.odl(), region?.odq())
	{
		Store = source;
	}

	[SpecialName]
	public override NodeValue GetBinding()
	{
		if (!ImageSource.d(Store, out var binding))
		{
			return base.GetBinding();
		}
		return binding;
	}

	[SpecialName]
	public override void SetBinding(NodeValue binding)
	{
		// Both the base and Store get the new binding, so the fallback in GetBinding stays
		// consistent.
		base.SetBinding(binding);
		ImageSource.d(Store, binding);
	}

	[SpecialName]
	public override string GetLabel()
	{
		return Store.mlp() ?? base.GetLabel();
	}

	[SpecialName]
	public override void SetLabel(string label)
	{
		string value;
		Store.c(value = label);
		base.SetLabel(value);
	}
}
