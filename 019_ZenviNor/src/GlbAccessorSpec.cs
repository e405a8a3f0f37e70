/*
 * Describes one vertex attribute's slice of a binary buffer: offset, count, stride, component
 * layout and normalization. FromName builds a spec for a known attribute name with all placement
 * fields at zero. LayoutSequence then interleaves a set of specs by giving them consecutive
 * offsets and one shared stride, and Relocate or RelocateAll shift and clip copies of them. A
 * stride of zero means tightly packed, and size calculations fall back to the element size. The
 * nested comparer sorts names into a fixed attribute order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Memory;

internal struct GlbAccessorSpec
{
	internal bool Normalized;

	internal string Name;

	internal int ByteOffset;

	internal int Count;

	/// <summary>
	/// Bytes between element starts; after LayoutSequence it is the sum of all interleaved element
	/// sizes.
	/// </summary>
	internal int ByteStride;

	internal DimensionType Dimensions;

	internal EncodingType ComponentType;

	internal GlbAccessorSpec(string v, int byteOffset, int count, int byteStride, AttributeFormat fmt)
	{
		Name = v;
		ByteOffset = byteOffset;
		Count = count;
		ByteStride = byteStride;
		Dimensions = fmt.Dimensions;
		ComponentType = fmt.Encoding;
		Normalized = fmt.Normalized;
	}

	internal GlbAccessorSpec(string v, int byteOffset, int count, int byteStride, DimensionType dimensions, EncodingType encoding = EncodingType.FLOAT, bool normalized = false)
	{
		Name = v;
		ByteOffset = byteOffset;
		Count = count;
		ByteStride = byteStride;
		Dimensions = dimensions;
		ComponentType = encoding;
		Normalized = normalized;
	}

	/// <summary>
	/// One shared instance, since the comparer holds no state.
	/// </summary>
	private static IComparer<string> comparer = new AttributeNameComparer();

	internal string Serialize()
	{
		return AccessorFormatting.Describe(this);
	}

	/// <summary>
	/// Any unknown name makes FromName throw, so the whole conversion fails.
	/// </summary>
	internal static GlbAccessorSpec[] FromNames(string[] value)
	{
		return (from i in value
			select FromName(i)).ToArray();
	}

	internal static GlbAccessorSpec FromName(string v)
	{
		// The hash only narrows the case. The string compare that follows confirms an exact match,
		// and a hash hit with different text falls through to the throw below.
		switch (FnvHasher3.ComputeHash(v))
		{
		case 2013849738u:
			if (v == ResourceStrings2.GetString(-923276895))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923276895), 0, 0, 0, DimensionType.VEC3);
			}
			break;
		case 1009949074u:
			if (v == ResourceStrings2.GetString(-923359422))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923359422), 0, 0, 0, DimensionType.VEC3);
			}
			break;
		case 2576630498u:
			if (v == ResourceStrings2.GetString(-923359403))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923359403), 0, 0, 0, DimensionType.VEC4);
			}
			break;
		case 1145745916u:
			if (v == ResourceStrings2.GetString(-923356190))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923356190), 0, 0, 0, DimensionType.VEC2);
			}
			break;
		case 1162523535u:
			if (v == ResourceStrings2.GetString(-923356224))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923356224), 0, 0, 0, DimensionType.VEC2);
			}
			break;
		case 2977188619u:
			if (v == ResourceStrings2.GetString(-923352118))
			{
				// The only scalar entry and the only one with unsigned int components;
				// ComputeElementSize treats this name specially.
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923352118), 0, 0, 0, DimensionType.SCALAR, EncodingType.UNSIGNED_INT);
			}
			break;
		case 1179301154u:
			if (v == ResourceStrings2.GetString(-923350250))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923350250), 0, 0, 0, DimensionType.VEC2);
			}
			break;
		case 1196078773u:
			if (v == ResourceStrings2.GetString(-923349787))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923349787), 0, 0, 0, DimensionType.VEC2);
			}
			break;
		case 3429632335u:
			if (v == ResourceStrings2.GetString(-923356632))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923356632), 0, 0, 0, DimensionType.VEC4, EncodingType.UNSIGNED_BYTE, normalized: true);
			}
			break;
		case 3412854716u:
			if (v == ResourceStrings2.GetString(-923356659))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923356659), 0, 0, 0, DimensionType.VEC4, EncodingType.UNSIGNED_BYTE, normalized: true);
			}
			break;
		case 3463187573u:
			if (v == ResourceStrings2.GetString(-923352074))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923352074), 0, 0, 0, DimensionType.VEC4, EncodingType.UNSIGNED_BYTE, normalized: true);
			}
			break;
		case 3446409954u:
			if (v == ResourceStrings2.GetString(-923352072))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923352072), 0, 0, 0, DimensionType.VEC4, EncodingType.UNSIGNED_BYTE, normalized: true);
			}
			break;
		case 3797173403u:
			if (v == ResourceStrings2.GetString(-923359449))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923359449), 0, 0, 0, DimensionType.VEC4, EncodingType.UNSIGNED_BYTE);
			}
			break;
		case 3780395784u:
			if (v == ResourceStrings2.GetString(-923359448))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923359448), 0, 0, 0, DimensionType.VEC4, EncodingType.UNSIGNED_BYTE);
			}
			break;
		case 596967449u:
			if (v == ResourceStrings2.GetString(-923359431))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923359431), 0, 0, 0, DimensionType.VEC4, EncodingType.UNSIGNED_BYTE, normalized: true);
			}
			break;
		case 580189830u:
			if (v == ResourceStrings2.GetString(-923359479))
			{
				return new GlbAccessorSpec(ResourceStrings2.GetString(-923359479), 0, 0, 0, DimensionType.VEC4, EncodingType.UNSIGNED_BYTE, normalized: true);
			}
			break;
		}
		throw new ArgumentOutOfRangeException(nameof(v));
	}

	/// <summary>
	/// Works on a copy, so the original spec is unchanged. The offset shift is counted in elements:
	/// with an effective stride of 20, additionalByteOffset 3 adds 60 bytes. Count only shrinks:
	/// Count 100 with newCount 40 gives 40, and with newCount 200 it stays 100.
	/// </summary>
	internal GlbAccessorSpec Relocate(int additionalByteOffset, int newCount)
	{
		int num = GetEffectiveStride();
		GlbAccessorSpec result = this;
		result.ByteOffset += additionalByteOffset * num;
		result.Count = Math.Min(result.Count, newCount);
		return result;
	}

	/// <summary>
	/// Returns the footprint of one element, the larger of stride and element size, not the length
	/// of the whole accessor.
	/// </summary>
	internal int ByteLength()
	{
		return GetEffectiveStride();
	}

	internal int GetElementSize()
	{
		return ComputeElementSize();
	}

	/// <summary>
	/// Rejects a negative count, offset or stride. It also rejects an offset or stride that fails
	/// FloatChecker.dmca against 4, and a nonzero stride smaller than the element size. For
	/// example, a stride of 8 with an element size of 12 fails, while a stride of 0 passes.
	/// </summary>
	internal bool IsWellFormed()
	{
		if (Count < 0)
		{
			return false;
		}
		if (ByteOffset < 0)
		{
			return false;
		}
		if (!FloatChecker.dmca(ByteOffset, 4))
		{
			return false;
		}
		if (ByteStride < 0)
		{
			return false;
		}
		if (!FloatChecker.dmca(ByteStride, 4))
		{
			return false;
		}
		if (ByteStride > 0 && ByteStride < ByteLength())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Accepts only non-negative placement, the zero Dimensions value, no normalization, and a
	/// stride of 0, 1, 2 or 4; ComponentType is not consulted.
	/// </summary>
	internal bool IsIndexFormat()
	{
		if (ByteOffset < 0)
		{
			return false;
		}
		if (Count < 0)
		{
			return false;
		}
		if (ByteStride < 0)
		{
			return false;
		}
		if (Dimensions != 0)
		{
			return false;
		}
		if (Normalized)
		{
			return false;
		}
		if (ByteStride == 0)
		{
			return true;
		}
		if (ByteStride == 1)
		{
			return true;
		}
		if (ByteStride == 2)
		{
			return true;
		}
		if (ByteStride == 4)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The component size from dmde is multiplied by dmdh(Dimensions) and passed through dmcb. The
	/// exception is when Dimensions is its zero value and Name is the unsigned-int scalar name;
	/// then the raw component size is returned.
	/// </summary>
	private int ComputeElementSize()
	{
		int num = FloatChecker.dmde(ComponentType);
		if (Dimensions != 0 || Name != ResourceStrings2.GetString(-923352118))
		{
			num *= FloatChecker.dmdh(Dimensions);
			num = FloatChecker.dmcb(num);
		}
		return num;
	}

	private int GetEffectiveStride()
	{
		// A stride of zero yields the element size; a stride of 24 over an element of 12 yields
		// 24.
		return Math.Max(ByteStride, ComputeElementSize());
	}

	/// <summary>
	/// Lays the specs out interleaved, in place: each gets the next offset and the given count, and
	/// their byte lengths sum to the stride they all share. Two specs of 12 and 8 bytes starting at
	/// offset 0 get offsets 0 and 12 and stride 20, and 20 is returned. ByteLength is read before
	/// the stride is set, so entries fresh from FromName contribute their element size.
	/// </summary>
	internal static int LayoutSequence(GlbAccessorSpec[] attrs, int localByteOffset, int localCount)
	{
		int result = 0;
		ArgumentGuard.allc(attrs, ResourceStrings2.GetString(-923347572));
		for (int i = 0; i < attrs.Length; i++)
		{
			attrs[i].ByteOffset = localByteOffset;
			attrs[i].Count = localCount;
			int num = attrs[i].ByteLength();
			result += num;
			localByteOffset += num;
		}
		for (int j = 0; j < attrs.Length; j++)
		{
			attrs[j].ByteStride = result;
		}
		return result;
	}

	/// <summary>
	/// Builds a new array of relocated copies; the input array is left as it was.
	/// </summary>
	internal static GlbAccessorSpec[] RelocateAll(GlbAccessorSpec[] hdrs, int additionalByteOffset, int newElemCount)
	{
		ArgumentGuard.allc(hdrs, ResourceStrings2.GetString(-923347572));
		GlbAccessorSpec[] array = new GlbAccessorSpec[hdrs.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = hdrs[i].Relocate(additionalByteOffset, newElemCount);
		}
		return array;
	}

	internal static IComparer<string> GetComparer()
	{
		return comparer;
	}

	/// <summary>
	/// Lower ranks sort first: 0 to 2, then 10 to 13, 20 to 23, then 50 and 51, with any unlisted
	/// name at 100. Two pairs of names share ranks 50 and 51, so they compare as equal.
	/// </summary>
	private sealed class AttributeNameComparer : IComparer<string>
	{
		public int Compare(string x, string y)
		{
			int rankX = GetRank(x);
			int rankY = GetRank(y);
			return rankX.CompareTo(rankY);
		}

		private static int GetRank(string name)
		{
			if (name == ResourceStrings2.GetString(-923276895))
			{
				return 0;
			}
			if (name == ResourceStrings2.GetString(-923359422))
			{
				return 1;
			}
			if (name == ResourceStrings2.GetString(-923359403))
			{
				return 2;
			}
			if (name == ResourceStrings2.GetString(-923356632))
			{
				return 10;
			}
			if (name == ResourceStrings2.GetString(-923356659))
			{
				return 11;
			}
			if (name == ResourceStrings2.GetString(-923352074))
			{
				return 12;
			}
			if (name == ResourceStrings2.GetString(-923352072))
			{
				return 13;
			}
			if (name == ResourceStrings2.GetString(-923356190))
			{
				return 20;
			}
			if (name == ResourceStrings2.GetString(-923356224))
			{
				return 21;
			}
			if (name == ResourceStrings2.GetString(-923350250))
			{
				return 22;
			}
			if (name == ResourceStrings2.GetString(-923349787))
			{
				return 23;
			}
			if (name == ResourceStrings2.GetString(-923359449))
			{
				return 50;
			}
			if (name == ResourceStrings2.GetString(-923359448))
			{
				return 51;
			}
			if (name == ResourceStrings2.GetString(-923359431))
			{
				return 50;
			}
			if (name == ResourceStrings2.GetString(-923359479))
			{
				return 51;
			}
			return 100;
		}
	}
}
