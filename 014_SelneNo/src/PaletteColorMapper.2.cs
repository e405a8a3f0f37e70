/*
 * Maps an ARGB color to the index of the closest entry in a fixed palette. The constructor rejects
 * a null or empty palette, then picks a search strategy. A fully opaque palette gets an RGB tree
 * that premultiplies translucent queries; any other palette gets an ARGB tree that also weighs
 * alpha. Both strategies insert every entry along a path of per-bit child nodes. A query descends
 * as far as existing children match its bits, then only the entries at the deepest node reached
 * are compared, by the sum of absolute channel differences. IndexMapper and GetIndex both use the
 * same FindIndex.
 */
using System;
using System.Collections.Generic;

[Configuration(FormatKind.Internal)]
internal sealed class PaletteColorMapper
{
    /// <summary>
    /// Holds only the chosen strategy's FindIndex method, so creating it before Build is harmless;
    /// lookups are meaningful once Build has filled the tree.
    /// </summary>
    internal IntMapper IndexMapper;

    private readonly IPaletteSearch _search;

    public PaletteColorMapper(int[] palette)
    {
        if (palette == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522895904));
        }

        if (palette.Length == 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522895893), StringTable.GetString(1522895902));
        }

        bool hasTransparency = false;
        foreach (int color in palette)
        {
            // -16777216 is the alpha byte mask 0xFF000000. For example 0xFFFF0000 passes the test,
            // while 0x80FF0000 fails it and marks the palette as having transparency.
            if ((color & -16777216) != -16777216)
            {
                hasTransparency = true;
                break;
            }
        }

        if (!hasTransparency)
        {
            _search = new OpaquePaletteSearch();
        }
        else
        {
            _search = new TransparentPaletteSearch();
        }

        IndexMapper = new IntMapper(_search.FindIndex);
        _search.Build(palette);
    }

    public int GetIndex(int argb)
    {
        return _search.FindIndex(argb);
    }

    [Configuration(FormatKind.Internal)]
    private sealed class TransparentPaletteSearch : IPaletteSearch
    {
        private readonly OctreeNode _root;

        public TransparentPaletteSearch()
        {
            _root = new OctreeNode();
        }

        public void Build(int[] palette)
        {
            for (int i = 0; i < palette.Length; i++)
            {
                _root.Add(palette[i], i, 0);
            }
        }

        public int FindIndex(int argb)
        {
            int alpha = (argb >> 24) & 255;
            int red = (argb >> 16) & 255;
            int green = (argb >> 8) & 255;
            int blue = argb & 255;
            // The candidates map palette index to color for the deepest node whose path matches
            // the query; at worst this is the root, which holds every entry.
            Dictionary<int, int> candidates = _root.Find(argb, 0);

            // A fully transparent query returns the first candidate whose alpha is also zero,
            // ignoring RGB; if there is none, the RGB search below runs.
            if (alpha == 0)
            {
                foreach (KeyValuePair<int, int> candidate in candidates)
                {
                    if (((candidate.Value >> 24) & 255) == 0)
                    {
                        return candidate.Key;
                    }
                }
            }

            // 1024 exceeds the largest possible distance of 3 × 255 = 765, so the first candidate
            // always becomes the best.
            int bestDistance = 1024;
            int bestIndex = -1;
            List<int> ties = new List<int>();
            foreach (KeyValuePair<int, int> candidate in candidates)
            {
                int color = candidate.Value;
                int distance = Math.Abs(red - ((color >> 16) & 255))
                    + Math.Abs(green - ((color >> 8) & 255))
                    + Math.Abs(blue - (color & 255));
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    bestIndex = candidate.Key;
                    ties.Clear();
                    ties.Add(candidate.Key);
                }
                else if (distance == bestDistance)
                {
                    ties.Add(candidate.Key);
                }
            }

            // Entries tied on RGB distance are separated by their alpha difference, and among
            // equal alpha differences the first tied entry is kept. Example: for a query alpha of
            // 200, tied entries with alpha 255 and 190 differ by 55 and 10, so the 190 entry wins.
            if (ties.Count > 1)
            {
                bestDistance = 1024;
                foreach (int index in ties)
                {
                    int distance = Math.Abs(alpha - ((candidates[index] >> 24) & 255));
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        bestIndex = index;
                    }
                }
            }

            // Every node holds at least the entry that created it, so the candidate set is never
            // empty and a real index is returned.
            return bestIndex;
        }

        [Configuration(FormatKind.Internal)]
        internal sealed class OctreeNode
        {
            /// <summary>
            /// Bit masks from the most significant bit down; level n tests bit 7 − n of each
            /// channel.
            /// </summary>
            private static readonly byte[] Masks = new byte[] { 128, 64, 32, 16, 8, 4, 2, 1 };

            private readonly Dictionary<int, int> _entries;
            private readonly OctreeNode[] _children;

            public OctreeNode()
            {
                // Sixteen children, one for each combination of the current bit in alpha, red,
                // green and blue.
                _children = new OctreeNode[16];
                _entries = new Dictionary<int, int>();
            }

            public void Add(int color, int index, int level)
            {
                // Every node on the path stores the entry, so a node's dictionary lists all
                // palette entries that share its bit prefix. Dictionary.Add would throw on a
                // repeated index, but Build adds each index once.
                _entries.Add(index, color);
                // Levels 0 to 7 each descend one bit; a node at level 8 is a leaf holding entries
                // whose channels match in all eight bits.
                if (level < 8)
                {
                    int childIndex = GetChildIndex(color, level);
                    OctreeNode child = _children[childIndex];
                    if (child == null)
                    {
                        child = new OctreeNode();
                        _children[childIndex] = child;
                    }

                    child.Add(color, index, level + 1);
                }
            }

            public Dictionary<int, int> Find(int color, int level)
            {
                Dictionary<int, int> result = _entries;
                if (level < 8)
                {
                    int childIndex = GetChildIndex(color, level);
                    // The descent stops at the first missing child and returns the current node's
                    // entries as the nearest-prefix candidates.
                    if (_children[childIndex] != null)
                    {
                        result = _children[childIndex].Find(color, level + 1);
                    }
                }

                return result;
            }

            private static int GetChildIndex(int color, int level)
            {
                byte mask = Masks[level];
                // Example: color 0xFF00FF80 at level 0 (mask 128) has alpha 255, red 0, green 255
                // and blue 128, giving 8 | 0 | 2 | 1 = 11.
                return (((color >> 24) & mask) == mask ? 8 : 0)
                    | (((color >> 16) & mask) == mask ? 4 : 0)
                    | (((color >> 8) & mask) == mask ? 2 : 0)
                    | ((color & mask) == mask ? 1 : 0);
            }
        }
    }

    [Configuration(FormatKind.Internal)]
    private sealed class OpaquePaletteSearch : IPaletteSearch
    {
        private readonly OctreeNode _root;

        public OpaquePaletteSearch()
        {
            _root = new OctreeNode();
        }

        public void Build(int[] palette)
        {
            for (int i = 0; i < palette.Length; i++)
            {
                _root.Add(palette[i], i, 0);
            }
        }

        public int FindIndex(int argb)
        {
            int red = (argb >> 16) & 255;
            int green = (argb >> 8) & 255;
            int blue = argb & 255;
            int alpha = (argb >> 24) & 255;
            // Alpha 0 becomes opaque black, and partial alpha is premultiplied into RGB, so the
            // query is matched as if composited over black. Example: red 200 at alpha 128 gives
            // Scale(200, 128) = 100.
            if (alpha == 0)
            {
                red = 0;
                green = 0;
                blue = 0;
                argb = -16777216;
            }
            else if (alpha < 255)
            {
                red = PremultiplyingPixelLoader.Scale(red, alpha);
                green = PremultiplyingPixelLoader.Scale(green, alpha);
                blue = PremultiplyingPixelLoader.Scale(blue, alpha);
                // The query is rebuilt as opaque so that the tree descent below follows the
                // adjusted channels.
                argb = -16777216 | (red << 16) | (green << 8) | blue;
            }

            Dictionary<int, int> candidates = _root.Find(argb, 0);
            // The same 1024 bound applies as above; ties keep the first entry met, with no alpha
            // tiebreak.
            int bestDistance = 1024;
            int bestIndex = -1;
            foreach (KeyValuePair<int, int> candidate in candidates)
            {
                int distance = Math.Abs(red - ((candidate.Value >> 16) & 255))
                    + Math.Abs(green - ((candidate.Value >> 8) & 255))
                    + Math.Abs(blue - (candidate.Value & 255));
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    bestIndex = candidate.Key;
                }
            }

            return bestIndex;
        }

        [Configuration(FormatKind.Internal)]
        internal sealed class OctreeNode
        {
            private static readonly byte[] Masks = new byte[] { 128, 64, 32, 16, 8, 4, 2, 1 };

            private readonly Dictionary<int, int> _entries;
            private readonly OctreeNode[] _children;

            public OctreeNode()
            {
                // Eight children, one for each combination of the current red, green and blue
                // bits; alpha plays no part in the path.
                _children = new OctreeNode[8];
                _entries = new Dictionary<int, int>();
            }

            public void Add(int color, int index, int level)
            {
                _entries.Add(index, color);
                if (level < 8)
                {
                    byte mask = Masks[level];
                    int childIndex = (((color >> 16) & mask) == mask ? 4 : 0)
                        | (((color >> 8) & mask) == mask ? 2 : 0)
                        | ((color & mask) == mask ? 1 : 0);
                    if (_children[childIndex] == null)
                    {
                        _children[childIndex] = new OctreeNode();
                    }

                    _children[childIndex].Add(color, index, level + 1);
                }
            }

            public Dictionary<int, int> Find(int color, int level)
            {
                Dictionary<int, int> result = _entries;
                if (level < 8)
                {
                    byte mask = Masks[level];
                    int childIndex = (((color >> 16) & mask) == mask ? 4 : 0)
                        | (((color >> 8) & mask) == mask ? 2 : 0)
                        | ((color & mask) == mask ? 1 : 0);
                    OctreeNode child = _children[childIndex];
                    if (child != null)
                    {
                        result = child.Find(color, level + 1);
                    }
                }

                return result;
            }
        }
    }

    /// <summary>
    /// Build must fill the tree before FindIndex can find anything; both strategies implement this
    /// interface.
    /// </summary>
    private interface IPaletteSearch
    {
        void Build(int[] palette);

        int FindIndex(int argb);
    }
}
