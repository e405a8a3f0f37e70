/*
 * Manages an image's layers as a tree stored in one flat array, where a group is a PaletteLayer
 * divider, then its contents, then a closing GroupLayer. GetGroupBounds and the bracket scans map
 * a group to the indices of its divider and its closer. Top-level views skip everything from a
 * divider up to its closer. Inserts expand a group into its whole span so it moves as a unit, and
 * removal cuts out the same span.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor;

internal sealed partial class NestedItemCollection
{
	internal NestedItemCollection(PsdImage2 image)
	{
		if (image == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923780756));
		}
		owner = image;
	}

	public ImageSource[] GetItems()
	{
		return FilterTopLevel(owner.GetChildren());
	}

	public ImageSource[] GetItems(GroupLayer group)
	{
		ArgumentChecks.EnsureOwner(group, owner);
		return FilterTopLevel(FlattenGroup(group, false));
	}

	public void AddItem(ImageSource item)
	{
		int position = owner.GetChildren().Length;
		ImageSource[] items = Expand(new ImageSource[] { item });
		// Appending at the end of the array places the item at top level after all groups.
		InsertRange(owner, position, items);
	}

	public void AddChild(GroupLayer group, ImageSource item)
	{
		ArgumentChecks.EnsureOwner(group, owner);
		// The group's own index is its closing layer, so inserting there appends the item at the
		// end of the group's contents.
		int position = FindIndex(group);
		ImageSource[] items = Expand(new ImageSource[] { item });
		InsertRange(owner, position, items);
	}

	public void InsertItem(int index, ImageSource item)
	{
		ImageSource[] current = GetItems();
		ArgumentChecks.CheckRange(index, current.Length);
		int position;
		if (index == 0)
		{
			position = 0;
		}
		else
		{
			// Inserts right after the previous top-level entry; if that entry is a group, its
			// index is the closer, so the item lands after the whole group.
			position = FindIndex(current[index - 1]) + 1;
		}
		ImageSource[] items = Expand(new ImageSource[] { item });
		InsertRange(owner, position, items);
	}

	public void InsertChild(GroupLayer group, int index, ImageSource item)
	{
		ArgumentChecks.EnsureOwner(group, owner);
		ImageSource[] current = GetItems(group);
		ArgumentChecks.CheckRange(index, current.Length);
		int position;
		if (index == 0)
		{
			// Index 0 inserts directly after the group's divider.
			position = GetGroupBounds(group)[0] + 1;
		}
		else
		{
			position = FindIndex(current[index - 1]) + 1;
		}
		ImageSource[] items = Expand(new ImageSource[] { item });
		InsertRange(owner, position, items);
	}

	public void Clear()
	{
		owner.SetChildren(new ImageSource[0]);
	}

	public void ClearGroup(GroupLayer group)
	{
		ArgumentChecks.EnsureOwner(group, owner);
		int[] range = GetGroupBounds(group);
		List<ImageSource> list = new List<ImageSource>();
		ImageSource[] layers = owner.GetChildren();
		for (int i = 0; i < layers.Length; i++)
		{
			// Keeps the divider (range[0]), the closer (range[1]) and everything outside them,
			// dropping only the contents.
			if (i <= range[0] || i >= range[1])
			{
				list.Add(layers[i]);
			}
		}
		group.GetOwner().SetChildren(list.ToArray());
	}

	public int IndexOf(ImageSource item)
	{
		return IndexOf(GetItems(), item);
	}

	public int IndexOf(GroupLayer group, ImageSource item)
	{
		ArgumentChecks.EnsureOwner(group, owner);
		return IndexOf(GetItems(group), item);
	}

	public int FindIndex(ImageSource item)
	{
		return IndexOf(owner.GetChildren(), item);
	}

	public bool Remove(ImageSource item)
	{
		// Only top-level items are removed here; nested items return false.
		if (IndexOf(item) < 0)
		{
			return false;
		}
		return RemoveFrom(owner, item);
	}

	public bool Remove(GroupLayer group, ImageSource item)
	{
		ArgumentChecks.EnsureOwner(group, owner);
		if (IndexOf(group, item) < 0)
		{
			return false;
		}
		return RemoveFrom(owner, item);
	}

	internal static ImageSource[] FlattenGroup(GroupLayer group, bool includeMarkers)
	{
		int[] range = new NestedItemCollection(group.GetOwner()).GetGroupBounds(group);
		// Example: a divider at 1 and a closer at 4 give contents starting at 2 with count 2; with
		// markers the start is 1 and the count is 4.
		int count = range[1] - (range[0] + 1);
		int start = range[0] + 1;
		if (includeMarkers)
		{
			start--;
			count += 2;
		}
		return Slice(group.GetOwner(), start, count);
	}

	internal int[] GetGroupBounds(GroupLayer group)
	{
		int end = FindIndex(group);
		int start = FindOpeningIndex(end, owner.GetChildren());
		return new int[2] { start, end };
	}

	internal int[] GetGroupBounds(PaletteLayer divider)
	{
		int start = FindIndex(divider);
		int end = FindClosingIndex(start, owner.GetChildren());
		return new int[2] { start, end };
	}

	private static int FindClosingIndex(int start, ImageSource[] layers)
	{
		int depth = 0;
		// Scans forward: each further divider opens a nesting level and each closer shuts one; the
		// closer met at depth 0 is the match. Returns -1 if there is none.
		for (int i = start + 1; i < layers.Length; i++)
		{
			ImageSource layer = layers[i];
			if (layer is PaletteLayer)
			{
				depth++;
				continue;
			}
			if (layer is GroupLayer)
			{
				if (depth == 0)
				{
					return i;
				}
				depth--;
			}
		}
		return -1;
	}

	private static int FindOpeningIndex(int end, ImageSource[] layers)
	{
		int depth = 0;
		// Mirror scan backward from a closer: closers deepen the level, and the divider met at
		// depth 0 is the match.
		for (int i = end - 1; i >= 0; i--)
		{
			ImageSource layer = layers[i];
			if (layer is PaletteLayer)
			{
				if (depth == 0)
				{
					return i;
				}
				depth--;
			}
			else if (layer is GroupLayer)
			{
				depth++;
			}
		}
		return -1;
	}

	private static void InsertRange(PsdImage2 target, int position, ImageSource[] items)
	{
		// Every item is checked before any is moved, so a failing check leaves the array
		// unchanged.
		for (int i = 0; i < items.Length; i++)
		{
			ArgumentChecks.EnsureNotReferenced(items[i], target);
		}
		for (int j = 0; j < items.Length; j++)
		{
			ImageSource item = items[j];
			// Items owned by another image are removed from it first.
			if (item.GetOwner() != null && item.GetOwner() != target)
			{
				RemoveFrom(item.GetOwner(), item);
			}
			target.InsertLayerAt(item, position);
			// Advancing the position keeps expanded spans in their original order.
			position++;
		}
	}

	private static ImageSource[] Expand(ImageSource[] items)
	{
		List<ImageSource> list = new List<ImageSource>();
		for (int i = 0; i < items.Length; i++)
		{
			ImageSource item = items[i];
			GroupLayer group = item as GroupLayer;
			if (group != null)
			{
				// A group contributes its divider, contents and closer, so the whole subtree
				// moves.
				list.AddRange(FlattenGroup(group, true));
			}
			else
			{
				list.Add(item);
			}
		}
		return list.ToArray();
	}

	private static ImageSource[] Slice(PsdImage2 image, int start, int count)
	{
		ImageSource[] layers = image.GetChildren();
		ImageSource[] result = new ImageSource[count];
		Array.Copy(layers, start, result, 0, count);
		return result;
	}

	private static bool RemoveFrom(PsdImage2 image, ImageSource item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923780784));
		}
		ImageSource[] layers = image.GetChildren();
		int index = IndexOf(layers, item);
		if (index < 0)
		{
			return false;
		}
		// A plain layer removes just its own index; a divider or a closer removes its whole group
		// span.
		int[] range = ((!(item is GroupLayer)) ? ((!(item is PaletteLayer)) ? new int[2] { index, index } : new NestedItemCollection(image).GetGroupBounds((PaletteLayer)item)) : new NestedItemCollection(image).GetGroupBounds((GroupLayer)item));
		int removed = range[1] - range[0] + 1;
		ImageSource[] remaining = new ImageSource[layers.Length - removed];
		Array.Copy(layers, 0, remaining, 0, range[0]);
		// Example: 6 layers with span [1,4] leave 2 slots; layer 0 is copied, then layer 5 goes to
		// slot 1.
		Array.Copy(layers, range[1] + 1, remaining, range[0], remaining.Length - range[0]);
		image.SetChildren(remaining);
		return layers.Length != remaining.Length;
	}

	private static int IndexOf(ImageSource[] layers, ImageSource item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923780827));
		}
		for (int i = 0; i < layers.Length; i++)
		{
			// Matching compares eluu() values, not references; a null item throws.
			if (layers[i].eluu() == item.eluu())
			{
				return i;
			}
		}
		return -1;
	}

	private static ImageSource[] FilterTopLevel(ImageSource[] layers)
	{
		List<ImageSource> list = new List<ImageSource>();
		for (int i = 0; i < layers.Length; i++)
		{
			ImageSource layer = layers[i];
			PaletteLayer divider = layer as PaletteLayer;
			if (divider != null)
			{
				int[] range = new NestedItemCollection(divider.GetOwner()).GetGroupBounds(divider);
				// Jumps to just before the closer, and the loop increment lands on it, so the
				// closer stands for the group. Example: [A, D, B, C, G, E] with D at 1 and G at 4
				// yields [A, G, E].
				i = i + (range[1] - range[0]) - 1;
			}
			else
			{
				list.Add(layer);
			}
		}
		return list.ToArray();
	}
}
