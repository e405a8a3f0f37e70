/*
 * Maps an arbitrary ARGB color to the index of a close entry in a fixed palette. The constructor
 * checks the palette, picks one of two tree-based strategies depending on whether any entry is not
 * fully opaque, and then builds that strategy once. Both strategies insert every palette entry
 * along one path of an eight-level tree keyed by color bits. A query follows its own color's path
 * as deep as the tree allows and then compares only the entries collected in the deepest node it
 * reaches. The result is a palette index, or -1 when no candidate was found.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class ColorPaletteMatcher
{
    /// <summary>
    /// Delegate wrapping the selected strategy's FindNearest, so invoking it gives the same result
    /// as FindNearestColor.
    /// </summary>
    internal IntMapper ColorLookup;
    private readonly ColorPaletteMatcher.IColorLookup lookup;

    public ColorPaletteMatcher(int[] palette)
    {
        // A null palette throws ArgumentNullException and an empty one throws
        // ArgumentOutOfRangeException, so Build always receives at least one entry.
        if (palette == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312528939));
        }

        if (palette.Length == 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312528958), StringDecoder.DecodeString(312528949));
        }

        bool hasTransparency = false;
        foreach (int color in palette)
        {
            // -16777216 is 0xFF000000, the alpha byte; any entry whose alpha is below 255 makes
            // this true, for example 0x80FF0000 with alpha 0x80.
            if ((color & -16777216) != -16777216)
            {
                hasTransparency = true;
                break;
            }
        }

        ColorPaletteMatcher.IColorLookup selected;
        // A fully opaque palette uses the RGB-only tree; a palette with any transparency uses the
        // tree that also branches on alpha.
        if (!hasTransparency)
        {
            selected = new ColorPaletteMatcher.ColorNearestLookup();
        }
        else
        {
            selected = new ColorPaletteMatcher.ColorTreeLookup();
        }

        this.lookup = selected;
        // The delegate is bound to the lookup instance before Build runs, which is fine because it
        // only calls FindNearest later.
        this.ColorLookup = new IntMapper(this.lookup.FindNearest);
        this.lookup.Build(palette);
    }

    /// <summary>
    /// Returns a palette index, not a color value.
    /// </summary>
    public int FindNearestColor(int color)
    {
        return this.lookup.FindNearest(color);
    }

    [JsonObject(MemberSerialization.OptIn)]
    private sealed partial class ColorTreeLookup : ColorPaletteMatcher.IColorLookup
    {
        private readonly ColorPaletteMatcher.ColorTreeLookup.ColorTreeNode root;

        public ColorTreeLookup()
        {
            this.root = new ColorPaletteMatcher.ColorTreeLookup.ColorTreeNode();
        }

        /// <summary>
        /// Each entry is keyed by its palette position, so duplicate colors are kept as separate
        /// entries.
        /// </summary>
        public void Build(int[] palette)
        {
            for (int i = 0; i < palette.Length; i++)
            {
                this.root.Insert(palette[i], i, 0);
            }
        }

        public int FindNearest(int color)
        {
            int alpha = color >> 24 & 255;
            int red = color >> 16 & 255;
            int green = color >> 8 & 255;
            int blue = color & 255;
            // The bucket is the entry set of the deepest node on the query's path, so only those
            // entries are compared.
            Dictionary<int, int> candidates = this.root.CollectBucket(color, 0);
            // A fully transparent query returns the first fully transparent candidate in the
            // bucket and ignores its RGB; without one it falls through to the RGB search.
            if (alpha == 0)
            {
                foreach (KeyValuePair<int, int> entry in candidates)
                {
                    if ((entry.Value >> 24 & 255) == 0)
                    {
                        return entry.Key;
                    }
                }
            }

            // The largest possible RGB Manhattan distance is 3 * 255 = 765, so the first candidate
            // always beats 1024 and bestIndex is set whenever the bucket is non-empty.
            int bestDistance = 1024;
            int bestIndex = -1;
            List<int> ties = new List<int>();
            foreach (KeyValuePair<int, int> entry in candidates)
            {
                int value = entry.Value;
                // Example: query RGB (10, 20, 30) against entry (12, 20, 28) gives 2 + 0 + 2 = 4.
                int distance = Math.Abs(red - (value >> 16 & 255)) + Math.Abs(green - (value >> 8 & 255)) + Math.Abs(blue - (value & 255));
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    bestIndex = entry.Key;
                    ties.Clear();
                    ties.Add(entry.Key);
                }
                else if (distance == bestDistance)
                {
                    ties.Add(entry.Key);
                }
            }

            // Among equal RGB distances, the entry with the smallest alpha difference wins; on
            // equal alpha difference the first one enumerated is kept.
            if (ties.Count > 1)
            {
                bestDistance = 1024;
                foreach (int index in ties)
                {
                    int distance = Math.Abs(alpha - (candidates[index] >> 24 & 255));
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        bestIndex = index;
                    }
                }
            }

            return bestIndex;
        }

        [JsonObject(MemberSerialization.OptIn)]
        internal sealed partial class ColorTreeNode
        {
            /// <summary>
            /// Per-level bit masks indexed by level 0 to 7.
            /// </summary>
            private static readonly byte[] levelMasks;
            /// <summary>
            /// Maps palette index to color for every entry inserted through this node, so the root
            /// holds the whole palette.
            /// </summary>
            private readonly Dictionary<int, int> entries;
            private readonly ColorPaletteMatcher.ColorTreeLookup.ColorTreeNode[] children;

            public ColorTreeNode()
            {
                // Sixteen slots, one per combination of the four channel bits that GetChildIndex
                // produces.
                this.children = new ColorPaletteMatcher.ColorTreeLookup.ColorTreeNode[16];
                this.entries = new Dictionary<int, int>();
            }

            public void Insert(int color, int index, int level)
            {
                // Dictionary.Add throws on a repeated index, so Build may only run once per tree.
                this.entries.Add(index, color);
                // Nodes at levels 0 to 7 get children, and level 8 nodes are leaves.
                if (level < 8)
                {
                    int childIndex = GetChildIndex(color, level);
                    ColorPaletteMatcher.ColorTreeLookup.ColorTreeNode child = this.children[childIndex];
                    if (child == null)
                    {
                        child = new ColorPaletteMatcher.ColorTreeLookup.ColorTreeNode();
                        this.children[childIndex] = child;
                    }

                    child.Insert(color, index, level + 1);
                }
            }

            /// <summary>
            /// Recurses while a child exists on the color's path and returns the entries of the
            /// deepest node reached, which always holds at least the entry that created it.
            /// </summary>
            public Dictionary<int, int> CollectBucket(int color, int level)
            {
                Dictionary<int, int> result = this.entries;
                if (level < 8)
                {
                    int childIndex = GetChildIndex(color, level);
                    if (this.children[childIndex] != null)
                    {
                        result = this.children[childIndex].CollectBucket(color, level + 1);
                    }
                }

                return result;
            }

            private static int GetChildIndex(int color, int level)
            {
                byte mask = levelMasks[level];
                // A channel sets its bit (alpha 8, red 4, green 2, blue 1) only when every bit of
                // this level's mask is set in it.
                return ((color >> 24 & mask) == mask ? 8 : 0) | ((color >> 16 & mask) == mask ? 4 : 0) | ((color >> 8 & mask) == mask ? 2 : 0) | ((color & mask) == mask ? 1 : 0);
            }
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    private sealed partial class ColorNearestLookup : ColorPaletteMatcher.IColorLookup
    {
        private readonly ColorPaletteMatcher.ColorNearestLookup.ColorOctreeNode root = new ColorPaletteMatcher.ColorNearestLookup.ColorOctreeNode();

        public ColorNearestLookup()
        {
        }

        public void Build(int[] palette)
        {
            for (int i = 0; i < palette.Length; i++)
            {
                this.root.Insert(palette[i], i, 0);
            }
        }

        public int FindNearest(int color)
        {
            int red = color >> 16 & 255;
            int green = color >> 8 & 255;
            int blue = color & 255;
            int alpha = color >> 24 & 255;
            // A fully transparent query is searched as opaque black; a partly transparent one has
            // each channel passed through ScaleChannel with its alpha and is then rebuilt as an
            // opaque color for the tree walk.
            if (alpha == 0)
            {
                red = 0;
                green = 0;
                blue = 0;
                color = -16777216;
            }
            else if (alpha < 255)
            {
                red = PremultipliedArgbLoader.ScaleChannel(red, alpha);
                green = PremultipliedArgbLoader.ScaleChannel(green, alpha);
                blue = PremultipliedArgbLoader.ScaleChannel(blue, alpha);
                color = -16777216 | red << 16 | green << 8 | blue;
            }

            Dictionary<int, int> candidates = this.root.CollectBucket(color, 0);
            int bestDistance = 1024;
            int bestIndex = -1;
            foreach (KeyValuePair<int, int> entry in candidates)
            {
                int value = entry.Value;
                int distance = Math.Abs(red - (value >> 16 & 255)) + Math.Abs(green - (value >> 8 & 255)) + Math.Abs(blue - (value & 255));
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    bestIndex = entry.Key;
                    // An exact RGB match cannot be beaten, so the scan stops early.
                    if (distance == 0)
                    {
                        break;
                    }
                }
            }

            return bestIndex;
        }

        [JsonObject(MemberSerialization.OptIn)]
        internal sealed partial class ColorOctreeNode
        {
            private static readonly byte[] levelMasks;
            private readonly Dictionary<int, int> entries;
            private readonly ColorPaletteMatcher.ColorNearestLookup.ColorOctreeNode[] children;

            public ColorOctreeNode()
            {
                // Eight slots, one per combination of the red, green and blue bits; alpha is not
                // used for branching.
                this.children = new ColorPaletteMatcher.ColorNearestLookup.ColorOctreeNode[8];
                this.entries = new Dictionary<int, int>();
            }

            public void Insert(int color, int index, int level)
            {
                this.entries.Add(index, color);
                if (level < 8)
                {
                    byte mask = levelMasks[level];
                    // Same bit rule as the alpha-aware tree, without the alpha bit: red 4, green
                    // 2, blue 1.
                    int childIndex = ((color >> 16 & mask) == mask ? 4 : 0) | ((color >> 8 & mask) == mask ? 2 : 0) | ((color & mask) == mask ? 1 : 0);
                    ColorPaletteMatcher.ColorNearestLookup.ColorOctreeNode child = this.children[childIndex];
                    if (child == null)
                    {
                        child = new ColorPaletteMatcher.ColorNearestLookup.ColorOctreeNode();
                        this.children[childIndex] = child;
                    }

                    child.Insert(color, index, level + 1);
                }
            }

            public Dictionary<int, int> CollectBucket(int color, int level)
            {
                ColorPaletteMatcher.ColorNearestLookup.ColorOctreeNode node = this;
                // Walks the tree iteratively and stops at the first missing child, returning that
                // node's entries.
                for (; level < 8; level++)
                {
                    byte mask = levelMasks[level];
                    int childIndex = ((color >> 16 & mask) == mask ? 4 : 0) | ((color >> 8 & mask) == mask ? 2 : 0) | ((color & mask) == mask ? 1 : 0);
                    ColorPaletteMatcher.ColorNearestLookup.ColorOctreeNode child = node.children[childIndex];
                    if (child == null)
                    {
                        break;
                    }

                    node = child;
                }

                return node.entries;
            }
        }
    }

    /// <summary>
    /// Strategy contract: Build must run once with the palette before FindNearest is called.
    /// </summary>
    private interface IColorLookup
    {
        void Build(int[] palette);

        int FindNearest(int color);
    }
}
