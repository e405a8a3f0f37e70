/*
 * Finds the palette index closest to a given ARGB colour. The constructor chooses an alpha-aware
 * index when any palette colour is not fully opaque, and an RGB-only index otherwise. Both indexes
 * build a bit tree in which each palette colour is stored in every node along its path. A lookup
 * descends to the deepest existing node whose bits match the query, then picks the best match
 * among that node's entries by summed channel difference. The returned indices are positions in
 * the array passed to the constructor.
 */
using System;
using System.Collections.Generic;

internal sealed class ColorPalette4
{
	private readonly IColorIndex index;

	public ColorPalette4(int[] sourceColors)
	{
		if (sourceColors == null)
		{
			throw new ArgumentNullException("sourceColors");
		}
		if (sourceColors.Length == 0)
		{
			throw new ArgumentOutOfRangeException("sourceColors", "Colors array cannot be empty.");
		}
		bool flag = false;
		for (int i = 0; i < sourceColors.Length; i++)
		{
			// -16777216 is 0xFF000000, the alpha byte. A colour such as 0x80FF0000 has alpha 0x80,
			// so it selects the alpha-aware index.
			if ((sourceColors[i] & -16777216) != -16777216)
			{
				flag = true;
				break;
			}
		}
		if (flag)
		{
			index = new AlphaColorIndex();
		}
		else
		{
			index = new OpaqueColorIndex();
		}
		index.Build(sourceColors);
	}

	public int FindColorIndex(int color)
	{
		return index.FindNearest(color);
	}

	private sealed class AlphaColorIndex : IColorIndex
	{
		private readonly AlphaTreeNode tree;

		public AlphaColorIndex()
		{
			tree = new AlphaTreeNode();
		}

		public void Build(int[] colors)
		{
			for (int i = 0; i < colors.Length; i++)
			{
				tree.Insert(colors[i], i, 0);
			}
		}

		/// <summary>
		/// Candidates are never empty: the root holds every palette colour, and descent only enters
		/// children that received an insert. As a result, the method always returns a real index.
		/// </summary>
		public int FindNearest(int color)
		{
			int num = color >> 24 & 0xFF;
			int num2 = color >> 16 & 0xFF;
			int num3 = color >> 8 & 0xFF;
			int num4 = color & 0xFF;
			Dictionary<int, int> dictionary = tree.GetCandidates(color, 0);
			// A fully transparent query returns the first transparent candidate, whatever its RGB
			// values. If no candidate is transparent, it falls through to the distance search.
			if (num == 0)
			{
				foreach (KeyValuePair<int, int> item in dictionary)
				{
					if ((item.Value >> 24 & 0xFF) == 0)
					{
						return item.Key;
					}
				}
			}
			// 1024 is above the largest possible distance of 765 (3 × 255), so the first candidate
			// always sets the best match. For example, query RGB (10,20,30) against (12,18,30)
			// gives a distance of 4.
			int num5 = 1024;
			int num6 = -1;
			List<int> list = new List<int>();
			foreach (KeyValuePair<int, int> item2 in dictionary)
			{
				int num7 = Math.Abs(num2 - (item2.Value >> 16 & 0xFF)) + Math.Abs(num3 - (item2.Value >> 8 & 0xFF)) + Math.Abs(num4 - (item2.Value & 0xFF));
				if (num7 < num5)
				{
					num5 = num7;
					num6 = item2.Key;
					list.Clear();
					list.Add(item2.Key);
				}
				else if (num7 == num5)
				{
					list.Add(item2.Key);
				}
			}
			// Candidates tied on RGB distance are separated by the smallest alpha difference. If
			// alpha also ties, the earliest in enumeration order wins.
			if (list.Count > 1)
			{
				num5 = 1024;
				foreach (int item3 in list)
				{
					int num8 = Math.Abs(num - (dictionary[item3] >> 24 & 0xFF));
					if (num8 < num5)
					{
						num5 = num8;
						num6 = item3;
					}
				}
			}
			return num6;
		}

		/// <summary>
		/// Tree that branches on one bit of each channel per level, highest bit first, eight levels
		/// deep.
		/// </summary>
		internal sealed class AlphaTreeNode
		{
			private static readonly byte[] bitMasks = new byte[8] { 128, 64, 32, 16, 8, 4, 2, 1 };

			/// <summary>
			/// Maps palette index to ARGB colour. Keys are unique because each index is inserted
			/// once, so duplicate colours still get separate entries.
			/// </summary>
			private readonly Dictionary<int, int> entries = new Dictionary<int, int>();

			private readonly AlphaTreeNode[] children = new AlphaTreeNode[16];

