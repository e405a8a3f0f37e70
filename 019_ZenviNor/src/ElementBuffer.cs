/*
 * Holds a fixed-size list of Variant2 slots, backed by an EntityList2 when the cache node reports
 * items and by a plain array otherwise. The parent link and the count are stored only as callers
 * set them and are not tied to the list's length.
 */
using System.Collections.Generic;

internal sealed class ElementBuffer
{
	private ElementBuffer parent;
	private IList<Variant2> items;
	private int count;

	public ElementBuffer(int entityCount, CacheNode cacheNode)
	{
		if (cacheNode.HasItems())
		{
			SetItems(new EntityList2(entityCount, cacheNode));
		}
		else
		{
			SetItems(new Variant2[entityCount]);
		}
	}

	public ElementBuffer GetParent()
	{
		return parent;
	}

	public void SetParent(ElementBuffer value)
	{
		parent = value;
	}

	public IList<Variant2> GetItems()
	{
		return items;
	}

	private void SetItems(IList<Variant2> value)
	{
		items = value;
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	/// <summary>
	/// Uses Array.Copy when both lists are arrays and EntityList2.CopyRange when both are
	/// EntityList2. Mixed backings fall back to copying one element at a time, which copies nothing
	/// when cnt is zero or negative.
	/// </summary>
	public static void CopyElements(IList<Variant2> src, int srcOffset, IList<Variant2> dst, int dstOffset, int cnt)
	{
		if (src is Variant2[] && dst is Variant2[])
		{
			System.Array.Copy(
				(Variant2[]) src,
				srcOffset,
				(Variant2[]) dst,
				dstOffset,
				cnt);
			return;
		}

		if (src is EntityList2 && dst is EntityList2)
		{
			EntityList2.CopyRange((EntityList2) src, srcOffset, (EntityList2) dst, dstOffset, cnt);
			return;
		}

		while (cnt-- > 0)
		{
			dst[dstOffset++] = src[srcOffset++];
		}
	}
}
