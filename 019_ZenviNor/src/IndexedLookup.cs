/*
 * Resolves an element's position to an item in a fixed array. The mapping type string picks which
 * of three caller-supplied indices to use. The reference type string decides whether that index is
 * used directly or looked up through the indices array. GetItemAt chains ResolveIndex and GetItem.
 */
using ZenviNor.FileFormats.Fbx;

internal sealed class IndexedLookup<T0> : vck
{
	private readonly string mappingType;

	private readonly string referenceType;

	private readonly T0[] items;

	private readonly int[] indices;

	public IndexedLookup(T0[] items, int[] indices, string mappingType, string referenceType)
	{
		this.indices = indices;
		this.mappingType = mappingType;
		this.referenceType = referenceType;
		this.items = items;
	}

	/// <summary>
	/// Any mapping type outside the four recognised values throws the exception at the end. So does
	/// a reference type outside the two recognised ones, under any mapping type except the one that
	/// returns 0.
	/// </summary>
	public int ResolveIndex(int primaryIndex, int secondaryIndex, int tertiaryIndex)
	{
		string text = mappingType;
		// Two different mapping type values both select primaryIndex.
		if (text == ResourceStrings2.GetString(-923365055) || text == ResourceStrings2.GetString(-923365039))
		{
			string text2 = referenceType;
			if (text2 == ResourceStrings2.GetString(-923365090))
			{
				return primaryIndex;
			}
			if (text2 == ResourceStrings2.GetString(-923364639))
			{
				// Indirect lookups need the indices array to cover the chosen index, otherwise the
				// array access throws IndexOutOfRangeException.
				return indices[primaryIndex];
			}
		}
		else if (text == ResourceStrings2.GetString(-923365086))
		{
			string text2 = referenceType;
			if (text2 == ResourceStrings2.GetString(-923365090))
			{
				return secondaryIndex;
			}
			if (text2 == ResourceStrings2.GetString(-923364639))
			{
				return indices[secondaryIndex];
			}
		}
		else if (text == ResourceStrings2.GetString(-923365070))
		{
			string text2 = referenceType;
			if (text2 == ResourceStrings2.GetString(-923365090))
			{
				return tertiaryIndex;
			}
			if (text2 == ResourceStrings2.GetString(-923364639))
			{
				return indices[tertiaryIndex];
			}
		}
		else if (text == ResourceStrings2.GetString(-923365108))
		{
			// This mapping type ignores all three indices and the reference type, and always
			// resolves to item 0.
			return 0;
		}
		throw new FbxImageException(ResourceStrings2.GetString(-923364611));
	}

	public T0 GetItem(int index)
	{
		return items[index];
	}

	public T0 GetItemAt(int primaryIndex, int secondaryIndex, int tertiaryIndex)
	{
		return GetItem(ResolveIndex(primaryIndex, secondaryIndex, tertiaryIndex));
	}
}
