/*
 * Returns the root of the source's content, edited in its structure when the source key equals one
 * of two table strings. Each edit works on the result of root.Copy() and walks a set path in which
 * FindChild checks exact child counts and node kinds. If any step does not match, the untouched
 * root is returned. Any exception is added to the source's warnings, and the plain root is
 * returned.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.XAttr;

internal sealed class ContentRefResolver
{
	[Injected]
	private readonly ContextSource source;

	public ContentRefResolver(ContextSource source)
	{
		this.source = source;
	}

	public LayoutNode2 ResolveContent()
	{
		try
		{
			string key = source.GetKey();
			if (key == StringTable.Get(1247157419))
			{
				return RemoveShadingEntries(source.GetContent().GetRoot());
			}
			if (key == StringTable.Get(1247154550))
			{
				return TrimSpacing(source.GetContent().GetRoot());
			}
			return source.GetContent().GetRoot();
		}
		catch (Exception ex)
		{
			source.GetWarnings().Add(ex);
			return source.GetContent().GetRoot();
		}
	}

	private static LayoutNode2 RemoveShadingEntries(LayoutNode2 root)
	{
		LayoutNode2 copy = (LayoutNode2)root.Copy();
		Shading2 shading = (Shading2)FindChild(copy.Children2(), 7, 4, NodeKind.Shading);
		if (shading == null || shading.Entries().Count != 20)
		{
			return root;
		}
		// Removal runs from the highest index down, so earlier removals do not shift later
		// targets; 20 entries become 16.
		shading.Entries().RemoveAt(14);
		shading.Entries().RemoveAt(13);
		shading.Entries().RemoveAt(7);
		shading.Entries().RemoveAt(6);
		return copy;
	}

	private static LayoutNode2 TrimSpacing(LayoutNode2 root)
	{
		LayoutNode2 copy = (LayoutNode2)root.Copy();
		Repeat repeat = (Repeat)FindChild(copy.Children2(), 7, 6, NodeKind.Repeat);
		if (repeat == null)
		{
			return root;
		}
		LayoutNode2 group = (LayoutNode2)FindChild(repeat.Items(), 2, 0, NodeKind.Group);
		if (group == null)
		{
			return root;
		}
		LayoutNode2 innerGroup = (LayoutNode2)FindChild(group.Children2(), 7, 5, NodeKind.Group);
		if (innerGroup == null)
		{
			return root;
		}
		Spacing2 spacing = (Spacing2)FindChild(innerGroup.Children2(), 6, 5, NodeKind.Spacing);
		if (spacing == null || spacing.Values().Count != 6)
		{
			return root;
		}
		// Of the six values, only the last one remains.
		spacing.Values().RemoveRange(0, 5);
		return copy;
	}

	private static Element3 FindChild(System.Collections.Generic.List<Element3> children, int expectedCount, int index, NodeKind kind)
	{
		if (children.Count != expectedCount)
		{
			return null;
		}
		Element3 child = children[index];
		if (child.Kind() != kind)
		{
			return null;
		}
		return child;
	}
}