			public void Insert(int color, int colorIndex, int level)
			{
				entries.Add(colorIndex, color);
				if (level < 8)
				{
					int num = GetChildIndex(color, level);
					if (children[num] == null)
					{
						children[num] = new AlphaTreeNode();
					}
					children[num].Insert(color, colorIndex, level + 1);
				}
			}

			/// <summary>
			/// Returns the node's own dictionary rather than a copy, so callers must only read it.
			/// </summary>
			public Dictionary<int, int> GetCandidates(int color, int level)
			{
				Dictionary<int, int> result = entries;
				if (level < 8)
				{
					int num = GetChildIndex(color, level);
					if (children[num] != null)
					{
						result = children[num].GetCandidates(color, level + 1);
					}
				}
				return result;
			}

			/// <summary>
			/// Each level takes one bit from each of A, R, G and B, giving 16 possible children.
			/// For example, ARGB (255,128,0,0) at level 0 gives 8|4 = 12.
			/// </summary>
			private static int GetChildIndex(int color, int level)
			{
				return ((((color >> 24) & bitMasks[level]) == bitMasks[level]) ? 8 : 0) | (((color >> 16) & bitMasks[level]) == bitMasks[level] ? 4 : 0) | (((color >> 8) & bitMasks[level]) == bitMasks[level] ? 2 : 0) | (((color & bitMasks[level]) == bitMasks[level]) ? 1 : 0);
			}
		}
	}

	private sealed class OpaqueColorIndex : IColorIndex
	{
		private readonly OpaqueTreeNode tree;

		public OpaqueColorIndex()
		{
			tree = new OpaqueTreeNode();
		}

		public void Build(int[] colors)
		{
			for (int i = 0; i < colors.Length; i++)
			{
				tree.Insert(colors[i], i, 0);
			}
		}

		public int FindNearest(int color)
		{
			int num = color >> 16 & 0xFF;
			int num2 = color >> 8 & 0xFF;
			int num3 = color & 0xFF;
			int num4 = color >> 24 & 0xFF;
			// Opaque palettes store only opaque colours. A transparent query is therefore treated
			// as black, and a partly transparent one has its channels scaled by alpha and is
			// rebuilt as opaque before tree descent.
			if (num4 == 0)
			{
				num = 0;
				num2 = 0;
				num3 = 0;
				color = -16777216;
			}
			else if (num4 < 255)
			{
				num = AlphaPremultiplyFilter.MultiplyChannel(num, num4);
				num2 = AlphaPremultiplyFilter.MultiplyChannel(num2, num4);
				num3 = AlphaPremultiplyFilter.MultiplyChannel(num3, num4);
				color = -16777216 | (num << 16) | (num2 << 8) | num3;
			}
			Dictionary<int, int> dictionary = tree.GetCandidates(color, 0);
			int num5 = 1024;
			int result = -1;
			foreach (KeyValuePair<int, int> item in dictionary)
			{
				int num6 = Math.Abs(num - (item.Value >> 16 & 0xFF)) + Math.Abs(num2 - (item.Value >> 8 & 0xFF)) + Math.Abs(num3 - (item.Value & 0xFF));
				// Only a strictly smaller distance replaces the best match, so ties keep the first
				// candidate enumerated.
				if (num6 < num5)
				{
					num5 = num6;
					result = item.Key;
				}
			}
			return result;
		}

		internal sealed class OpaqueTreeNode
		{
			private static readonly byte[] bitMasks = new byte[8] { 128, 64, 32, 16, 8, 4, 2, 1 };

			private readonly Dictionary<int, int> entries = new Dictionary<int, int>();

			private readonly OpaqueTreeNode[] children = new OpaqueTreeNode[8];

			public void Insert(int color, int colorIndex, int level)
			{
				entries.Add(colorIndex, color);
				if (level < 8)
				{
					int num = GetChildIndex(color, level);
					if (children[num] == null)
					{
						children[num] = new OpaqueTreeNode();
					}
					children[num].Insert(color, colorIndex, level + 1);
				}
			}

			public Dictionary<int, int> GetCandidates(int color, int level)
			{
				Dictionary<int, int> result = entries;
				if (level < 8)
				{
					int num = GetChildIndex(color, level);
					if (children[num] != null)
					{
						result = children[num].GetCandidates(color, level + 1);
					}
				}
				return result;
			}

			private static int GetChildIndex(int color, int level)
			{
				// Alpha bits are ignored here: only R, G and B bits choose among 8 children.
				return ((((color >> 16) & bitMasks[level]) == bitMasks[level]) ? 4 : 0) | (((color >> 8) & bitMasks[level]) == bitMasks[level] ? 2 : 0) | (((color & bitMasks[level]) == bitMasks[level]) ? 1 : 0);
			}
		}
	}

	private interface IColorIndex
	{
		void Build(int[] colors);

		int FindNearest(int color);
	}
}
