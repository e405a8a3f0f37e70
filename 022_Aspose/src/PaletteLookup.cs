internal sealed partial class PaletteLookup
{
    /// <summary>
    /// Chosen once in the constructor: OpaqueLookup when every palette entry has alpha 255,
    /// AlphaLookup otherwise.
    /// </summary>
    private readonly PaletteLookup.ILookupTable table;
    public PaletteLookup(int[] palette)
    {
        if (palette == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109578323));
        }

        // A null palette throws ArgumentNullException; an empty one throws
        // ArgumentOutOfRangeException, so later code always sees at least one entry.
        if (palette.Length == 0)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109578334), StringTable.DecodeString(2109578309));
        }

        bool hasTransparency = false;
        foreach (int color in palette)
        {
            // The mask keeps the top byte, which holds alpha in ARGB; for 0x80FF0000 the result is
            // 0x80000000, not 0xFF000000, so the palette counts as transparent and the scan stops
            // at the first such entry.
            if ((color & -16777216) != -16777216)
            {
                hasTransparency = true;
                break;
            }
        }

        PaletteLookup.ILookupTable lookup;
        if (!hasTransparency)
        {
            PaletteLookup.ILookupTable opaque = new PaletteLookup.OpaqueLookup();
            lookup = opaque;
        }
        else
        {
            lookup = new PaletteLookup.AlphaLookup();
        }

        table = lookup;
        // The table is filled here, before any GetIndex call can reach it.
        table.Initialize(palette);
    }

    public int GetIndex(int color)
    {
        // Forwards to the table picked in the constructor, so the result depends on how that
        // table's Initialize stored the palette.
        return table.GetIndex(color);
    }

    private sealed partial class OpaqueLookup : PaletteLookup.ILookupTable
    {
        /// <summary>
        /// Root of the node tree, created empty in the constructor.
        /// </summary>
        private readonly PaletteLookup.OpaqueLookup.OpaqueLookupNode root;
        public OpaqueLookup()
        {
            root = new PaletteLookup.OpaqueLookup.OpaqueLookupNode();
        }

        /// <summary>
        /// Tree node with a fixed array of eight child slots and its own dictionary of int keys to
        /// int indices.
        /// </summary>
        internal sealed class OpaqueLookupNode
        {
            private readonly System.Collections.Generic.Dictionary<int, int> indices;
            private readonly PaletteLookup.OpaqueLookup.OpaqueLookupNode[] children;
            public OpaqueLookupNode()
            {
                children = new PaletteLookup.OpaqueLookup.OpaqueLookupNode[8];
                indices = new System.Collections.Generic.Dictionary<int, int>();
            }

            /// <summary>
            /// Single-bit masks ordered from the most significant bit (128) down to the least (1).
            /// </summary>
            private static readonly byte[] bitMasks = new byte[]
            {
                128,
                64,
                32,
                16,
                8,
                4,
                2,
                1
            };
        }
    }

    private sealed partial class AlphaLookup : PaletteLookup.ILookupTable
    {
        private readonly PaletteLookup.AlphaLookup.AlphaLookupNode root;
        public AlphaLookup()
        {
            root = new PaletteLookup.AlphaLookup.AlphaLookupNode();
        }

        internal sealed class AlphaLookupNode
        {
            private readonly System.Collections.Generic.Dictionary<int, int> indices;
            private readonly PaletteLookup.AlphaLookup.AlphaLookupNode[] children;
            public AlphaLookupNode()
            {
                // Sixteen child slots per node, twice the count in the opaque node.
                children = new PaletteLookup.AlphaLookup.AlphaLookupNode[16];
                indices = new System.Collections.Generic.Dictionary<int, int>();
            }

            private static readonly byte[] bitMasks = new byte[]
            {
                128,
                64,
                32,
                16,
                8,
                4,
                2,
                1
            };
        }
    }

    /// <summary>
    /// Contract shared by both tables: fill them from the palette once, then map a color to an
    /// index.
    /// </summary>
    private interface ILookupTable
    {
        void Initialize(int[] palette);
        int GetIndex(int color);
    }
}
